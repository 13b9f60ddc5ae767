// Stand-in for the A* Pathfinding library's PathUtilities: whether a way exists between nodes, which
// on the scanned grid means both are walkable and lie in the same connected area.
namespace Pathfinding {
	public static class PathUtilities {
		public static bool IsPathPossible(GraphNode n1, GraphNode n2) {
			return n1 != null && n2 != null && n1.Walkable && n2.Walkable && n1.Area == n2.Area;
		}
	}
}
