using UnityEngine;

/// <summary>
/// Component with an empty Use method; using it has no effect.
/// </summary>
public class ConsumableItem : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}

	public void Use()
	{
	}
}
