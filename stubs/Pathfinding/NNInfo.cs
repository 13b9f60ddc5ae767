// Stand-in for the A* Pathfinding library's NNInfo: the answer of AstarPath.GetNearest, the nearest
// walkable node to a point (null where the grid has none) and the point moved onto that node.
using UnityEngine;

namespace Pathfinding {
	public struct NNInfo {
		public GraphNode node;
		/// <summary>The queried point, moved onto the node's cell (at the node's height).</summary>
		public Vector3 position;

		public NNInfo(GraphNode node, Vector3 position) {
			this.node = node;
			this.position = position;
		}
	}
}
