/*
 * Replays this object's legacy Animation at random whole-second intervals, skipping the first
 * pass, and sets the optional Animator's Move flag at start.
 */
using UnityEngine;
using System.Collections;

public class MenuRoboRandomiser : MonoBehaviour {

	public int minWait;
	public int maxWait;
	Animation roboAnim;
	int randomTime;
	bool firstTime = true;
	public Animator theAnimation;

	// Use this for initialization
	void Start () {
	
		StartCoroutine(Randomiser());

		if(theAnimation != null)
		{
			theAnimation.SetBool("Move", true);
		}

	}

	IEnumerator Randomiser()
	{
		roboAnim = GetComponent<Animation>();
		while (true) {

			if (!roboAnim.isPlaying && firstTime != true)
			{

				roboAnim.Play();

			} else if (firstTime == true)
			{
				firstTime = false;
			}

			// The integer overload excludes maxWait, so minWait 2 and maxWait 5 give waits of 2, 3
			// or 4 seconds.
			randomTime = Random.Range(minWait, maxWait);
			yield return new WaitForSeconds (randomTime);

		}

	}

}
