/*
 * Estimates the net coin result of one mission run and shows it on a UI panel. Buttons change the
 * mission (1–10), the level (1–30), weapon, armor, two consumables with their counts, kills per
 * enemy type, opened chests and whether the boss falls. Most presses refresh the shown selections
 * through SetAllTexts. The income and cost totals are recomputed only by CalculateTotal, which
 * runs in Start and in Calculate, so the total fields keep the last calculation until Calculate is
 * pressed. SetAllTexts first calls SetAllMissionVariables, which reloads the per-mission limits
 * from FactSheet and clamps the kill and chest counters to them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Calculator : MonoBehaviour {


    // GUI Elements
    #region

    // Mission-/Stufe-Anzeige
    [Header("Set")]
    public Text missionDyn;
    public Text missionFixed;
    public Text stufeDyn;
    public Text stufeFixed;

    // Ausstattung-Anzeige
    [Header ("Equipment")]
    public Image waffeImage;
    public Image armorImage;
    public Image item1Image;
    public Image item2Image;
    public Text item1Dyn;
    public Text item2Dyn;

    // Gegner-Anzeige
    [Header("Enemies")]
    public Text robo1Dyn;
    public Text robo1Fixed ;
    public Text robo2Dyn ;
    public Text robo2Fixed ;
    public Text robo3Dyn ;
    public Text robo3Fixed ;
    public Text robo4Dyn ;
    public Text robo4Fixed ;
    public Text robo5Dyn ;
    public Text robo5Fixed ;
    public Text robo6Dyn ;
    public Text robo6Fixed ;
    public Text chestDyn;
    public Text chestFixed;

    // Rechnung-Anzeige
    [Header("Endabrechnung")]
    public Text totalAusgaben;
    public Text totalEquipment ;
    public Text totalItem ;
    public Text totalRepair ;

    public Text totalEinnahmen ;
    public Text totalEnemy ;
    public Text totalBoss ;
    public Text totalChest ;

    public Text totalTotal;
    #endregion

    // IMports from Gane
    #region External Variables

    // Roboter Script-Arrays
    [Header("Roboscripts")]
    public PrototypeEnemy[] robos;
    /// <summary>
    /// robos is indexed by enemy type 0–5, and bosses by selectedMission - 1, so bosses needs at
    /// least ten entries to cover every mission.
    /// </summary>
    public PrototypeEnemy[] bosses;

    // Items
    [Header("Items")]
    int weaponPointer;
    /// <summary>
    /// weaponPointer, armorPointer, item1Pointer and item2Pointer index these arrays, and both
    /// consumable pointers share items; the L/R buttons clamp them at both ends instead of
    /// wrapping.
    /// </summary>
    public Item[] weapons;
    int armorPointer;
    public Item[] armors;
	int item1Pointer;
    public Item[] items;
	int item2Pointer;

    /// <summary>
    /// The pointers start at 0, but these selections keep their Inspector values until a button
    /// press replaces them with the pointed-to entry; CalculateTotal reads only these fields.
    /// </summary>
    public Item selectedWeapon;
    public Item selectedArmor;

    public Item selectedConsumable1;
    /// <summary>
    /// Use counts stay within 0–9 through the U/D buttons and reset to 1 whenever a different
    /// consumable is picked.
    /// </summary>
    int nrOfUsedConsumables1 = 0;
    public Item selectedConsumable2;
    int nrOfUsedConsumables2 = 0;

    // Enemy
    int nrOfEnemy1InMission;
    /// <summary>
    /// Per-type limits for the current mission, filled by SetAllMissionVariables; the R buttons and
    /// each refresh keep the matching killed counter at or below them.
    /// </summary>
    int nrOfEnemy2InMission;
    int nrOfEnemy3InMission;
    int nrOfEnemy4InMission;
    int nrOfEnemy5InMission;
    int nrOfEnemy6InMission;
    int nrOfChestsInMission;

    /// <summary>
    /// Player-entered progress, starting at zero and changed only by the B17–B28 and B31–B32
    /// buttons.
    /// </summary>
    int killedEnemy1InMission = 0;
    int killedEnemy2InMission = 0;
    int killedEnemy3InMission = 0;
    int killedEnemy4InMission = 0;
    int killedEnemy5InMission = 0;
    int killedEnemy6InMission = 0;
    int openedChestsInMission = 0;

    #endregion

    // variables
    #region Variables
    // Totals
    [Header("Totals")]
    int totalAusgabenCalculated;
        /// <summary>
        /// Cached by CalculateTotal and read by SetAllTexts; totalAusgabenCalculated sums repair
        /// and item costs only, so totalEquipmentNeeded is shown but not part of it.
        /// </summary>
        int totalEquipmentNeeded;
        int totalItemCosts ;
        int totalRepairCosts ;
    int totalEinnahmenCalculated;
        int totalEnemyRewards ;
        int totalBossReward ;
        int totalChestReward ;

    // Statemachine Control
    [Header("Statemachine")]
    public bool defeatBoss = true;

	/// <summary>
	/// One-based selections; every FactSheet and bosses lookup subtracts 1, and the buttons keep
	/// the mission in 1–10 and the stufe in 1–30.
	/// </summary>
	int selectedMission = 1;
	int selectedStufe = 1;

    #endregion

    // Startroutine#
    #region Startroutine
    void Start() {
        // Computing before the first draw gives the total fields values at startup.
        CalculateTotal();
        SetAllTexts();
    }

    void CalculateTotal() {
        // calcNewEinnahmen rechnen
        int enemyRewards = 0;
        // Each type earns kills times its FactSheet reward times CoinValue, e.g. 3 kills at reward
        // 2 with CoinValue 5 give 30.
        enemyRewards =
            (killedEnemy1InMission * FactSheet.EnemyRewards[0] * FactSheet.CoinValue) +
            (killedEnemy2InMission * FactSheet.EnemyRewards[1] * FactSheet.CoinValue) +
            (killedEnemy3InMission * FactSheet.EnemyRewards[2] * FactSheet.CoinValue) +
            (killedEnemy4InMission * FactSheet.EnemyRewards[3] * FactSheet.CoinValue) +
            (killedEnemy5InMission * FactSheet.EnemyRewards[4] * FactSheet.CoinValue) +
            (killedEnemy6InMission * FactSheet.EnemyRewards[5] * FactSheet.CoinValue);

        // Boss-Reward Abrechnen
        int bossReward = 0;
        // The boss reward counts only when defeatBoss is set, looked up with the zero-based
        // mission index.
        if (defeatBoss)
        {
            bossReward = FactSheet.GetBossRewardInMissionbyMedals(selectedMission-1, 0);
        }
        // Chest-Reward
        int chestReward = 0;
        // Each chest is worth (mission + 1) * 3, e.g. mission 2 with 3 chests gives 3 * 9 = 27.
        chestReward = openedChestsInMission * ((selectedMission +1)*3);

        // CalcNewEinnahme setzen
        totalEnemyRewards = enemyRewards;
        totalBossReward = bossReward;
        totalChestReward = chestReward;
        totalEinnahmenCalculated = enemyRewards + bossReward + chestReward;

        // ausgaben anzeigen
        int itemCosts = 0;
        // Each consumable costs defaultPrice times its count, so a count of 0 makes it free; both
        // selections are read even then, so both must be assigned.
        itemCosts = selectedConsumable1.defaultPrice * nrOfUsedConsumables1 + selectedConsumable2.defaultPrice * nrOfUsedConsumables2 ;

        // waffen + Armor ausgaben berechnen
        int hitsTaken = 0;
        // Each kill is modelled as a fight in which the player lands pHits blows and takes one
        // fewer, pHits - 1, in return.
        int hitsDone = 0;
        for (int i = 0; i < killedEnemy1InMission ; i++) {
            // Damage per hit is base attack plus the weapon modifier minus defence, never below 1;
            // e.g. 10 hit points against damage 3 give floor(3.33) + 1 = 4 hits dealt and 3 taken.
            int pHits = Mathf.FloorToInt(robos[0].hitPoints / Mathf.Max( FactSheet.AtkBase[selectedStufe -1] + selectedWeapon.abilityATKmod - robos[0].def, 1f) ) +1; 
            int eHits = pHits - 1;
            hitsDone += pHits;
            hitsTaken += eHits;
        }

        for (int i = 0; i < killedEnemy2InMission ; i++) {
            int pHits = Mathf.FloorToInt(robos[1].hitPoints / Mathf.Max( FactSheet.AtkBase[selectedStufe -1] + selectedWeapon.abilityATKmod - robos[1].def, 1f) ) +1;
            int eHits = pHits - 1;
            hitsDone += pHits;
            hitsTaken += eHits;
        }
        for (int i = 0; i < killedEnemy3InMission ; i++) {
            int pHits = Mathf.FloorToInt(robos[2].hitPoints / Mathf.Max( FactSheet.AtkBase[selectedStufe -1] + selectedWeapon.abilityATKmod - robos[2].def, 1f) ) +1;
            int eHits = pHits - 1;
            hitsDone += pHits;
            hitsTaken += eHits;
        }
        for (int i = 0; i < killedEnemy4InMission ; i++) {
            int pHits = Mathf.FloorToInt(robos[3].hitPoints / Mathf.Max( FactSheet.AtkBase[selectedStufe -1] + selectedWeapon.abilityATKmod - robos[3].def, 1f) ) +1;
            int eHits = pHits - 1;
            hitsDone += pHits;
            hitsTaken += eHits;
        }
        for (int i = 0; i < killedEnemy5InMission ; i++) {
            int pHits = Mathf.FloorToInt(robos[4].hitPoints / Mathf.Max( FactSheet.AtkBase[selectedStufe -1] + selectedWeapon.abilityATKmod - robos[4].def, 1f) ) +1;
            int eHits = pHits - 1;
            hitsDone += pHits;
            hitsTaken += eHits;
        }
        for (int i = 0; i < killedEnemy6InMission ; i++) {
            int pHits = Mathf.FloorToInt(robos[5].hitPoints / Mathf.Max( FactSheet.AtkBase[selectedStufe -1] + selectedWeapon.abilityATKmod - robos[5].def, 1f) ) +1;
            int eHits = pHits - 1;
            hitsDone += pHits;
            hitsTaken += eHits;
        }
        // Logs the weapon hit count to the Unity console.
        print(hitsDone);

        // Boss-Schaden berechnen
        int hitsBoss = Mathf.FloorToInt(bosses[selectedMission-1].hitPoints / Mathf.Max( FactSheet.AtkBase[selectedStufe -1] + selectedWeapon.abilityATKmod - bosses[selectedMission-1].def, 1f) ) +1;
        // The boss fight uses the same formula and is always evaluated, but it is added to the hit
        // counts only when defeatBoss is set.
        int hitsBossTaken = hitsBoss-1;

        if (defeatBoss) {
            hitsDone += hitsBoss; 
            hitsTaken += hitsBossTaken;
        }

        // Each hit wears the item by durabilityUse, floored at 0; e.g. max 100, 12 hits at use 5
        // leave 40.
        int remainingDurabilityWeapon = Mathf.Max(selectedWeapon.maxDurability - hitsDone * selectedWeapon.durabilityUse, 0);
        int remainingDurabilityArmor = Mathf.Max(selectedArmor.maxDurability - hitsTaken * selectedArmor.durabilityUse, 0);

        // Repair scales with the fraction of durability lost, e.g. 40 of 100 left gives 0.6 of
        // defaultPrice times FactSheet.RepairCost, rounded to an int.
        int repairCostWeapon = Mathf.RoundToInt(selectedWeapon.defaultPrice * FactSheet.RepairCost * ( 1f - 1f/selectedWeapon.maxDurability * remainingDurabilityWeapon ));
        int repairCostArmor  = Mathf.RoundToInt(selectedArmor.defaultPrice * FactSheet.RepairCost * ( 1f - 1f/selectedArmor.maxDurability * remainingDurabilityArmor ));

        totalItemCosts = itemCosts;
        totalRepairCosts = repairCostWeapon + repairCostArmor;
        totalAusgabenCalculated = repairCostWeapon + repairCostArmor + itemCosts;
        // Rebuilt from zero on each run, so switching to an owned item drops the old price.
        totalEquipmentNeeded = 0;

        // Check if it is not "Owned" and add
        if ( selectedWeapon.MyShopStatus == Item.ItemShopStatus.Buyable ||  selectedWeapon.MyShopStatus == Item.ItemShopStatus.Locked || selectedWeapon.MyShopStatus == Item.ItemShopStatus.Bought  ) {
            // The price is added when the status is Buyable, Locked or Bought; any other status
            // adds nothing.
            totalEquipmentNeeded += selectedWeapon.defaultPrice;
        }
        if ( selectedArmor.MyShopStatus == Item.ItemShopStatus.Buyable ||  selectedArmor.MyShopStatus == Item.ItemShopStatus.Locked || selectedArmor.MyShopStatus == Item.ItemShopStatus.Bought  ) {
            totalEquipmentNeeded += selectedArmor.defaultPrice;
        }
    }

    /// <summary>
    /// Pushes the current selections and the cached totals into the UI without recalculating.
    /// </summary>
    void SetAllTexts() {
        // Change Mission & Stufe


		SetAllMissionVariables();

       // Shows the one-based numbers as plain text.
       missionDyn.text = selectedMission+"";
       stufeDyn.text = selectedStufe + "";

       // Waffe && Armor changes
       waffeImage.sprite = weapons[weaponPointer].myShopVisual;
       // The images follow the pointers, not the selected* fields.
       armorImage.sprite = armors[armorPointer].myShopVisual;
       item1Image.sprite = items[item1Pointer].myShopVisual;
       item2Image.sprite = items[item2Pointer].myShopVisual;

       // item changes
       item1Dyn.text = nrOfUsedConsumables1 + "";
       item2Dyn.text = nrOfUsedConsumables2 + "";

       // Mission changes
       robo1Dyn.text = killedEnemy1InMission + "";
       // The Fixed text reads "/" plus that type's count in the current mission, e.g. "/4".
       robo1Fixed.text = "/" + FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,0) + "";

       robo2Dyn.text = killedEnemy2InMission + "";
       robo2Fixed.text = "/" + FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,1) + "";

       robo3Dyn.text = killedEnemy3InMission + "";
       robo3Fixed.text = "/" + FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,2) + "";

       robo4Dyn.text = killedEnemy4InMission + "";
       robo4Fixed.text = "/" + FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,3) + "";

       robo5Dyn.text = killedEnemy5InMission + "";
       robo5Fixed.text = "/" + FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,4) + ""; 

       robo6Dyn.text = killedEnemy6InMission + "";
       robo6Fixed.text = "/" + FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,5) + "";

       chestDyn.text = openedChestsInMission + "";
       chestFixed.text = "/" + FactSheet.GetMaxChests(selectedMission-1) + "";

       // Total-Einstellungen


       totalEquipment.text = totalEquipmentNeeded.ToString("0000");
        // "0000" pads to four digits, so 27 shows as 0027, and a negative value keeps its sign,
        // e.g. -0027.
        totalAusgaben.text = totalAusgabenCalculated.ToString("0000");
        totalEquipment.text = totalEquipmentNeeded.ToString("000");
        totalItem.text = totalItemCosts.ToString("000");
        totalRepair.text = totalRepairCosts.ToString("000");

        totalEinnahmen.text = totalEinnahmenCalculated.ToString("0000");
        totalEnemy.text = totalEnemyRewards.ToString("000");
        totalBoss.text = totalBossReward.ToString("000");
        totalChest.text = totalChestReward.ToString("000");

        // The net result is income minus repair and item costs; the equipment price is not
        // subtracted here.
        totalTotal.text = (totalEinnahmenCalculated - totalAusgabenCalculated).ToString("0000");
    }

	/// <summary>
	/// Loads each enemy type's count and the chest count for the current mission and lowers any
	/// counter above its limit, e.g. switching to a mission with 2 of type 0 cuts 5 kills to 2.
	/// </summary>
	void SetAllMissionVariables ()
	{
		nrOfEnemy1InMission = FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,0);
		if (killedEnemy1InMission > nrOfEnemy1InMission)	killedEnemy1InMission = nrOfEnemy1InMission;
		nrOfEnemy2InMission = FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,1);
		if (killedEnemy2InMission > nrOfEnemy2InMission)	killedEnemy2InMission = nrOfEnemy2InMission;
		nrOfEnemy3InMission = FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,2);
		if (killedEnemy3InMission > nrOfEnemy3InMission) killedEnemy3InMission = nrOfEnemy3InMission;
		nrOfEnemy4InMission = FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,3);
		if (killedEnemy4InMission > nrOfEnemy4InMission) killedEnemy4InMission = nrOfEnemy4InMission;
		nrOfEnemy5InMission = FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,4);
		if (killedEnemy5InMission > nrOfEnemy5InMission) killedEnemy5InMission = nrOfEnemy5InMission;
		nrOfEnemy6InMission = FactSheet.GetEnemyAmmountInMissionbyType(selectedMission-1,5);
		if (killedEnemy6InMission > nrOfEnemy6InMission) killedEnemy6InMission = nrOfEnemy6InMission;
		nrOfChestsInMission = FactSheet.GetMaxChests(selectedMission - 1);
		if (openedChestsInMission > nrOfChestsInMission) openedChestsInMission = nrOfChestsInMission;
	}

	#endregion

	// Button Functions
	#region B01-B16 == Mission-/Stufe-Change
    public void B01MissionL () {
        selectedMission--;
        // Wraps from 1 down to 10.
        if (selectedMission <=0) selectedMission=10;
        SetAllTexts();
    }
    public void B02MissionR () {
        selectedMission++;
        // Wraps from 10 up to 1.
        if (selectedMission >=11) selectedMission=1;
        SetAllTexts();
    }

    public void B03StufeL () {
        selectedStufe--;
        // Stufe wraps within 1–30 because it indexes FactSheet.AtkBase at selectedStufe - 1.
        if (selectedStufe <=0) selectedStufe=30;
        SetAllTexts();
    }
    public void B04StufeR () {
        selectedStufe++;
        if (selectedStufe >=31) selectedStufe=1;
        SetAllTexts();
    }

    // B05-16 == Change Ausrüstung
    public void B05WaffeL () {
        weaponPointer--;
        // Clamps at the first weapon instead of wrapping.
        if (weaponPointer<0) weaponPointer =0;
        selectedWeapon = weapons[weaponPointer];
        SetAllTexts();
    }
    public void B06WaffeR () {
        weaponPointer++;
        // Clamps at the last weapon instead of wrapping.
        if (weaponPointer>=weapons.Length) weaponPointer =weapons.Length -1;
        selectedWeapon = weapons[weaponPointer];
        SetAllTexts();
    }

    public void B07ArmorL () {
        armorPointer--;
        if (armorPointer<0) armorPointer =0;
        selectedArmor = armors[armorPointer];
        SetAllTexts();
    }
    public void B08ArmorR () {
        armorPointer++;
        if (armorPointer>=armors.Length) armorPointer =armors.Length -1;
        selectedArmor = armors[armorPointer];
        SetAllTexts();
    }

    public void B09Item1L () {
        item1Pointer--;
        if (item1Pointer<0) item1Pointer =0;
        selectedConsumable1 = items[item1Pointer];
        // Picking a consumable resets its count to 1, even if it was 0 or higher.
        nrOfUsedConsumables1 = 1;
        SetAllTexts();
    }
    public void B10Item1R () {
        item1Pointer++;
        if (item1Pointer>=items.Length) item1Pointer =items.Length -1;
        selectedConsumable1 = items[item1Pointer];
        nrOfUsedConsumables1 = 1;
        SetAllTexts();
    }
    public void B11Item1U () {
        nrOfUsedConsumables1++;
        // The count cycles 0–9: going past 9 wraps to 0.
        if (nrOfUsedConsumables1 >=10) nrOfUsedConsumables1 = 0;
        SetAllTexts();
    }
    public void B12Item1D () {
        nrOfUsedConsumables1--;
        // Going below 0 wraps to 9.
        if (nrOfUsedConsumables1 <0) nrOfUsedConsumables1 = 9;
        SetAllTexts();
    }

    public void B13Item2L () {
        item2Pointer--;
        if (item2Pointer<0) item2Pointer =0;
        selectedConsumable2 = items[item2Pointer];
        nrOfUsedConsumables2 = 1;
        SetAllTexts();
    }

    public void B14Item2R () {
        item2Pointer++;
        if (item2Pointer>=items.Length) item2Pointer =items.Length -1;
        selectedConsumable2 = items[item2Pointer];
        nrOfUsedConsumables2 = 1;
        SetAllTexts();
    }
    public void B15Item2U () {
        nrOfUsedConsumables2++;
        if (nrOfUsedConsumables2 >=10) nrOfUsedConsumables2 = 0;
        SetAllTexts();
    }
    public void B16Item2D () {
        nrOfUsedConsumables2--;
        if (nrOfUsedConsumables2 <0) nrOfUsedConsumables2 = 9;
        SetAllTexts();
    }
    // B17-28 Miss-Control

    public void B17Robo1L () {
        killedEnemy1InMission--;
        // Kills cannot go below zero.
        if (killedEnemy1InMission<0) killedEnemy1InMission=0;
        SetAllTexts();
    }
    public void B18Robo1R () {
        killedEnemy1InMission++;
    // The upper bound is the limit loaded by the last SetAllMissionVariables.
    if (killedEnemy1InMission> nrOfEnemy1InMission) killedEnemy1InMission = nrOfEnemy1InMission;
        SetAllTexts();
    }

    public void B19Robo2L () {
        killedEnemy2InMission--;
        if (killedEnemy2InMission<0) killedEnemy2InMission=0;
        SetAllTexts();
    }
    public void B20Robo2R () {
        killedEnemy2InMission++;
        if (killedEnemy2InMission> nrOfEnemy2InMission) killedEnemy2InMission = nrOfEnemy2InMission;
        SetAllTexts();
    }



    public void B21Robo3L () {
        killedEnemy3InMission--;
        if (killedEnemy3InMission<0) killedEnemy3InMission=0;
        SetAllTexts();
    }
    public void B22Robo3R () {
        killedEnemy3InMission++;
        if (killedEnemy3InMission> nrOfEnemy3InMission) killedEnemy3InMission = nrOfEnemy3InMission;
        SetAllTexts();
    }


    public void B23Robo4L () {
        killedEnemy4InMission--;
        if (killedEnemy4InMission<0) killedEnemy4InMission=0;
        SetAllTexts();
    }
    public void B24Robo4R () {
        killedEnemy4InMission++;
        if (killedEnemy4InMission> nrOfEnemy4InMission) killedEnemy4InMission = nrOfEnemy4InMission;
        SetAllTexts();
    }

    public void B25Robo5L () {
        killedEnemy5InMission--;
        if (killedEnemy5InMission<0) killedEnemy5InMission=0;
        SetAllTexts();
    }
    public void B26Robo5R () {
        killedEnemy5InMission++;
        if (killedEnemy5InMission> nrOfEnemy5InMission) killedEnemy5InMission = nrOfEnemy5InMission;
        SetAllTexts();
    }
    public void B27Robo6L () {
        killedEnemy6InMission--;
        if (killedEnemy6InMission<0) killedEnemy6InMission=0;
        SetAllTexts();
    }
    public void B28Robo6R () {
        killedEnemy6InMission++;
        if (killedEnemy6InMission> nrOfEnemy6InMission) killedEnemy6InMission = nrOfEnemy6InMission;
        SetAllTexts();
    }

    // B29-B32 = BossStatus & Chests

    public void B29BossY() {
        // Only sets the flag; neither the texts nor the totals change until Calculate runs.
        defeatBoss = true;
    }
    public void B30BossN() {
        defeatBoss = false;
    }

    // Chest-Functions
    public void B31ChestL () {
        openedChestsInMission--;
        if (openedChestsInMission <0) openedChestsInMission = 0;
        SetAllTexts();
    }
    public void B32ChestR () {
        openedChestsInMission++;
        // Logs the counter before clamping, so it can show one above the limit.
        print("more chest "+openedChestsInMission+"/"+nrOfChestsInMission);
        if (openedChestsInMission > nrOfChestsInMission) {openedChestsInMission = nrOfChestsInMission;}
        SetAllTexts();
    }

    // B33 = Go
    public void Calculate () {
        // The only button that recomputes the totals before redrawing.
        CalculateTotal();
        SetAllTexts();
    }
    #endregion
}
