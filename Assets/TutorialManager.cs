using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the tutorial level: its boxes (localization keys UI_Tutorial_Level1 and up) are shown one
/// after another through Canvasmanager.ShowTutorialBox, which pauses the game, the next one after
/// each close while confirms are accepted.
/// </summary>
public class TutorialManager : MonoBehaviour {

	public static TutorialManager instance { get; private set; }

	public bool acceptsconfirms = true;
	public int numberOfBoxes = 6;

	private int currentBox = 0;

	/// <summary>
	/// No evening was planned before the tutorial, so its mission gets the whole evening.
	/// </summary>
	void Awake () {
		instance = this;
		SaveGame.instance.MissionTime = GameManager.instance.totalTime;
	}

	void Start () {
		StartCoroutine(ShowNextBox());
	}

	public void CloseTutorialWindow () {
		if (acceptsconfirms && currentBox < numberOfBoxes) {
			StartCoroutine(ShowNextBox());
		}
	}

	/// <summary>
	/// A box only opens while the mission runs, so it never covers the intro, and the close that
	/// resumed the game has finished hiding the previous box first.
	/// </summary>
	private IEnumerator ShowNextBox () {
		while (GameManager.instance.myState != GameManager.GameStatus.running) {
			yield return null;
		}
		currentBox++;
		string message = Localization.LocalizationManager.getLocalizedString("UI_Tutorial_Level" + currentBox, "---").Replace("\\n", "\n");
		Canvasmanager.instance.ShowTutorialBox(message);
	}
}
