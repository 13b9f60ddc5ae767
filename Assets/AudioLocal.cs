using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class AudioLocal : MonoBehaviour {

	private AudioSource standardSound;
	AudioSource[] sourceArray;

	// Use this for initialization
	void Start () {
		//Alle Audio-Quellen holen.
		sourceArray = GetComponents<AudioSource>();
		// Only the first AudioSource on the object is used for playback.
		standardSound = sourceArray[0];
	}

	void PlaySound(){
		standardSound.Play();
	}

}
