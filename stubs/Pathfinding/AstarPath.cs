// Stand-in for the A* Pathfinding library's AstarPath: the scene's pathfinding core. AstarPath.active
// is the instance; it scans a grid over the ground plane (GridGraph: walkable over FLR-tagged floors,
// blocked by solid colliders such as walls and closed doors), answers GetNearest and computes the
// paths Seeker.StartPath asks for.
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour {

	public static AstarPath active;

	/// <summary>Side of one grid node in world units.</summary>
	public float nodeSize = 1f;
	/// <summary>Colliders on objects with this tag are the walkable ground.</summary>
	public string floorTag = "FLR";
	/// <summary>How far above the floor a solid collider blocks a node.</summary>
	public float collisionHeight = 2f;

	[System.NonSerialized] public GridGraph graph;

	public void Awake() {
		active = this;
		Scan();
	}

	public void OnDestroy() {
		if (active == this) active = null;
	}

	/// <summary>Rebuilds the grid from the colliders as they are now.</summary>
	public void Scan() {
		GridGraph g = new GridGraph(nodeSize);
		g.Scan(floorTag, collisionHeight);
		graph = g;
		int walkable = 0;
		foreach (GraphNode n in g.nodes) if (n.Walkable) walkable++;
		Debug.Log("AstarPath: scanned a " + g.width + "x" + g.depth + " grid, " + walkable + " walkable nodes in " + g.areaCount + " areas");
	}

	/// <summary>The walkable node nearest the position (node null where the grid has none).</summary>
	public NNInfo GetNearest(Vector3 position) {
		if (graph == null) Scan();
		GraphNode node = graph.GetNearestWalkable(position);
		if (node == null) return new NNInfo(null, position);
		float half = graph.nodeSize * 0.5f;
		Vector3 p = new Vector3(
			Mathf.Clamp(position.x, node.position.x - half, node.position.x + half),
			node.position.y,
			Mathf.Clamp(position.z, node.position.z - half, node.position.z + half));
		return new NNInfo(node, p);
	}

	/// <summary>
	/// Fills in the path: the nodes nearest its start and end points, A* between them, and the
	/// waypoints. Where no walkable node exists or the two lie in different areas, the path is an
	/// error. Calling back is the caller's part.
	/// </summary>
	public void ComputePath(Path p) {
		if (graph == null) Scan();
		GraphNode startNode = graph.GetNearestWalkable(p.startPoint);
		GraphNode endNode = graph.GetNearestWalkable(p.endPoint);
		if (startNode == null || endNode == null) {
			p.Fail("No walkable node on the grid near the " + (startNode == null ? "start" : "end") + " point");
		} else {
			List<GraphNode> nodes = graph.FindPath(startNode, endNode);
			if (nodes == null) {
				p.Fail("No way from " + p.startPoint + " to " + p.endPoint + ": they lie in different areas");
			} else {
				p.error = false;
				p.path = nodes;
				p.vectorPath = BuildWaypoints(nodes, p.startPoint, p.endPoint);
			}
		}
	}

	private List<Vector3> BuildWaypoints(List<GraphNode> nodes, Vector3 start, Vector3 end) {
		List<Vector3> points = new List<Vector3>();
		foreach (GraphNode n in nodes) points.Add(n.position);
		GraphNode first = nodes[0];
		GraphNode last = nodes[nodes.Count - 1];
		// The exact end point where it lies on the end node, else that node's centre.
		if (graph.InCell(end, last)) points[points.Count - 1] = new Vector3(end.x, last.position.y, end.z);
		// The exact start point in place of the start node's centre, or before it.
		Vector3 s = new Vector3(start.x, first.position.y, start.z);
		if (points.Count > 1 && graph.InCell(start, first)) {
			points[0] = s;
		} else {
			points.Insert(0, s);
		}
		return points;
	}
}
