using UnityEngine;

/// <summary>
/// Camera movement: intro slide toward the elevator, screen-edge scrolling, mouse dragging clamped
/// to boundaries, and locking onto a target.
/// </summary>
public class DragCamera : MonoBehaviour
{
	GameManager gm;
	Canvasmanager cm;
	
	#region Fields
	
	#region IntroAnimation
	public bool introAnimation = true;
	public bool startAnimation = false;
	float introSpeed = 10f;
	GameObject targetObj;//end of coming up from below
	public Vector3 targetPosition;//end of going to the character
	#endregion
	
	#region camera dragging
	public bool canDragCamera = true;


	Vector3 startposition = Vector3.zero;
	Vector3 hit_position = Vector3.zero;
	Vector3 current_position = Vector3.zero;
	Vector3 camera_position = Vector3.zero;
	public Vector3 positionBeforeShake;
	float z;
	public float floatingmagnitude = 0.9f;//stuff for floating movement
	/// <summary>
	/// Clamp offsets from startposition: x is min X, y is max X, z is min Z, w is max Z.
	/// </summary>
	public Vector4 boundaries;//stuff for floating movement
	bool floating = false;//stuff for floating movement
	Vector3 direction;//stuff for floating movement
	bool predragging = false;
	public bool dragging = false;//neccessary

	public int Boundary = 50;// Distance in pixels from the edge of the screen to decide if the mouse is in the boundary area.
	public int moveSpeed = 10;
	private int theScreenWidth;
	private int theScreenHeight;
	float theOffset = 10f;
	#endregion
	
	[Header("EndZoom")]
	public bool lockOnTarget = false;						// should the camera be locked on this object, the player when he has been killed?
	public Transform target;								// the thing the camera should lock on
	private PrototypePlayer playerScript;					// to get the hp value - if he has been killed chat pictures/camera soom will begin
	public bool keepInLock = true;							// should the camera stay on the locked target object?
	float smoothTime = 0.3f;								// delay for following the target
	private Vector3 newPosition;							// stuff for camera lock
	private Transform thisTransform;						// stuff for camera lock
	private Vector3 velocity;								// stuff for camera lock (follow)
	#endregion
	
	#region Awake
	public static DragCamera instance { get; private set; }
	
	void Awake()
	{
		instance = this;
	}
	#endregion
	
	#region Start
	// Use this for initialization
	void Start()
	{
		gm = GameManager.instance;
		cm = Canvasmanager.instance;
		// The tutorial skips the boss stinger and the intro slide and reports the intro end
		// straight away.
		if (Application.loadedLevelName != "Tutorial")
		{
			if(cm != null)
				StartCoroutine(cm.AnimateBossStinger(cm.currentActiveMission + 1));
		}
		else
		{
			introAnimation = false;
			startAnimation = false;
			EndIntroAnimation();
		}

		theScreenWidth = Screen.width;
		theScreenHeight = Screen.height;
		thisTransform = transform;													// again stuff for camera lock
		// target must be assigned before Start, or this line throws.
		playerScript = target.gameObject.GetComponent<PrototypePlayer> ();			// again stuff for camera lock
	}
	#endregion
	
	#region Update
	void Update()//for stuff that can be done every frame and does not have to do with camera movement
	{
		// camera lock mode
		if (lockOnTarget){														
			// When locked but keepInLock is false, edge scrolling is skipped as well, so the
			// camera stays where it is.
			if (!keepInLock) return;
				newPosition = Vector3.SmoothDamp(thisTransform.position, target.position, ref velocity, smoothTime);
				// Height is fixed at 4 while following; only x and z track the target.
				thisTransform.position = new Vector3(newPosition.x, 4 , newPosition.z);
		}
		// mouse movement by approaching the screen borders
		else if (!lockOnTarget && !introAnimation && canDragCamera)
		{	

			// Each edge moves the camera by moveSpeed per second, so a mouse in a corner moves it
			// on both axes. The screen size is cached in Start, so a later resize is not picked
			// up.
			if (Input.mousePosition.x > theScreenWidth - Boundary)
			{
				transform.position = new Vector3(transform.position.x + moveSpeed * Time.deltaTime, transform.position.y, transform.position.z);
			}

			if (Input.mousePosition.x < 0 + Boundary)
			{
				transform.position = new Vector3(transform.position.x - moveSpeed * Time.deltaTime, transform.position.y, transform.position.z);
			}

			if (Input.mousePosition.y > theScreenHeight - Boundary)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + moveSpeed * Time.deltaTime);
			}

