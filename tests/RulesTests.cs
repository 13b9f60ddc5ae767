using System;
using System.Collections.Generic;
using Xunit;

public class RulesTests {
    [Fact]
    public void BossRewardClampsMedalsAndKnowsNoOtherMission() {
        Assert.Equal(25, FactSheet.GetBossRewardInMissionbyMedals(0, 0));
        Assert.Equal(4000, FactSheet.GetBossRewardInMissionbyMedals(9, 2));
        Assert.Equal(FactSheet.GetBossRewardInMissionbyMedals(4, 2), FactSheet.GetBossRewardInMissionbyMedals(4, 7));
        Assert.Equal(0, FactSheet.GetBossRewardInMissionbyMedals(10, 0));
    }

    [Fact]
    public void ChestCountsFollowTheMission() {
        Assert.Equal(1, FactSheet.GetAmmountOfChests(0));
        for (int i = 0; i < 20; i++) Assert.InRange(FactSheet.GetAmmountOfChests(9), 5, 8);
        Assert.Equal(0, FactSheet.GetAmmountOfChests(12));
        Assert.Equal(7, FactSheet.GetMaxChests(9));
    }

    [Fact]
    public void ReplaceSwapsAppendsAtCountAndThrowsPastIt() {
        List<int> list = new List<int> { 1, 2 };
        list.Replace(0, 5);
        list.Replace(2, 7);
        Assert.Equal(new[] { 5, 2, 7 }, list);
        Assert.Throws<ArgumentOutOfRangeException>(() => list.Replace(5, 1));
    }
}
