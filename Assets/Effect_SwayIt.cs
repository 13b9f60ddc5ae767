using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Oscillates the anchored position around its value at Awake; if more than one axis is set, the
/// last one checked wins.
/// </summary>
public class Effect_SwayIt : MonoBehaviour 
{
	public bool doesX = false;
	public bool doesY = false;
	public bool doesZ = false;
	//!this effect now uses absolut values, not relative. 
	public float interwall = 2f;//how fast does it pulse?
	public float strength = 1f;//how big do the movements need to be?
	public int refreshframe = 5;//every nth frame

	private int framecounter = 0;
	private Vector3 originalPosition; 
	private RectTransform myRect;
	// Use this for initialization
	void Awake () 
	{
		myRect = gameObject.GetComponent<RectTransform>();
	    originalPosition = myRect.anchoredPosition3D;
	}
	
	void FixedUpdate () 
	{
		framecounter ++;
		
		if (framecounter % refreshframe == 0) //wait for n frames to current time passed and test wether effect is needed
		{
			if (doesX)
			{
				// The position is absolute, original plus sin times strength, so offsets never
				// accumulate.
				myRect.anchoredPosition3D = new Vector3(originalPosition.x + Mathf.Sin (Time.time*interwall)*strength, originalPosition.y, originalPosition.z);
			}
			if (doesY)
			{
				myRect.anchoredPosition3D = new Vector3(originalPosition.x, originalPosition.y + Mathf.Sin (Time.time*interwall)*strength, originalPosition.z);
			}
			if (doesZ)
			{
				myRect.anchoredPosition3D = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z + Mathf.Sin (Time.time*interwall)*strength);
			}
		}
	}

	void OnDisable()
	{
		// Restores the starting position so the element does not freeze at an offset.
		myRect.anchoredPosition3D = originalPosition;
	}
}
