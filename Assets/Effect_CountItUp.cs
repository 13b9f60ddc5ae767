using UnityEngine;
using UnityEngine.UI;

public class Effect_CountItUp : MonoBehaviour 
{
	public Text theText;
	public int upcountspeed = 1;//how much is counted up per step
	public int refreshframe = 3;//every nth frame
	
	public string formatstring = "0000";
	
	private int framecounter = 0;
	private int currentTotal;
	private int totalCountUp;

	// Use this for initialization
	void Awake () 
	{
		upcountspeed = 1;
	}

	void FixedUpdate () 
	{	
		framecounter ++;
		
		if (framecounter % refreshframe == 0) //wait for n frames to current time passed and test wether effect is needed
		{
			// Steps are a twentieth of what remains, with a minimum of 1, so the display
			// approaches the target quickly at first and then slowly; for example, 400 remaining
			// gives 20 per step.
			upcountspeed = Mathf.Max(1,Mathf.RoundToInt(totalCountUp/20f));
			
			if (totalCountUp > 0)
			{
				// Step is at most about remaining/20, so the else branch only runs when the
				// remaining amount is small.
				if (totalCountUp >= upcountspeed)
				{
					currentTotal += upcountspeed;
					totalCountUp -= upcountspeed;
					theText.text = currentTotal.ToString(formatstring);
				}else{
					currentTotal += 1;
					totalCountUp -= 1;
					theText.text = currentTotal.ToString(formatstring);
				}
			}
		}
	}

	void OnDisable()
	{
	}

	public void CountUpAmmount(int ammount)
	{
		totalCountUp += ammount;
	}
	/// <summary>
	/// Sets the pending amount so that current plus pending equals the given final value; for
	/// example, final 500 with current 100 and pending 50 leaves 400 pending.
	/// </summary>
	public void CountUpDifference(int ammount)
	{
		ammount -= currentTotal;
		ammount -= totalCountUp;
		totalCountUp += ammount;
	}
	
	public void Purge()
	{
		currentTotal = 0;
		totalCountUp = 0;
		theText.text = currentTotal.ToString(formatstring);
	}
}
