using UnityEngine;

 /// <summary> This script destroys the gameobject this script is attached to after _timer_ seconds.
 /// </summary>
public class DestroyMeTimed : MonoBehaviour {

	public float timer;
	
	/// <summary>
	/// Counts down by frame time and destroys the object once timer reaches zero or less, so a zero
	/// or negative timer destroys on the first frame.
	/// </summary>
	void Update () {
		timer -= Time.deltaTime;
		if (timer <= 0)
			Destroy(gameObject);
	}
}
