using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Localization;
using Prime31;

// this script manages all calculations to be displayed on the endscreen and also manages the toggles.
public static class TipCalculator 
{	
	/// <summary>
	/// Grades at or below 4.1 add the grades tip.
	/// </summary>
	private static float minGrade = 4.1f;
	private static float repairThreshold = 100f;

	private static string grades = "Dein Notenschnitt ist gesunken. Vielleicht solltest du mehr Zeit ins Lernen investieren?";
	private static string death = "Da hast du aber viel Schaden genommen. Versuche nach Hause zu gehen, bevor deine HP auf 0 fallen.";
	private static string repairs = "Deine Reparaturen kosten Geld. Je teurer ein Gegenstand, desto höher auch seine Reparaturkosten.";
	private static string sidejob = "Mit einem Nebenjob lässt sich auch Geld verdienen. Vielleicht nicht so viel wie als Superheld, dafür ist es auch um einiges weniger riskant.";

	// call calculate to get a random tip.
	public static string Calculate (bool isDead, float repairCosts) 
	{
		List<string> tips = new List<string>();

		if (SaveGame.instance.Grades <= minGrade){
			tips.Add(LocalizationManager.getLocalizedString("TIPS1", "---"));}
		if (isDead){
			tips.Add(LocalizationManager.getLocalizedString("TIPS2", "---"));}
		if (repairCosts >= repairThreshold){
			tips.Add(LocalizationManager.getLocalizedString("TIPS3", "---")); }
		// The side job tip only appears when the rounded side job time is zero or less.
		if (Mathf.RoundToInt(SaveGame.instance.SideJobTime) <= 0){
			tips.Add(LocalizationManager.getLocalizedString("TIPS4", "---")); }

		if (tips.Count > 0)
			return tips[Random.Range(0, tips.Count)];
		else
			return null;
	}
}

public class EndScreen : MonoBehaviour {

	public static event System.Action OnEndingMission; 

	public Text balanceLastMissionText;
	public Text boughtInShopText;
	public Text boughtInLevelText;
	public Text repairEquipText;
	public Text repairCostumeText;
	public Text balanceSpentText;
	public Text sideJobIncomeText;
	public Text moneyFromChestsText;
	public Text moneyFromEnemiesText;
	public Text balanceIncomeText;
	public Text totalBeforeMissionText;
	public Text totalSpentText;
	public Text totalIncomeText;
	public Text totalText;

	// set on and off by player to choose if he wants to repair
	public Toggle repairEquipToggle;
	public Toggle repairCostumeToggle;
	
	// player info on what happened
	bool bossKill;
	bool playerKill;

	int balanceBeforeMission;						// balance before what has been done in the level
	int balanceSpent;								// balance spent in the level
	int balanceIncome;								// balance earned in the level in except of the sidejob income
	int newMoneyEnemies, newMoneyChests, sidejobIncome;	// parts of the income, booked into the history by Setup


	int boughtInLevel;								// money spent in powerup shop

	#region singleton
	public static EndScreen Instance
	{
		get;
		private set;
	}

	public void Awake()
	{
		// A second instance only logs an error; Instance keeps the first.
		if (Instance == null) Instance = this;
		else Debug.LogError("There already is an instance of EndScreen, trying to assign another one.");
	}
	#endregion

	// This function gets called by the GameManager when the player finishes or loses a mission. It displays the endscreen.
	public void Setup (bool bossKill, bool playerKill)
	{
		this.bossKill = bossKill;
		this.playerKill = playerKill;
		// Values must be set before the review prompt; the income is booked into the history here,
		// once, as the toggles run SetValues again.
		SetValues ();
		SaveGame.instance.SetHistoryTotal(newMoneyEnemies, newMoneyChests, sidejobIncome);
		AskForReview();
	}

	public void SetValues ()
	{
		// Order matters: SetTotalValues uses the balance fields filled in by the three calls
		// before it.
		SetPrestartValues();
		SetSpendingValues();
		SetIncomeValues();
		SetTotalValues();
	}

	private void SetPrestartValues ()
	{
		//set balancevalue before this level
		balanceBeforeMission = SaveGame.instance.MoneyLastMission;
		balanceLastMissionText.text = AddSigns(balanceBeforeMission, false);
	}

