// Stand-in for the A* Pathfinding library's Pathfinding.Util.IAstarPooledObject: the hook an object
// gets when it goes back into the library's pool. Nothing is pooled here; the interface only lets
// the game's RichPathPart implement it.
namespace Pathfinding.Util {
	public interface IAstarPooledObject {
		void OnEnterPool();
	}
}
