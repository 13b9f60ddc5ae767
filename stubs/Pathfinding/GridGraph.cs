// Stand-in for the A* Pathfinding library's grid graph: a grid of square nodes over the ground plane
// (x/z) that AstarPath scans from the scene's colliders, with connected areas and an A* search over
// the 8 neighbours of each node.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	public class GridGraph {
		public float nodeSize;
		/// <summary>World x/z of the grid's lower corner.</summary>
		public float originX;
		public float originZ;
		public int width;
		public int depth;
		public GraphNode[] nodes = new GraphNode[0];
		/// <summary>Number of connected areas of walkable nodes.</summary>
		public int areaCount;

		private static readonly int[] dx = { 1, -1, 0, 0, 1, 1, -1, -1 };
		private static readonly int[] dz = { 0, 0, 1, -1, 1, -1, 1, -1 };

		public GridGraph(float nodeSize) {
			this.nodeSize = nodeSize > 0f ? nodeSize : 1f;
		}

		public GraphNode GetNode(int x, int z) {
			if (x < 0 || z < 0 || x >= width || z >= depth) return null;
			return nodes[x + z * width];
		}

		/// <summary>The node whose cell holds the point, or null outside the grid.</summary>
		public GraphNode GetNodeAt(Vector3 point) {
			int x = Mathf.FloorToInt((point.x - originX) / nodeSize);
			int z = Mathf.FloorToInt((point.z - originZ) / nodeSize);
			return GetNode(x, z);
		}

		public bool InCell(Vector3 point, GraphNode node) {
			float half = nodeSize * 0.5f + 0.0001f;
			return Mathf.Abs(point.x - node.position.x) <= half && Mathf.Abs(point.z - node.position.z) <= half;
		}

		/// <summary>
		/// Builds the grid: floors are the active colliders on objects tagged floorTag; a node is
		/// walkable where its centre lies over a floor and no solid collider (active, enabled, not a
		/// trigger, not a floor, not part of a moving agent) overlaps its cell within
		/// collisionHeight above the floor.
		/// </summary>
		public void Scan(string floorTag, float collisionHeight) {
			List<Bounds> floors = new List<Bounds>();
			List<Bounds> solids = new List<Bounds>();
			Collider[] colliders = UnityEngine.Object.FindObjectsOfType<Collider>();
			foreach (Collider c in colliders) {
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
				if (c.gameObject.CompareTag(floorTag)) {
					floors.Add(c.bounds);
				} else if (!c.isTrigger && !IsAgent(c.transform)) {
					solids.Add(c.bounds);
				}
			}

			if (floors.Count == 0) {
				width = 0;
				depth = 0;
				nodes = new GraphNode[0];
				areaCount = 0;
				return;
			}

			float minX = float.MaxValue, minZ = float.MaxValue, maxX = float.MinValue, maxZ = float.MinValue;
			foreach (Bounds b in floors) {
				minX = Mathf.Min(minX, b.min.x);
				minZ = Mathf.Min(minZ, b.min.z);
				maxX = Mathf.Max(maxX, b.max.x);
				maxZ = Mathf.Max(maxZ, b.max.z);
			}
			originX = minX;
			originZ = minZ;
			width = Math.Max(1, Mathf.CeilToInt((maxX - minX) / nodeSize - 0.0001f));
			depth = Math.Max(1, Mathf.CeilToInt((maxZ - minZ) / nodeSize - 0.0001f));
			nodes = new GraphNode[width * depth];

			float half = nodeSize * 0.5f;
			for (int z = 0; z < depth; z++) {
				for (int x = 0; x < width; x++) {
					float cx = originX + (x + 0.5f) * nodeSize;
					float cz = originZ + (z + 0.5f) * nodeSize;
					bool overFloor = false;
					float top = 0f;
					foreach (Bounds b in floors) {
						if (cx >= b.min.x && cx <= b.max.x && cz >= b.min.z && cz <= b.max.z) {
							top = overFloor ? Mathf.Max(top, b.max.y) : b.max.y;
							overFloor = true;
						}
					}
					bool walkable = overFloor;
					if (walkable) {
						foreach (Bounds b in solids) {
							if (b.min.x < cx + half && b.max.x > cx - half && b.min.z < cz + half && b.max.z > cz - half
								&& b.max.y > top && b.min.y < top + collisionHeight) {
								walkable = false;
								break;
							}
						}
					}
					GraphNode node = new GraphNode();
					node.position = new Vector3(cx, top, cz);
					node.Walkable = walkable;
					node.NodeIndex = x + z * width;
					node.XCoordinateInGrid = x;
					node.ZCoordinateInGrid = z;
					nodes[node.NodeIndex] = node;
				}
			}
			FloodFillAreas();
		}

		/// <summary>Characters (objects with a Seeker, AIPath or RVOController on them or a parent)
		/// walk on the grid; they are not obstacles.</summary>
		private static bool IsAgent(Transform t) {
			while (t != null) {
				if (t.GetComponent<Seeker>() != null || t.GetComponent<AIPath>() != null || t.GetComponent<Pathfinding.RVO.RVOController>() != null) return true;
				t = t.parent;
			}
			return false;
		}

		private void FloodFillAreas() {
			uint area = 0;
			Stack<GraphNode> stack = new Stack<GraphNode>();
			foreach (GraphNode n in nodes) n.Area = 0;
			foreach (GraphNode start in nodes) {
				if (!start.Walkable || start.Area != 0) continue;
				area++;
				start.Area = area;
				stack.Push(start);
				while (stack.Count > 0) {
					GraphNode n = stack.Pop();
					for (int d = 0; d < 8; d++) {
						GraphNode m = Neighbour(n, d);
						if (m != null && m.Area == 0) {
							m.Area = area;
							stack.Push(m);
						}
					}
				}
			}
			areaCount = (int)area;
		}

		/// <summary>The walkable neighbour of a walkable node in direction d (0-3 straight, 4-7
		/// diagonal), or null. A diagonal step needs both straight neighbours beside it walkable, so
		/// no way cuts a wall's corner.</summary>
		public GraphNode Neighbour(GraphNode n, int d) {
			if (!n.Walkable) return null;
			int x = n.XCoordinateInGrid, z = n.ZCoordinateInGrid;
			GraphNode m = GetNode(x + dx[d], z + dz[d]);
			if (m == null || !m.Walkable) return null;
			if (d >= 4) {
				GraphNode a = GetNode(x + dx[d], z);
				GraphNode b = GetNode(x, z + dz[d]);
				if (a == null || !a.Walkable || b == null || !b.Walkable) return null;
			}
			return m;
		}

		/// <summary>The walkable node nearest the point (x/z distance), or null where there is none.</summary>
		public GraphNode GetNearestWalkable(Vector3 point) {
			GraphNode inside = GetNodeAt(point);
			if (inside != null && inside.Walkable) return inside;
			GraphNode best = null;
			float bestDist = float.MaxValue;
			foreach (GraphNode n in nodes) {
				if (!n.Walkable) continue;
				float ddx = n.position.x - point.x, ddz = n.position.z - point.z;
				float dist = ddx * ddx + ddz * ddz;
				if (dist < bestDist) {
					bestDist = dist;
					best = n;
				}
			}
			return best;
		}

		/// <summary>A* from start to end over the walkable nodes (straight steps cost nodeSize,
		/// diagonal ones nodeSize * sqrt 2). Returns the nodes from start to end, or null where no
		/// way exists.</summary>
		public List<GraphNode> FindPath(GraphNode start, GraphNode end) {
			if (start == null || end == null || !start.Walkable || !end.Walkable || start.Area != end.Area) return null;
			int count = nodes.Length;
			float[] g = new float[count];
			int[] parent = new int[count];
			bool[] closed = new bool[count];
			for (int i = 0; i < count; i++) {
				g[i] = float.MaxValue;
				parent[i] = -1;
			}
			PriorityQueue<int, float> open = new PriorityQueue<int, float>();
			g[start.NodeIndex] = 0f;
			open.Enqueue(start.NodeIndex, Heuristic(start, end));
			float diagonal = nodeSize * Mathf.Sqrt(2f);
			while (open.Count > 0) {
				int current = open.Dequeue();
				if (closed[current]) continue;
				closed[current] = true;
				if (current == end.NodeIndex) break;
				GraphNode n = nodes[current];
				for (int d = 0; d < 8; d++) {
					GraphNode m = Neighbour(n, d);
					if (m == null || closed[m.NodeIndex]) continue;
					float cost = g[current] + (d < 4 ? nodeSize : diagonal);
					if (cost < g[m.NodeIndex]) {
						g[m.NodeIndex] = cost;
						parent[m.NodeIndex] = current;
						open.Enqueue(m.NodeIndex, cost + Heuristic(m, end));
					}
				}
			}
			if (!closed[end.NodeIndex]) return null;
			List<GraphNode> result = new List<GraphNode>();
			for (int i = end.NodeIndex; i != -1; i = parent[i]) {
				result.Add(nodes[i]);
			}
			result.Reverse();
			return result;
		}

		/// <summary>Octile distance: exact for an open grid, never more than the real cost.</summary>
		private float Heuristic(GraphNode a, GraphNode b) {
			int ax = Math.Abs(a.XCoordinateInGrid - b.XCoordinateInGrid);
			int az = Math.Abs(a.ZCoordinateInGrid - b.ZCoordinateInGrid);
			int straight = Math.Abs(ax - az);
			int diag = Math.Min(ax, az);
			return (straight + diag * Mathf.Sqrt(2f)) * nodeSize;
		}
	}
}
