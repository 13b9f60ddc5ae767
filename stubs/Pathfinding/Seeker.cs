// Stand-in for the A* Pathfinding library's Seeker: the component through which an object asks
// AstarPath.active for a path. StartPath computes the path on the scanned grid right away and calls
// the callback with it before it returns.
using UnityEngine;
using Pathfinding;

public class Seeker : MonoBehaviour {

	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback) {
		Path p = new Path(start, end);
		if (AstarPath.active == null) {
			p.Fail("No AstarPath object in the scene");
		} else {
			AstarPath.active.ComputePath(p);
		}
		if (p.error) Debug.Log("Seeker: path failed: " + p.errorLog);
		if (callback != null) callback(p);
		return p;
	}
}
