/*
 * Stores the music on/off setting in PlayerPrefs as "True" or "False" and raises a static event
 * after each toggle.
 */
using System;
using UnityEngine;

public static class MusicManager {

	public static event Action OnMusicToggled;

	public static bool GetMusicSetting() {
		if (PlayerPrefs.HasKey ("MusicToggle")) {
			return GetBool("MusicToggle");
		} else {
			// A missing key means music is on, so the first toggle stores false.
			return true;
		}
	}

	
	public static void ToggleMusic() {
		if (PlayerPrefs.HasKey ("MusicToggle")) {
			SetBool ("MusicToggle", !GetBool("MusicToggle"));
		} else {
			SetBool("MusicToggle", false);
		}
		
		// Raise music toggled event
		if (OnMusicToggled != null) {
			OnMusicToggled ();
		}
	}

	public static bool GetBool(string key) {
		return PlayerPrefs.GetString(key) == "True";
	}

	public static void SetBool(string key, bool value) {
		PlayerPrefs.SetString(key, value.ToString());
	}
}
