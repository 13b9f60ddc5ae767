// Stand-in for the A* Pathfinding library's GraphNode: one cell of the grid that AstarPath scans.
// It knows where it lies, whether it can be walked on and which connected area it belongs to.
using UnityEngine;

namespace Pathfinding {
	public class GraphNode {
		/// <summary>The centre of the cell, on top of the floor under it.</summary>
		public Vector3 position;
		public bool Walkable;
		/// <summary>Connected component of walkable nodes (1, 2, ...); 0 for unwalkable nodes.</summary>
		public uint Area;
		/// <summary>Index in the grid's node array (x + z * width).</summary>
		public int NodeIndex;
		public int XCoordinateInGrid;
		public int ZCoordinateInGrid;
	}
}
