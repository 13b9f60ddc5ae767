using UnityEngine;

public class ObjectRotator : MonoBehaviour {

	public Camera rayCam;
	
	private bool rotateOK = false;
	
	public bool dorotateauto = true;
	public float slowautorotation = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0))
		{
			RaycastHit rayHit;
			
			// Drag rotation starts only if the press began over a collider, and lasts until
			// release.
			if(rotateOK)
			{
				//Rotate around
				float mousedrag = -Input.GetAxis("Mouse X");
				float rotateSpeed = 10.0f;
				
				transform.rotation *= Quaternion.AngleAxis(mousedrag * rotateSpeed, Vector3.up);
			} else
			{
				//Check if over
				Ray rayz = rayCam.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(rayz, out rayHit)){
					rotateOK = true;
				}
			}
		}
		else
		{
			// When not moving mouse
			if(dorotateauto)
			{
				// Auto rotation is per frame, so its speed depends on frame rate.
				transform.rotation *= Quaternion.AngleAxis(slowautorotation, Vector3.up);
			}
		}
		
		
		if(Input.GetMouseButtonUp(0))
		{
            // Releasing the button ends the drag, so the next press must hit the object again.
            rotateOK = false;
		}
	}
}
