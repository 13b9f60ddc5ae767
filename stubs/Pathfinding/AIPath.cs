// Stand-in for the A* Pathfinding library's AIPath (with the members this game added to it): the
// component that walks its object to a destination. It asks its Seeker for a path, walks the
// waypoints at `speed` units a second (through the RVOController where there is one), faces the way
// it walks, and stops within endReachedDistance of the path's end (targetReached, OnTargetReached).
// slowdownDistance, pickNextWaypointDist and forwardLook are kept as settings; the walk follows the
// waypoints exactly at full speed.
using UnityEngine;
using Pathfinding;
using Pathfinding.RVO;

public class AIPath : MonoBehaviour {

	/// <summary>Seconds between two searches toward a destination that keeps moving.</summary>
	public float repathRate = 0.5f;
	public bool canMove = true;
	/// <summary>Units a second.</summary>
	public float speed = 3f;
	public float slowdownDistance = 0.6f;
	public float pickNextWaypointDist = 2f;
	public float forwardLook = 1f;
	/// <summary>The walk ends this close (x/z distance) to the path's end.</summary>
	public float endReachedDistance = 0.2f;
	public bool targetReached;
	/// <summary>Set by the game: the destination is an enemy to attack.</summary>
	public bool targetIsEnemy;
	/// <summary>False while a path request is being computed.</summary>
	public bool canSearchAgain = true;

	protected Seeker seeker;
	protected RVOController rvoController;
	protected Path path;
	protected int currentWaypointIndex;
	protected float lastRepath = -9999f;

	private Vector3 destinationPoint;
	private bool hasDestinationPoint;
	private Vector3 searchedPoint;

	public bool TargetReached {
		get { return targetReached; }
	}

	public virtual void Start() {
		FindComponents();
	}

	private void FindComponents() {
		if (seeker == null) seeker = GetComponent<Seeker>();
		if (seeker == null) seeker = gameObject.AddComponent<Seeker>();
		if (rvoController == null) rvoController = GetComponent<RVOController>();
	}

	/// <summary>
	/// Sets where to walk. With searchNow the path is searched at once; otherwise the next Update
	/// searches when the destination has moved and repathRate seconds have passed since the last
	/// search, unless the walk is held (Stop): a held walker keeps its path and targetReached.
	/// </summary>
	public void SetDestination(Vector3 newDestination, bool searchNow = false) {
		destinationPoint = newDestination;
		hasDestinationPoint = true;
		if (searchNow) SearchPath();
	}

	/// <summary>Holds the walk where it is; Resume continues it.</summary>
	public void Stop() {
		canMove = false;
		Stand();
	}

	public void Resume() {
		canMove = true;
	}

	/// <summary>Ends the walk where the object stands: the path and destination are dropped and the
	/// target counts as reached.</summary>
	public void StopPlayer() {
		ResetPath();
		targetReached = true;
	}

	/// <summary>Drops the path and the destination; the object stands.</summary>
	public void ResetPath() {
		path = null;
		hasDestinationPoint = false;
		currentWaypointIndex = 0;
		Stand();
	}

	public virtual Vector3 GetFeetPosition() {
		return transform.position;
	}

	/// <summary>Asks the seeker for a path from here to the destination.</summary>
	public virtual void SearchPath() {
		if (!hasDestinationPoint) return;
		FindComponents();
		canSearchAgain = false;
		lastRepath = Time.time;
		searchedPoint = destinationPoint;
		seeker.StartPath(GetFeetPosition(), destinationPoint, OnPathComplete);
	}

	/// <summary>A found path replaces the current one (targetReached false until its end is
	/// reached); a failed one leaves the current path in use.</summary>
	public virtual void OnPathComplete(Path p) {
		canSearchAgain = true;
		if (p.error) return;
		path = p;
		currentWaypointIndex = 0;
		targetReached = false;
	}

	/// <summary>Called once when the object comes within endReachedDistance of the path's end.</summary>
	public virtual void OnTargetReached() {
	}

	public virtual void Update() {
		if (canMove && canSearchAgain && hasDestinationPoint && Time.time - lastRepath >= repathRate
			&& (path == null || XZDistance(destinationPoint, searchedPoint) > 0.01f)) {
			SearchPath();
		}
		Walk();
	}

	private void Walk() {
		if (!canMove || path == null || path.vectorPath.Count == 0) {
			Stand();
			return;
		}
		Vector3 position = transform.position;
		Vector3 end = path.vectorPath[path.vectorPath.Count - 1];
		if (XZDistance(position, end) <= endReachedDistance) {
			Stand();
			Arrive();
			return;
		}

		float step = speed * Time.deltaTime;
		Vector3 p = position;
		Vector3 heading = Vector3.zero;
		while (step > 0f && currentWaypointIndex < path.vectorPath.Count) {
			Vector3 waypoint = path.vectorPath[currentWaypointIndex];
			Vector3 toWaypoint = new Vector3(waypoint.x - p.x, 0f, waypoint.z - p.z);
			float distance = toWaypoint.magnitude;
			if (distance > 0.0001f) heading = toWaypoint;
			if (distance <= step) {
				p = new Vector3(waypoint.x, p.y, waypoint.z);
				step -= distance;
				currentWaypointIndex++;
			} else {
				p = p + toWaypoint / distance * step;
				step = 0f;
			}
			if (XZDistance(p, end) <= endReachedDistance) break;
		}

		Vector3 delta = p - position;
		if (rvoController != null && rvoController.enabled) {
			rvoController.Move(delta);
		} else {
			transform.position = p;
		}
		if (heading.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(heading);

		if (XZDistance(transform.position, end) <= endReachedDistance || currentWaypointIndex >= path.vectorPath.Count) Arrive();
	}

	private void Arrive() {
		if (!targetReached) {
			targetReached = true;
			OnTargetReached();
		}
	}

	/// <summary>Stands still this frame: the RVOController's velocity is zero.</summary>
	private void Stand() {
		if (rvoController == null) rvoController = GetComponent<RVOController>();
		if (rvoController != null && rvoController.enabled) rvoController.Move(Vector3.zero);
	}

	public virtual void OnDisable() {
		Stand();
	}

	private static float XZDistance(Vector3 a, Vector3 b) {
		float dx = a.x - b.x, dz = a.z - b.z;
		return Mathf.Sqrt(dx * dx + dz * dz);
	}
}
