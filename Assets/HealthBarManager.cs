using UnityEngine;

/// <summary>
/// Sits on the health-bar canvas (tag HBP) and hands out copies of its bar, player-bar and card
/// prefabs as children of the canvas.
/// </summary>
public class HealthBarManager : MonoBehaviour {

	public static HealthBarManager Instance { get; private set; }

	public UIHealthBar barPrefab;
	public UIHealthBar playerBarPrefab;
	public UICardVis cardPrefab;

	void Awake () {
		Instance = this;
	}

	public UIHealthBar GetNewBar () {
		UIHealthBar newBar = Instantiate(barPrefab);
		newBar.transform.SetParent(transform, false);
		return newBar;
	}

	public UIHealthBar GetNewPlayerBar () {
		UIHealthBar newBar = Instantiate(playerBarPrefab);
		newBar.transform.SetParent(transform, false);
		return newBar;
	}

	public UICardVis GetNewCard () {
		UICardVis newCard = Instantiate(cardPrefab);
		newCard.transform.SetParent(transform, false);
		return newCard;
	}
}
