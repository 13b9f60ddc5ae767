/*
 * An abstract pooled path part; each concrete subclass must implement OnEnterPool.
 */
using Pathfinding.Util;

namespace Pathfinding {
	public abstract class RichPathPart : IAstarPooledObject {

		public abstract void OnEnterPool();
	}
}
