// Stand-in for the A* Pathfinding library's Path and OnPathDelegate: the answer to one path request
// (Seeker.StartPath): the nodes walked, the waypoints to follow (vectorPath), or error where no way
// exists between the start and the end.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	public delegate void OnPathDelegate(Path p);

	public class Path {
		/// <summary>The requested start and end points.</summary>
		public Vector3 startPoint;
		public Vector3 endPoint;
		/// <summary>The grid nodes from the start node to the end node.</summary>
		public List<GraphNode> path = new List<GraphNode>();
		/// <summary>The waypoints: the start point, the node centres between, the end point (or the
		/// centre of the end node when the end point lies off the walkable grid).</summary>
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;
		public string errorLog = "";

		public Path(Vector3 start, Vector3 end) {
			startPoint = start;
			endPoint = end;
		}

		public void Fail(string message) {
			error = true;
			errorLog = message;
			path.Clear();
			vectorPath.Clear();
		}
	}
}
