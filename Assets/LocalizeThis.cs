/*
 * On start, replaces the attached Text's contents with the localized string for myID, then wraps
 * it in optional literal and localized affixes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeThis : MonoBehaviour {

	public string myID = string.Empty;
	public string suffix = string.Empty;
	public string prefix = string.Empty;
	public string locSuffix = string.Empty;
	public string locPrefix = string.Empty;

	// Use this for initialization
	void Start () {
		if(myID != string.Empty){
			Text myText = this.gameObject.GetComponent<Text>();
			string locString = string.Empty;

			locString = Localization.LocalizationManager.getLocalizedString(myID, "---"); 

			// Nothing changes when the object has no Text or the lookup returns empty.
			if(myText != null && locString != string.Empty){
				myText.text = locString;
				// Literal affixes end up inside the localized ones: with all four set the result
				// is locPrefix + prefix + text + suffix + locSuffix.
				if(suffix!=string.Empty){
					myText.text = myText.text + suffix;
				}
				if(prefix != string.Empty){
					myText.text = prefix + myText.text;
				}
				if(locSuffix!=string.Empty){
					myText.text = myText.text + Localization.LocalizationManager.getLocalizedString(locSuffix, "---"); 
				}
				if(locPrefix != string.Empty){
					myText.text = Localization.LocalizationManager.getLocalizedString(locPrefix, "---") + myText.text;
				}
			}
		}
	}
}
