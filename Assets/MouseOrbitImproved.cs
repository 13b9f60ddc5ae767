using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour {
    
	public Transform target;
	
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
		
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
		
	public float distanceMin = .5f;
	public float distanceMax = 15f;
		
    private Rigidbody rigidbody;
	
	private float x = 0.0f;
	private float y = 0.0f;

	// Use this for initialization
	void Start ()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
        rigidbody = GetComponent<Rigidbody>();
		
        // Make the rigid body not change rotation
        if (rigidbody != null)
		{
			rigidbody.freezeRotation = true;
		}
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		if (target)
		{
			// Horizontal speed is scaled by distance, so orbiting feels similar at any zoom.
			x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
			y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5 , distanceMin, distanceMax);

			RaycastHit hit;
			// When geometry lies between target and camera, the camera is pulled in to the hit
			// so it stays in front.
			if (Physics.Linecast (target.position, transform.position, out hit))
			{
				distance = hit.distance;
			}
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}

	/// <summary>
	/// Wraps only one turn past ±360 before clamping to the given range.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
}
