using UnityEngine;

/// <summary>
/// A way out of the level; the hero walks to ExiTarget once the exit is confirmed.
/// </summary>
public interface IExitPoint {
	Transform ExiTarget { get; }
}
