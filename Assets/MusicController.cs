/*
 * Mutes or restores this object's AudioSource whenever MusicManager raises its toggle event,
 * keeping the volume to restore. Outside the main menu it plays the late-levels clip once the
 * selected mission index is above 5.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour {
	private AudioSource myAudio;
	private float volumeOn;

	public bool mainMenu = false;
	public AudioClip earlyLevels;
	public AudioClip lateLevels;

	public void Awake() {
		myAudio = GetComponent<AudioSource> ();
		volumeOn = myAudio.volume;

		MusicManager.OnMusicToggled += OnToggle;

		if(SaveGame.instance != null && SaveGame.instance.selectedMissionToBuild > 5 && !mainMenu) {
			myAudio.clip = lateLevels;
			myAudio.Play();
		}

		// Applies the stored setting at startup.
		OnToggle ();
	}

	public void OnDestroy() {
		// Unsubscribing keeps the static event from calling a destroyed component.
		MusicManager.OnMusicToggled -= OnToggle;
	}

	private void OnToggle() {
		if (MusicManager.GetMusicSetting()) {
			myAudio.volume = volumeOn;
		} else {
			volumeOn = myAudio.volume;
			myAudio.volume = 0;
		}
	}
}
