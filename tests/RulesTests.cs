/*
 * Checks the rule tables in FactSheet and the list Replace extension directly, then checks save
 * rules on a freshly booted world. Each SaveRulesTests case restarts the world first, because the
 * tests read and change the shared SaveGame.instance.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class RulesTests {
    [Fact]
    public void BossRewardClampsMedalsAndKnowsNoOtherMission() {
        Assert.Equal(25, FactSheet.GetBossRewardInMissionbyMedals(0, 0));
        Assert.Equal(4000, FactSheet.GetBossRewardInMissionbyMedals(9, 2));
        // Medal counts above the top one give the same reward as medal count 2, so medals are
        // clamped.
        Assert.Equal(FactSheet.GetBossRewardInMissionbyMedals(4, 2), FactSheet.GetBossRewardInMissionbyMedals(4, 7));
        Assert.Equal(0, FactSheet.GetBossRewardInMissionbyMedals(10, 0));
    }

    [Fact]
    public void ChestCountsFollowTheMission() {
        Assert.Equal(1, FactSheet.GetAmmountOfChests(0));
        // Chest counts for mission 9 vary from call to call, so twenty samples test the whole 5–8
        // range.
        for (int i = 0; i < 20; i++) Assert.InRange(FactSheet.GetAmmountOfChests(9), 5, 8);
        Assert.Equal(0, FactSheet.GetAmmountOfChests(12));
        Assert.Equal(7, FactSheet.GetMaxChests(9));
    }

    [Fact]
    public void ReplaceSwapsAppendsAtCountAndThrowsPastIt() {
        List<int> list = new List<int> { 1, 2 };
        list.Replace(0, 5);
        // Index 2 equals the list's Count, so this call appends instead of replacing.
        list.Replace(2, 7);
        Assert.Equal(new[] { 5, 2, 7 }, list);
        Assert.Throws<ArgumentOutOfRangeException>(() => list.Replace(5, 1));
    }
}

/// <summary>The save's rules that the end of a mission rests on.</summary>
public class SaveRulesTests {
    [Fact]
    public void BossKillsRaiseNoTierPastTheLastNorMoreThanThreeMedals() {
        World.HeroOnMap();
        SaveGame sg = SaveGame.instance;
        sg.playertier = 10;
        // Four boss finishes on mission 9 start from tier 10.
        for (int i = 0; i < 4; i++) sg.UpdateMissionFinish(9, true, false);
        // The tier stays at 10 and the medals stop at 3, while the level reaches 4.
        Assert.Equal(new[] { 10, 3, 4 }, new[] { sg.playertier, sg.missionmedals[9], sg.playerlvl });
    }

    [Fact]
    public void RepairCostsTheMissingShareOrTheFactorWhenDestroyed() {
        World.Start();
        Item weapon = SaveGame.instance.itempool[1];
        weapon.curDurability = 40;
        Assert.Equal(15, SaveGame.instance.GetRepairCost(weapon.myID));
        weapon.curDurability = 0;
        // A destroyed item costs 25 rather than a share of its missing durability.
        Assert.Equal(25, SaveGame.instance.GetRepairCost(weapon.myID));
        weapon.curDurability = 100;
        Assert.Equal(0, SaveGame.instance.GetRepairCost(weapon.myID));
    }

    [Fact]
    public void TipComesFromWhatWentWrong() {
        World.Start();
        SaveGame.instance.SideJobTime = 60f;
        Assert.Null(TipCalculator.Calculate(false, 10f));
        Assert.Equal(Localization.LocalizationManager.getLocalizedString("TIPS2", "-"), TipCalculator.Calculate(true, 10f));
        // A time of 100 against 60 of side-job time selects TIPS3.
        Assert.Equal(Localization.LocalizationManager.getLocalizedString("TIPS3", "-"), TipCalculator.Calculate(false, 100f));
        SaveGame.instance.SideJobTime = 0f;
        Assert.Equal(Localization.LocalizationManager.getLocalizedString("TIPS4", "-"), TipCalculator.Calculate(false, 0f));
    }
}
