// Stand-in for the A* Pathfinding library's Pathfinding.RVO.RVOController: the local-avoidance mover.
// No avoidance is simulated: Move(delta) moves the object by that step on the ground plane (x/z; the
// height is kept) and velocity is the object's velocity over the last frame (zero when standing).
using UnityEngine;

namespace Pathfinding.RVO {
	public class RVOController : MonoBehaviour {

		private Vector3 currentVelocity = Vector3.zero;
		private bool movedThisFrame;

		/// <summary>The object's current velocity in units a second; zero when it stands.</summary>
		public Vector3 velocity {
			get { return currentVelocity; }
		}

		/// <summary>Moves the object by this step (this frame's movement) on the ground plane.</summary>
		public void Move(Vector3 delta) {
			Vector3 step = new Vector3(delta.x, 0f, delta.z);
			transform.position = transform.position + step;
			float dt = Time.deltaTime;
			currentVelocity = dt > 0f ? step / dt : Vector3.zero;
			movedThisFrame = true;
		}

		/// <summary>Without a Move this frame the object stands: its velocity falls to zero.</summary>
		public void LateUpdate() {
			if (!movedThisFrame) currentVelocity = Vector3.zero;
			movedThisFrame = false;
		}

		public void OnDisable() {
			currentVelocity = Vector3.zero;
			movedThisFrame = false;
		}
	}
}