			if (Input.mousePosition.y < 0 + Boundary)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - moveSpeed * Time.deltaTime);
			}
		}
	}
	#endregion
	
	#region LateUpdate
	void LateUpdate()//our camera logic is intended to be handled here - specific to those hold by our pp
	{
		// While paused, the intro slide, dragging and clamping are all frozen.
		if (GameManager.instance.myState == GameManager.GameStatus.paused)
		{
			return;
		}

		// okay its not the camera that is moving, but it does the same job as if it was the camera
		if (!lockOnTarget){
			if (startAnimation) 
			{
				// The elevator tagged ELV is looked up each frame until found; if it is missing,
				// targetPosition keeps its inspector value.
				if (targetObj == null && Application.loadedLevelName != "Tutorial")
				{
					targetObj = GameObject.FindGameObjectWithTag("ELV");
					if (targetObj != null)
						targetPosition = targetObj.transform.position;
				}
				// Slides left until within theOffset of the target, then records startposition,
				// which every boundary clamp is measured from.
				if (transform.position.x > targetPosition.x + theOffset)
				{
					transform.position = new Vector3(transform.position.x - introSpeed * Time.deltaTime, transform.position.y, transform.position.z);
				}
				else
				{
					introAnimation = false;
					startposition = transform.position;
					// A button still held from the intro drags from here.
					hit_position = Input.mousePosition;
					camera_position = transform.position;
					startAnimation = false;
					EndIntroAnimation();
				}
				// A click during the intro raises the speed from 10 to 50 for the rest of the
				// slide.
				if(Input.GetMouseButtonDown(0))
				{
					introSpeed = 50f;
				}
			}
			else if (!introAnimation )//the block that makes the magic happen. uses mouse position to parallel move the camera.
			{
				// On press, the mouse point and camera position are stored; the drag is then
				// measured from these, not from the previous frame.
				if(Input.GetMouseButtonDown(0)){
					hit_position = Input.mousePosition;
					camera_position = transform.position;
					floating = false;
				}
				if(Input.GetMouseButton(0))
				{
					current_position = Input.mousePosition;
					LeftMouseDrag ();
				}
				if(Input.GetMouseButtonUp(0))
				{
					dragging = false;
				}
				
				// Clamping runs after the drag, so the camera never stays outside startposition
				// plus boundaries.
				if(transform.position.x < startposition.x + boundaries.x)
				{
					transform.position = new Vector3 (startposition.x + boundaries.x,transform.position.y,transform.position.z);
				}
				if(transform.position.x > startposition.x + boundaries.y)
				{
					transform.position = new Vector3 (startposition.x + boundaries.y,transform.position.y,transform.position.z);
				}
				if(transform.position.z < startposition.z + boundaries.z)
				{
					transform.position = new Vector3 (transform.position.x,transform.position.y,startposition.z + boundaries.z);
				}
				if(transform.position.z > startposition.z + boundaries.w)
				{
					transform.position = new Vector3 (transform.position.x,transform.position.y,startposition.z + boundaries.w);
				}
				
			}
		}
	}
	#endregion

	void LeftMouseDrag()
	{
		// Uses the camera height as the depth for ScreenToWorldPoint, so both points are projected
		// onto the same plane.
		current_position.z = hit_position.z = camera_position.y;
		direction = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
		// Inverted so the world appears to follow the finger.
		direction = direction*-1;
		// Counts as dragging only above 10 world units per second; for example, 0.2 units in a
		// 0.016 s frame gives 12.5.
		if (direction.magnitude / Time.deltaTime > 10f) dragging = true;
		
		// Sets y to 0, so dragging moves the object on the ground plane.
		Vector3 change = new Vector3 (camera_position.x + direction.x, 0, camera_position.z + direction.z);
		
		transform.position = change;
	}
	
	/// <summary>
	/// Shrinks the last drag offset by floatingmagnitude on each call until it falls below 0.05.
	/// </summary>
	void LeftMouseFloat()//not used
	{
		if (direction.magnitude > 0.05f) 
		{
			direction = new Vector3(direction.x*floatingmagnitude,direction.y*floatingmagnitude,direction.z*floatingmagnitude);
			Vector3 change = new Vector3 (camera_position.x + direction.x, 0, camera_position.z + direction.z);
			transform.position = change;
		}
		else
		{
			floating = false;
			direction = Vector3.zero;
		}
	}

	
	private void EndIntroAnimation()
	{
		gm.RegisterIntroCamEnd();
	}
}
