using UnityEngine;
using UnityEngine.UI;

public class Effect_Blinkit : MonoBehaviour 
{
	public Image theImage;
	public Text theText;
	public float interwall = 2f;//how fast does it pulse?
	public float blinkbreak = 1f;//how long does it stay visible/invisible?
	public int refreshframe = 5;//every nth frame
	
	public bool imageOrText = true;
	private int framecounter = 0;


	// Use this for initialization
	void Start () 
	{
	
	}

	void FixedUpdate () 
	{	
		framecounter ++;

		// Alpha follows sin(Time.time * interwall), which is negative half the time, so the
		// element stays invisible for that half.
		if (framecounter % refreshframe == 0) //wait for n frames to current time passed and test wether effect is needed
		{
			// Only one target is needed: theImage when imageOrText is true, otherwise theText.
			if(imageOrText)theImage.color = new Color(theImage.color.r,theImage.color.g,theImage.color.b,Mathf.Sin (Time.time*interwall));
			else theText.color = new Color(theText.color.r,theText.color.g,theText.color.b,Mathf.Sin (Time.time*interwall));
		}
	}
}
