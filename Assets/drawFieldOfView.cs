using UnityEngine;

/// <summary>
/// The enemy's view cone; its owner keeps angle_fov equal to its detection angle.
/// </summary>
public class drawFieldOfView : MonoBehaviour {

	public float angle_fov;
}
