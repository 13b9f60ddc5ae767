/*
 * Fills an item detail panel. Each SetUp method first sets which of the six stat rows are shown
 * through ActivateTheGOs, then writes the labels, values and bullet tints for those rows. Weapons
 * and armor show the attack, uses and cost rows, consumables show the duration and description
 * rows, and vanity items show only the description.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSidebar : MonoBehaviour
{
	//all those vars are gameobjects, that will be de/activated depending on the item type (Weapon / Armor / Consumable)
	public GameObject attackBonusGO;
	public Text attackBonusName;
	public Text attackBonusValue;
	public Image[] attackBullets;

	public GameObject nrOfUsesGO;
	public Text durabilityName;
	public Text durabilityValue;
	public Image[] durabilityBullets;

	public GameObject costPerUsageGO;
	public Text costPerUsageName;
	public Text costText;

	public GameObject statBonusGO;
	public Text statName;
	public Text statValue;
	public Image[] statBonusBullets;

	public GameObject durationDescriptionGO;
	public Text durationName;
	public Text durationValue;

	public GameObject blankTextGO;
	public Text blankText;

	void Start ()
	{
		
	}
	public void SetUpWeaponOrArmor(string bonusname, int bonus, string usesname, int nrofuses, int usesBullets, string costperuseName,  float costperuse)
	{
		ActivateTheGOs(true, true, true, false, false, false);

		attackBonusName.text = bonusname;
		attackBonusValue.text = "+"+ bonus;
		for(int i = 0; i < attackBullets.Length; i++)
		{
			// Bullets with an index below bonus are opaque and the rest are dimmed to 20% alpha,
			// so bonus 3 on five bullets lights the first three, and a bonus at or above the array
			// length lights them all.
			if(i < bonus)
				attackBullets[i].color = new Color(1,1,1,1);
			else
				attackBullets[i].color = new Color(1,1,1,0.2f);
		}
		durabilityName.text = usesname;
		durabilityValue.text = "x"+ nrofuses;
		for(int i = 0; i < durabilityBullets.Length; i++)
		{
			if(i < usesBullets)
				durabilityBullets[i].color = new Color(1,1,1,1);
			else
				durabilityBullets[i].color = new Color(1,1,1,0.2f);
		}

		costPerUsageName.text = costperuseName;
		// Rounds to three decimals, so 0.12345 is shown as 0.123.
		costText.text =  Mathf.Round(costperuse*1000)/1000 + string.Empty;

	}

	public void SetUpItem(string durationname, int duration, string sofortLoc, string description)
	{
		ActivateTheGOs(false, false, false, false, true, true);

		// A duration of zero or less shows the given instant text instead and leaves durationName
		// unchanged.
		if(duration > 0)
		{
			durationName.text = durationname;
			durationValue.text = duration + " s";
		}
		else
		{
			durationValue.text = sofortLoc;
		}
		blankText.text = description;
	}
		
	public void SetUpVanity(string description)
	{
		ActivateTheGOs(false, false, false, false, false, true);
		blankText.text = description;
	}


	void ActivateTheGOs(bool abGO, bool nouGO, bool cpuGO, bool sbGO, bool ddGO, bool btGO)
	{
		attackBonusGO.SetActive(abGO);
		nrOfUsesGO.SetActive(nouGO);
		costPerUsageGO.SetActive(cpuGO);
		statBonusGO.SetActive(sbGO);
		durationDescriptionGO.SetActive(ddGO);
		blankTextGO.SetActive(btGO);
	}
}
