using UnityEngine;

using Pathfinding;
using Pathfinding.RVO;

	public class AstarMovement : MonoBehaviour
	{

		public float speed = 100f;					//The AI's speed per second
		
		public float nextWaypointDistance = 3f;		//The max distance from the AI to a waypoint for it to continue to the next waypoint
		
		public Vector3 targetPosition;				//The point to move to
		
		private Seeker seeker;						//The Seeker component

		public Path path;							//The calculated path
		
		private int currentWaypoint=0;				//The waypoint we are currently moving towards

		public bool targetReached = false;
		private bool canMove = true;

		private RVOController controller;
		
		public void Start ()
		{
			seeker = GetComponent<Seeker>();
			controller = this.GetComponent<RVOController>();
		}

		/// <summary>
		/// Y is forced to 0 so the target lies on the ground plane. The result arrives later
		/// through OnPathComplete.
		/// </summary>
		public void SetDestination(Vector3 destinationPosition){
			targetReached = false;
			Vector3 targetPosition = new Vector3(destinationPosition.x, 0, destinationPosition.z);
			//Start a new path to the targetPosition, return the result to the OnPathComplete function
            seeker.StartPath (transform.position, targetPosition, OnPathComplete);
		}
		
		public void ResetPath(){
			Debug.Log("Reset Path.");
			currentWaypoint = 0;
		}

		/// <summary>
		/// Resetting the index means Resume follows the current path from its first waypoint again.
		/// </summary>
		public void Stop(){
			Debug.Log("Stop Path.");
			canMove = false;
			currentWaypoint = 0;
		}
		
		public void Resume(){
			Debug.Log("Resume Path.");
			canMove = true;
		}
		
		/// <summary>
		/// A failed path leaves the previously stored path in use.
		/// </summary>
		public void OnPathComplete (Path p) {
			Debug.Log ("Yay, we got a path back. Did it have an error? "+p.error);
			if (!p.error) {
  				path = p;			
				//Reset the waypoint counter
  				currentWaypoint = 0;
				targetReached = true;
 			}
		}
		
		public void Update(){
				
				if (path == null) {
					//We have no path to move after yet
					return;
				}
				
				if (canMove) {
					// Once past the last waypoint, a zero move is passed to the controller every
					// frame.
					if (currentWaypoint >= path.vectorPath.Count) {
						controller.Move(Vector3.zero);
						Debug.Log ("End Of Path Reached");
						return;
					}
				
					//Direction to the next waypoint
					MonoBehaviour.print("AM: gets movement, can move=true");
					Vector3 dir = (path.vectorPath[currentWaypoint]-transform.position).normalized;
					// Scales the unit direction to speed per second. For example, speed 100 at a
					// 0.02 s frame gives a step of 2 units.
					dir *= speed * Time.deltaTime;
					controller.Move(dir);
					
					//Check if we are close enough to the next waypoint
					//If we are, proceed to follow the next waypoint
					if (Vector3.Distance (transform.position, path.vectorPath [currentWaypoint]) < nextWaypointDistance) {
						currentWaypoint++;
						return;
					}
				}
	
		}
	}
