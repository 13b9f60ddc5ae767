/*
 * Keeps a health bar on screen above a world object. SetupBar sets the target and picks a bar mode
 * from total health, and LateUpdate places the bar each frame with an upward offset that grows
 * with the mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICardVis : MonoBehaviour {

	[Header("Values")]
	public int newBarThreshold = 25;
	public int sizeModifier = 20;

	[Header("Colors")]
	public Color[] barColors;

	[Header("Objects")]
	public RectTransform myRect;
	public Slider mySlider;
	public Image sliderFront;
	public Image sliderBack;
	public Transform target;

	private int totalHealth;
	private int barMode = 0;

	private float sectionSize;

	public void SetupBar (int totalhealth, Transform target) {
		totalHealth = totalhealth;
		this.target = target;

		if (totalhealth < newBarThreshold) {
			barMode = 1;
		} else {
			// Integer division and then log base 2: with threshold 25, health 30 gives mode 2 and
			// health 50 gives mode 3; the mode never exceeds 5.
			barMode = Mathf.Min(5, (int) (Mathf.Log(totalhealth / newBarThreshold)/Mathf.Log(2.0f)) + 2);

		}
		this.target = target;


	}

	public void TearDown () {
		Destroy(gameObject);
	}

    public void ToggleVisibility(bool setActive)
    {
        gameObject.SetActive(setActive);
    }

	/// <summary>
	/// Runs after the frame's updates so the bar follows the target's latest position; a destroyed
	/// target compares equal to null, which stops the tracking.
	/// </summary>
	public void LateUpdate () {
		if (target == null) {
			return;
		}

		Vector3 position = Camera.main.WorldToScreenPoint(target.position);
		myRect.position = new Vector3(position.x, position.y + (40.0f + barMode*20.0f + 32), 0.0f);
	}
}
