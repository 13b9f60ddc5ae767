// Stand-in for the A* Pathfinding library's Seeker: the component through which an object asks
// AstarPath.active for a path. StartPath computes the path on the scanned grid right away and calls
// the callback (and pathCallback) with it before it returns.
using UnityEngine;
using Pathfinding;

public class Seeker : MonoBehaviour {

	/// <summary>Called with every completed path, after the callback given to StartPath.</summary>
	[System.NonSerialized] public OnPathDelegate pathCallback;

	private bool pending;

	public Path StartPath(Vector3 start, Vector3 end) {
		return StartPath(start, end, null);
	}

	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback) {
		Path p = new Path(start, end, callback);
		pending = true;
		if (AstarPath.active == null) {
			p.Fail("No AstarPath object in the scene");
			p.MarkDone();
		} else {
			AstarPath.active.ComputePath(p);
		}
		pending = false;
		if (p.error) Debug.Log("Seeker: path failed: " + p.errorLog);
		if (callback != null) callback(p);
		if (pathCallback != null) pathCallback(p);
		return p;
	}

	/// <summary>True when no path request of this seeker is being computed.</summary>
	public bool IsDone() {
		return !pending;
	}
}
