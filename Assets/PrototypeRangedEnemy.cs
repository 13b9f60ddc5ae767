using UnityEngine;

/// <summary>
/// Ranged enemy type; all behaviour comes from PrototypeEnemy.
/// </summary>
public class PrototypeRangedEnemy : PrototypeEnemy {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
