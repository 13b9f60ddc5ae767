using UnityEngine;

/// <summary>
/// A UICardVis whose slider also shows the target's current hit points, out of the total given
/// at setup.
/// </summary>
public class UIHealthBar : UICardVis {

	public new void SetupBar (int totalhealth, Transform target) {
		base.SetupBar(totalhealth, target);
		mySlider.maxValue = totalhealth;
	}

	public void DrawSlider (int hitpoints) {
		mySlider.value = hitpoints;
	}
}
