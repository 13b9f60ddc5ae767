/*
 * Draws a segmented health bar that cancels its parent's Y rotation each frame. SetupBar picks how
 * many of up to five segments to use from the maximum health and sizes them. UpdateBar then fills
 * whole segments and scales the partial one, relying on maxhealth and barmode from SetupBar.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	public Transform[] healthBars = new Transform[5];
	public Transform background;
	private int barmode = 0;
	private int sizemodifier = 0;
	private int sizemodifiervalue = 0;
	private int ignorevalue = 0;
	private int maxhealth;

	private float originalscale; 

	private float scaler = 1;

	void Awake ()
	{
		// The first bar's width at wake is the base that all scaling multiplies.
		originalscale = healthBars [0].localScale.x;
	}

	public void Update(){
		transform.localEulerAngles = new Vector3 (0f, -this.transform.parent.localEulerAngles.y, 0f);
	}

	/// <summary>
	/// For example, 150 health is above 120, so barmode 3 uses four bars: sizemodifier is 80, the
	/// excess is 30 and scaler is 1.5 + 30/80 = 1.875. Above 300 only a message is logged, and the
	/// previous mode is kept.
	/// </summary>
	public void SetupBar(int totalhealth)
	{
		maxhealth = totalhealth;
		if (totalhealth > 300) {
			Debug.Log ("over 300 not supported");
		} else if (totalhealth > 200) {
			barmode = 4;
			ignorevalue = 200;
		} else if (totalhealth > 120) {
			barmode = 3;
			ignorevalue = 120;
		} else if (totalhealth > 60) {
			barmode = 2;
			ignorevalue = 60;
		} else if (totalhealth > 20) {
			barmode = 1;
			ignorevalue = 20;
		} else {
			barmode = 0;
			ignorevalue = 0;
		}
			
		sizemodifier = (barmode + 1) * 20;
		sizemodifiervalue = totalhealth - ignorevalue;

		scaler = (0.5f * barmode) + ((1f / sizemodifier) * sizemodifiervalue);
		background.localScale = new Vector3(scaler * originalscale + 0.2f, background.localScale.y, background.localScale.z);

		for(int i = 0 ; i < healthBars.Length ; i++){
			if(barmode < i){
				healthBars[i].gameObject.SetActive(false);
			}else{
				healthBars[i].localScale = new Vector3(scaler * originalscale, healthBars[i].localScale.y, healthBars[i].localScale.z);
			}
		}
	}
	
	/// <summary>
	/// With 150 max and barmode 3, each segment holds 38. At 100 health, bars 0 and 1 are full, bar
	/// 2 shows the 0.63 remainder and bar 3 is hidden.
	/// </summary>
	public void UpdateBar(int currentHealth){

		int barUnitSize = Mathf.RoundToInt((maxhealth * 1.0f) / ((barmode*1.0f) + 1.0f));
		int bars = Mathf.FloorToInt((currentHealth * 1.0f) / (barUnitSize * 1.0f));

		float remainder = (currentHealth*1.0f) / (barUnitSize * 1.0f);
		remainder = remainder - bars;


		for(int i = 0 ; i < healthBars.Length ; i++){
			if(barmode < i){
				healthBars[i].gameObject.SetActive(false);
			}else if(i > bars){
				healthBars[i].gameObject.SetActive(false);
			} else if(i < bars){
				healthBars[i].gameObject.SetActive(true);
				healthBars[i].localScale = new Vector3(scaler * originalscale, healthBars[i].localScale.y, healthBars[i].localScale.z);
			}else{
                healthBars[i].localScale = new Vector3(scaler * ( remainder * originalscale), healthBars[i].localScale.y, healthBars[i].localScale.z);
			}
		}
	}
}
