using UnityEngine;

/// <summary>
/// A way out of the level; the hero walks to ExitTarget once the exit is confirmed.
/// </summary>
public interface IExitPoint {
	Transform ExitTarget { get; }
}
