/*
 * Keeps the most recently awakened instance in a static property and plays a chosen clip on loop.
 */
using UnityEngine;

public class LevelMusik : MonoBehaviour {

	public AudioClip[] music;
	public AudioSource musicPlayer;

	public static LevelMusik instance { get; private set; }

	void Awake(){
		instance = this;
	}

	public void SwitchTrack(int track){
		// An index outside the array leaves the current clip playing.
		if (track >= 0 && track < music.Length) {
			musicPlayer.clip = music[track];
			musicPlayer.loop = true;
			musicPlayer.Play();
		}
	}
}
