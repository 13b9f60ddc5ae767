/*
 * Shows one signed value as a pair of bars: Awake reads each bar's starting height as its full
 * length, and ShowANumber scales only the bar on the value's side by its share of the limit and
 * sets the other bar to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryBar : MonoBehaviour {
	public Image positiveBar;
	public Image negativeBar;

	private float positiveMax;
	private float negativeMax;

	void Awake () 
	{
		positiveBar = transform.Find ("PositiveBar").gameObject.GetComponent<Image>();
		negativeBar = transform.Find ("NegativeBar").gameObject.GetComponent<Image>();

		positiveMax = positiveBar.rectTransform.sizeDelta.y;
		negativeMax = negativeBar.rectTransform.sizeDelta.y;
	}

	public void ShowANumber (float value, float max, float min) 
	{
		if (value > 0)
		{
			float relation = Mathf.Min(1/max*value, 1);
			if(positiveBar != null)
				positiveBar.rectTransform.sizeDelta = new Vector2(positiveBar.rectTransform.sizeDelta.x, positiveMax*relation);
			if(negativeBar != null)
				negativeBar.rectTransform.sizeDelta = new Vector2(negativeBar.rectTransform.sizeDelta.x, 0);
		}
		else
		{
			// Zero and negative values land here, so for value -5 and min -10 relation is 0.5 and
			// the negative bar reaches half its full height.
			float relation = Mathf.Min(1/min*value, 1);
			if(positiveBar != null)
				positiveBar.rectTransform.sizeDelta = new Vector2(positiveBar.rectTransform.sizeDelta.x, 0);
			if(negativeBar != null)
				negativeBar.rectTransform.sizeDelta = new Vector2(negativeBar.rectTransform.sizeDelta.x, negativeMax*relation);
		}
	}
}