	private void SetSpendingValues ()
	{
		// price of items bought in shop
		int shopPrices = SaveGame.instance.SpentInShop;
		boughtInShopText.text = AddSigns(shopPrices, true);
		// price of items bought in powerup shop in level
		boughtInLevel = SaveGame.instance.SpentInLevel;
		boughtInLevelText.text = AddSigns(boughtInLevel, true);
		
		// repair costs for player equip / costume
		int repairEquipCost = CalculateEquipRepairs();
		repairEquipText.text = AddSigns(repairEquipCost, true);
		int repairCostumeCost = CalculateCostumeRepairs();
		repairCostumeText.text = AddSigns(repairCostumeCost, true);
		
		// calculate all costs on level
		balanceSpent = shopPrices + boughtInLevel + repairEquipCost + repairCostumeCost;
		balanceSpentText.text = AddSigns(balanceSpent, true);
	}

	private void SetIncomeValues ()
	{

		// income from enemies
		newMoneyEnemies = 0;
		// A player who was killed gets no enemy money, but a boss kill still adds the boss reward.
		if (!playerKill) 
		{
			newMoneyEnemies = GameManager.instance.newmoneyEnemies;
		}
		if (bossKill) 
		{
			newMoneyEnemies += SaveGame.instance.GetBossReward();
		}
		moneyFromEnemiesText.text = AddSigns(newMoneyEnemies, false);
		
		// income from side jobs
		sidejobIncome = SaveGame.instance.MoneyEarned;
		sideJobIncomeText.text = AddSigns(sidejobIncome, false);
		
		// income from chests
		newMoneyChests = GameManager.instance.newMoneyChests;
		moneyFromChestsText.text = AddSigns(newMoneyChests, false);
		
		balanceIncome = newMoneyEnemies + sidejobIncome + newMoneyChests;
		balanceIncomeText.text = AddSigns(balanceIncome, false);
	}

	private void SetTotalValues()
	{
		totalBeforeMissionText.text = AddSigns(balanceBeforeMission, false);
		totalSpentText.text = AddSigns (balanceSpent, true);
		totalIncomeText.text = AddSigns(balanceIncome, false);

		// For example, 500 before, 120 spent and 300 income gives 680.
		int total = balanceBeforeMission - balanceSpent + balanceIncome;
		totalText.text = AddSigns(total, false);
		
	}

	#region Buttons

	// This button Button is triggered by the player - well it is the main button of the endscreen.
	public void ButtonEndEvening ()
	{
		// Only income is credited here; the repairs chosen by the toggles are applied separately
		// below.
		SaveGame.instance.GetMissionMoney (balanceIncome );

		if (repairEquipToggle.isOn)
			SaveGame.instance.RepairAnItem (GameManager.instance.MainWeapon.myID);
		if (repairCostumeToggle.isOn)
			SaveGame.instance.RepairAnItem (GameManager.instance.MainArmor.myID);

		SaveGame.instance.SaveHistory(balanceIncome - balanceSpent);

		if (OnEndingMission != null)
			OnEndingMission ();

		// Must run after SaveHistory and OnEndingMission, which may still read these spent
		// amounts.
		SaveGame.instance.SpentInShop = 0; // reset for the next mission
		SaveGame.instance.SpentInLevel = 0;

		// On mission 9 with medal state 1, a boss kill opens menu 10; every other case switches to
		// level 2.
		if (SaveGame.instance.selectedMissionToBuild == 9 && SaveGame.instance.missionmedals[9] == 1) {
			if (bossKill)
				Canvasmanager.instance.DisplayMenu (10);
			else
				Canvasmanager.instance.SwitchToLevel (2);
		} else
			Canvasmanager.instance.SwitchToLevel (2);
	}

	private void AskForReview()
	{
		string title = "FinanceMission Heroes";
		string message = LocalizationManager.getLocalizedString("App_Rater", "Please rate FinanceMission Heroes in the AppStore. Thank you!");
		int numTimesLaunched = 3; // the number of times the game must be launched before the prompt is displayed
		float smallestDimension = 96;
		
		// The prompt only appears after the game has been launched 3 times, using a 96 pixel size.
		EtceteraAndroid.askForReview( numTimesLaunched, (int)smallestDimension, (int)smallestDimension, title, message, false );
	}

	#endregion

	#region Calculations

	private int CalculateEquipRepairs()
	{
		int value = 0;
		if (repairEquipToggle.isOn)
			value = SaveGame.instance.GetRepairCost (GameManager.instance.MainWeapon.myID);
		return value;
	}

	private int CalculateCostumeRepairs()
	{
		int value = 0;
		if (repairCostumeToggle.isOn)
			value = SaveGame.instance.GetRepairCost (GameManager.instance.MainArmor.myID);
		return value;
	}

	/// <summary>
	/// Formats as the value followed by ".–", prefixing "- " for costs; for example, 120 becomes "-
	/// 120.–".
	/// </summary>
	private string AddSigns( int value, bool isNegative ) 
	{
		string result = value.ToString() + ".–";
		if (isNegative)
			result = "- " + result;
		return result;
	}

	#endregion
}
