/*
 * Story page that scrolls to the top when shown and, on continue, records the story as seen and
 * opens the menu selector.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryScreen : MonoBehaviour {
	public ScrollRect scrollRect;

	public void OnEnable() {
		scrollRect.verticalNormalizedPosition = 1.0f;
	}

	public void ButtonContinue() {
		PlayerPrefs.SetInt("SeenStory", 1);
		Canvasmanager.instance.DisplayMenu(Canvaselements.MENU_SELECTOR);
	}
}
