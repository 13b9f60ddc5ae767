/*
 * Runs whole mission flows through World helpers and typed tap, drag, wait and click commands,
 * then checks level layout, movement, loot, exits, the end-of-evening booking and save data. Tap
 * coordinates are x and z on the floor. DoorTests try seeds with Random.InitState until a level
 * with the wanted door layout appears. BossKillTests kill the boss with one large MetronomSaysHit
 * before checking rewards and the following menus.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mission jobs, from the start, with taps and waits.</summary>
public class MissionTests {
    /// <summary>
    /// Looks the player up by its PLR tag on every access, so it follows whichever scene is
    /// current.
    /// </summary>
    static PrototypePlayer Player { get { return GameObject.FindWithTag("PLR").GetComponent<PrototypePlayer>(); } }

    [Fact]
    public void LevelGrowsWithTheMissionAndHoldsItsPieces() {
        World.Mission(0);
        LevelBuilder builder = World.Find<LevelBuilder>();
        // Mission 0 builds 4 level pieces with one chest, while mission 5 below builds 9 pieces
        // with 3 or 4 chests.
        Assert.Equal(4, builder.madeLevel.Length);
        Assert.Single(Object.FindObjectsOfType<LootChest>());
        Assert.Equal(GameManager.GameStatus.running, GameManager.instance.myState);
        string screen = Game.Show();
        Assert.Contains("boss BouncerBoss BSS", screen);
        Assert.Contains("enemy TinyRobo ENE2", screen);
        Assert.Contains("elevator at -6.0 0.0", screen);
        World.Mission(5);
        Assert.Equal(9, World.Find<LevelBuilder>().madeLevel.Length);
        Assert.InRange(Object.FindObjectsOfType<LootChest>().Length, 3, 4);
        Assert.Contains("emergency exit", Game.Show());
        Assert.Contains("boss Titan", Game.Show());
    }

    [Fact]
    public void TappedFloorWalksTheHeroThereAndATapOutsideIsIgnored() {
        World.Mission(0);
        // x 200 lies outside the level, so the hero is expected to stay within 1 of (-1, 0, 0).
        World.Do("tap 200 0", "wait 2");
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(-1f, 0f, 0f)) < 1f);
        World.Do("tap 8 8");
        // A tap on the floor shows a marker at the tapped point, and the hero is there 4 seconds
        // later.
        Assert.Contains("marker at 8.0 8.0", Game.Show());
        World.Do("wait 4");
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(8f, 0f, 8f)) < 1f);
    }

    [Fact]
    public void OpenedChestDropsCoinsThatPayTheChestMoney() {
        World.Mission(0);
        // Doors are opened first so the chest can be reached.
        World.OpenDoors();
        World.Tap(World.Find<LootChest>());
        World.Do("wait 14");
        LootPile[] coins = Object.FindObjectsOfType<LootPile>();
        Assert.Equal(3, coins.Length);
        // Walks over each of the three piles with 2 seconds apiece to collect them.
        foreach (LootPile pile in coins) World.Do("tap " + pile.transform.position.x + " " + pile.transform.position.z, "wait 2");
        Assert.Equal(3, GameManager.instance.newMoneyChests);
        // Three piles pay 3 into chest money, shown zero-padded as 003.
        Assert.Equal("003", Canvasmanager.instance.gameMenuTexts[6].text);
    }

    [Fact]
    public void DragMovesTheViewWithinItsBounds() {
        World.Mission(0);
        float x = Camera.main.transform.position.x;
        World.Do("drag 900 360 500 360");
        // A leftward drag of 400 pixels moves the view more than 10 units towards +x.
        Assert.True(Camera.main.transform.position.x > x + 10f);
        World.Do("drag 100 360 1200 360", "drag 100 360 1200 360");
        // Two long rightward drags stop at the bound, 20 below the starting x.
        Assert.Equal(x - 20f, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void ClockRunsFromSixAndWarnsNearTheEnd() {
        World.Mission(0);
        // The mission clock starts in the 18:0x minute range, and after 300 seconds the time
        // warning is active.
        Assert.StartsWith("18:0", Canvasmanager.instance.gameMenuTexts[12].text);
        World.Do("wait 300");
        Assert.True(Canvasmanager.instance.warning_Time.activeSelf);
    }

    [Fact]
    public void VendingMachinePausesSellsIntoAQuickSlotAndResumes() {
        World.Mission(0);
        World.OpenDoors();
        // With 25 money, two buys of goods 0 cost 15 in total and leave 10, and the count
        // afterwards reads 1/3.
        SaveGame.instance.playermoney = 25;
        World.Tap(World.Find<VendingMachine>(), 1f);
        World.Do("wait 14");
        Assert.Contains("[menus: 14 SmallShop]", Game.Show());
        // The small shop pauses the game until Leave sets it running again and the bought goods
        // show in the first quick slot.
        Assert.Equal(GameManager.GameStatus.paused, GameManager.instance.myState);
        World.Do("click SmallShopScreen.ButtonBuy 0", "click SmallShopScreen.ButtonBuy 0");
        Assert.Equal(10, SaveGame.instance.playermoney);
        Assert.Contains("goodsCounts0: 1/3", Game.Show());
        World.Do("click SmallShopScreen.ButtonLeave");
        Assert.Equal(GameManager.GameStatus.running, GameManager.instance.myState);
        Assert.Contains("item1Description: Small Smoothie", Game.Show());
    }

    [Fact]
    public void ElevatorAsksBeforeItEndsTheMission() {
        World.Mission(0);
        // Tapping the elevator at (-6, 0) opens the WalkExit menu. Closing it, walking to (3, 0)
        // and back opens it again before GoHomeExit ends the mission.
        World.Do("tap -6 0", "wait 2");
        Assert.Contains("[menus: 6 WalkExit", Game.Show());
        World.Do("click Canvasmanager.CloseGameMenu", "tap 3 0", "wait 2", "tap -6 0", "wait 2", "click Canvasmanager.GoHomeExit", "wait 3");
        Assert.Contains("[menus: 13 EndScreen]", Game.Show());
    }

    [Fact]
    public void EmergencyExitAsksTooButOnlyTheHero() {
        World.Mission(5);
        World.OpenDoors();
        // A bullet of the first enemy prefab is spawned on the exit. The mission must keep
        // running, since only the hero reaching the exit asks.
        Object.Instantiate(Prefabs.Enemies()[0].GetComponent<PrototypeEnemy>().bulletPrefab, World.Find<EmergencyExit>().transform.position, Quaternion.identity);
        World.Do("wait 1");
        Assert.Equal(GameManager.GameStatus.running, GameManager.instance.myState);
        World.Tap(World.Find<EmergencyExit>());
        World.Do("wait 30");
        Assert.Contains("[menus: 6 WalkExit", Game.Show());
        World.Do("click Canvasmanager.GoHomeExit", "wait 3");
        Assert.Contains("[menus: 13 EndScreen]", Game.Show());
    }

    [Fact]
    public void WholeEveningPlaysLearningAndTheJobThenTheMission() {
        World.HeroOnMap();
        // Books 200 for the mission and 100 for learning and the job, then checks the evening part
        // by part.
        World.Do("click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.DisplayMenu 9", "slider TimeScheduleScreen.missionSlider 200",
            "slider TimeScheduleScreen.learnSidejobSlider 100", "click TimeScheduleScreen.ButtonContinue", "wait 4");
        string evening = Game.Show();
        Assert.Contains("waitingText: Study time", evening);
        // Four seconds in, the study screen runs and the learnText line isn't shown.
        Assert.DoesNotContain("learnText:", evening);
        World.Do("wait 8");
        // Eight seconds later level 1 is loaded and job money and grades are booked.
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(SaveGame.instance.MoneyEarned > 0);
        Assert.True(SaveGame.instance.Grades > 4.5f);
        World.UntilRunning();
        World.Do("tap -6 0", "wait 2", "click Canvasmanager.GoHomeExit", "wait 3");
        // Leaving by the elevator adds the job money to the mission total.
        Assert.Equal(SaveGame.instance.MoneyEarned, GameManager.instance.totalNewMoney);
    }

    [Fact]
    public void TimeOverWalksTheHeroToTheElevatorAndEnds() {
        World.Mission(0);
        // Taps (8, 8), then waits 330 seconds so the mission time runs out while the hero is away
        // from the elevator.
        World.Do("tap 8 8", "wait 330");
        Assert.Contains("[menus: 13 EndScreen]", Game.Show());
        Assert.True(GameManager.instance.dg.lockOnTarget);
        // The hero is expected within 1.5 of (-1, 0, 0), with dg.lockOnTarget set.
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(-1f, 0f, 0f)) < 1.5f);
    }

    [Fact]
    public void EndingTheEveningBooksRepairsAndIncomeAndSavesHistoryOnce() {
        World.Mission(0);
        Item weapon = GameManager.instance.MainWeapon;
        // Half weapon wear and 7 of chest money set the values the end screen has to book.
        weapon.curDurability = 50;
        GameManager.instance.newMoneyChests = 7;
        World.Do("tap -6 0", "wait 2", "click Canvasmanager.GoHomeExit", "wait 3");
        Assert.Contains("repairEquipText: - 5.–", Game.Show());
        World.Do("toggle EndScreen.repairEquipToggle off");
        string end = Game.Show();
        Assert.Contains("repairEquipText: - 0.–", end);
        Assert.Contains("moneyFromChestsText: 7.–", end);
        // With repair off the total is 27, that is 20 of starting money plus 7 from chests. With
        // repair on, 5 is taken off.
        Assert.Contains("totalText: 27.–", end);
        World.Do("toggle EndScreen.repairEquipToggle on", "click EndScreen.ButtonEndEvening");
        Assert.Equal(20 + 7 - 5, SaveGame.instance.playermoney);
        Assert.Equal(100, weapon.curDurability);
        Assert.StartsWith("2/22/", SaveGame.instance.LoadHistory(0)[0]);
        // One played mission and 7 of chest money are saved to history once.
        Assert.Equal(new[] { 1, 7 }, new[] { SaveGame.instance.HistoryPlayedMissions, SaveGame.instance.HistoryMoneyChests });
        Assert.Contains("[menus: 3 Map", Game.Show());
    }

    [Fact]
    public void WornWeaponWithUnwornArmourGivesNoRepairTip() {
        World.Mission(0);
        // The weapon's price is 200 and it is half worn, with 60 of side-job time booked, and the
        // end screen is expected to give no tip.
        GameManager.instance.MainWeapon.defaultPrice = 200;
        GameManager.instance.MainWeapon.curDurability = 50;
        SaveGame.instance.SideJobTime = 60f;
        World.Do("tap -6 0", "wait 2", "click Canvasmanager.GoHomeExit", "wait 3");
        Assert.Contains("[menus: 13 EndScreen]", Game.Show());
        Assert.Null(GameManager.instance.TipText);
    }

    [Fact]
    public void PauseStopsTheClockAbortGoesToTheMapAndEndToAWorkingMainMenu() {
        World.Mission(0);
        World.Do("click Canvasmanager.EnterPauseScreen", "click Canvasmanager.HideTutorialBox");
        string clock = Canvasmanager.instance.gameMenuTexts[12].text;
        World.Do("wait 20");
        // The clock text is unchanged after 20 seconds in the pause screen.
        Assert.Equal(clock, Canvasmanager.instance.gameMenuTexts[12].text);
        World.Do("click Canvasmanager.ClosePauseScreen", "click Canvasmanager.ToggleDetails");
        Assert.Contains("gameMenuTexts0:", Game.Show());
        World.Do("click Canvasmanager.EnterPauseScreen", "click Canvasmanager.AbortMission", "wait 1");
        Assert.Contains("[menus: 3 Map", Game.Show());
        // Runs another mission, ends it from pause, then goes through story to the chooser, which
        // still lists hero 0.
        World.Do("click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.DisplayMenu 9", "click TimeScheduleScreen.ButtonContinue", "wait 16",
            "click Canvasmanager.EnterPauseScreen", "click Canvasmanager.EndMission", "wait 1", "click Canvasmanager.DisplayMenu 2", "click StoryScreen.ButtonContinue");
        string chooser = Game.Show();
        Assert.Contains("[menus: 1 Chooser]", chooser);
        Assert.Contains("hero menuHero0:", chooser);
        World.Do("click Canvasmanager.SelectCharaSlot 0");
        // The map shows the same money that was saved under 0_playermoney.
        Assert.Contains("missionCurrentMoney: " + PlayerPrefs.GetInt("0_playermoney"), Game.Show());
    }

    [Fact]
    public void FirstPickPlaysTheTutorialBoxByBoxAndSkipGoesToTheMap() {
        World.Start();
        // The first pick of a new hero loads the Tutorial level, paused on its first box, and each
        // hidden box leads to the next.
        World.Do("click Canvasmanager.DisplayMenu 2", "click StoryScreen.ButtonContinue", "click Canvasmanager.SelectCharaSlot 0", "click Canvasmanager.SaveCharaCreation", "click Canvasmanager.SelectCharaSlot 0", "wait 3");
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Contains("tutorialMessage: Welcome", Game.Show());
        Assert.Equal(GameManager.GameStatus.paused, GameManager.instance.myState);
        World.Do("click Canvasmanager.HideTutorialBox", "wait 1");
        Assert.Contains("tutorialMessage: Tap the floor", Game.Show());
        // Skipping goes straight to the map.
        World.Do("click Canvasmanager.HideTutorialBox", "click Canvasmanager.SkipTutorial", "wait 1");
        Assert.Contains("[menus: 3 Map", Game.Show());
    }

    [Fact]
    public void AbortedTutorialLeavesTheNextBossStingerWhole() {
        World.Start();
        World.Do("click Canvasmanager.DisplayMenu 2", "click StoryScreen.ButtonContinue", "click Canvasmanager.SelectCharaSlot 0", "click Canvasmanager.SaveCharaCreation", "click Canvasmanager.SelectCharaSlot 0", "wait 3",
            "click Canvasmanager.HideTutorialBox", "click Canvasmanager.EnterPauseScreen", "click Canvasmanager.AbortMission", "wait 1");
        Assert.Contains("[menus: 3 Map", Game.Show());
        World.Do("click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.DisplayMenu 9", "click TimeScheduleScreen.ButtonContinue", "wait 16");
        // After an aborted tutorial, the next mission's boss texture is expected at its full width
        // of 100.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(100f, Canvasmanager.instance.bossTexture.rectTransform.sizeDelta.x);
    }

    [Fact]
    public void ClickHeldThroughTheIntroDragsFromWhereItEnds() {
        World.HeroOnMap();
        World.Do("click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.DisplayMenu 9", "slider TimeScheduleScreen.missionSlider 0",
            "slider TimeScheduleScreen.learnSidejobSlider 0", "click TimeScheduleScreen.ButtonContinue");
        // Waits up to 2000 frames for the drag camera's start animation to begin.
        for (int i = 0; i < 2000 && !(DragCamera.instance && DragCamera.instance.startAnimation); i++) Game.Frames(1);
        for (int i = 0; i < 2000 && DragCamera.instance.introAnimation; i++) {
            // Presses button 0 on the first intro frame and holds it on every later one.
            Input.SetMouse(0, i == 0, i > 0, false);
            Game.Frames(1);
        }
        float x = Camera.main.transform.position.x;
        Input.SetMouse(0, false, true, false);
        Game.Frames(1);
        float held = Camera.main.transform.position.x;
        Input.SetMouse(0, false, false, true);
        Game.Frames(1);
        // Holding one more frame after the intro must not move the view, compared to one decimal
        // place.
        Assert.Equal(x, held, 1);
    }

    [Fact]
    public void MissionStartAndStatsAreRecordedAndAReviewIsAsked() {
        World.Mission(0);
        // Starting a mission sends a Facebook call carrying the hero's gender.
        Assert.Contains(Facebook.Unity.FB.Calls, c => c.ToString().Contains("fb_success=male"));
        World.Do("tap -6 0", "wait 2", "click Canvasmanager.GoHomeExit", "wait 3", "click EndScreen.ButtonEndEvening");
        // Ending the evening sends a MissionStats hit and a review request.
        Assert.Contains(GoogleAnalyticsV3.Hits, h => h.Category == "MissionStats");
        Assert.NotEmpty(Prime31.EtceteraAndroid.ReviewRequests);
        // Saving history for missions 1 to 24 sends a MissionHistory hit.
        for (int i = 1; i < 25; i++) SaveGame.instance.SaveHistory(i);
        Assert.Contains(GoogleAnalyticsV3.Hits, h => h.Category == "MissionHistory");
    }
}

/// <summary>
/// Checks that levels hand out door key cards for their closed doors, and that the card dropped by
/// the carrier opens its door.
/// </summary>
public class DoorTests {
    [Fact]
    public void KeyFromTheCarrierShowsTheCardAndOpensItsDoor() {
        // A level whose one door closes the only way on.
        BridgeDoor door = null;
        PrototypeEnemy carrier = null;
        Vector3 behind = Vector3.zero;
        // Tries seeds 1 to 49 until a level has exactly one active door and the card carrier can't
        // reach the point 3 units past it in x and 1 lower.
        for (int seed = 1; door == null && seed < 50; seed++) {
            Random.InitState(seed);
            World.Mission(0);
            BridgeDoor[] closed = Object.FindObjectsOfType<BridgeDoor>().Where(d => d.myDoor.activeSelf).ToArray();
            if (closed.Length != 1) continue;
            carrier = Object.FindObjectsOfType<PrototypeEnemy>().First(e => e.hasCard);
            behind = closed[0].myDoor.transform.position + new Vector3(3f, -1f, 0f);
            if (!Pathfinding.PathUtilities.IsPathPossible(AstarPath.active.GetNearest(carrier.transform.position).node, AstarPath.active.GetNearest(behind).node)) door = closed[0];
        }
        Assert.NotNull(door);
        // A hit of 1000 kills the carrier so its key drops. Tapping the key and waiting 20 picks
        // it up and shows a key card.
        carrier.MetronomSaysHit(1000);
        World.Do("wait 1");
        World.Tap(World.Find<DoorKey>());
        World.Do("wait 20");
        Assert.Null(World.Find<DoorKey>());
        Assert.Contains(Canvasmanager.instance.allKeyCards, c => c.gameObject.activeSelf);
        World.Tap(door.myDoorOpener.transform);
        World.Do("wait 20");
        Assert.False(door.myDoor.activeSelf);
        Assert.DoesNotContain(Canvasmanager.instance.allKeyCards, c => c.gameObject.activeSelf);
        // Once the door is open, the carrier's side and the point behind the door are connected.
        Assert.True(Pathfinding.PathUtilities.IsPathPossible(AstarPath.active.GetNearest(carrier.transform.position).node, AstarPath.active.GetNearest(behind).node));
    }

    [Fact]
    public void EveryClosedDoorHasAKeyWhenTheLevelStarts() {
        // Counts the active doors and the hero's card enemies.
        System.Func<int[]> doorsAndKeys = () => new[] { Object.FindObjectsOfType<BridgeDoor>().Count(d => d.myDoor.activeSelf), World.Find<PrototypePlayer>().cardEnemies.Count };
        int[] atStart = null;
        System.Action started = () => atStart = doorsAndKeys();
        // Takes a snapshot at the moment the level is built. The counts must match each other and
        // be the same after World.Mission returns. The handler is removed in finally so later
        // tests don't call it.
        LevelBuilder.OnLevelBuilt += started;
        try {
            for (int seed = 1; seed <= 8; seed++) {
                Random.InitState(seed);
                World.Mission(0);
                Assert.Equal(atStart[1], atStart[0]);
                Assert.Equal(atStart, doorsAndKeys());
            }
        } finally {
            LevelBuilder.OnLevelBuilt -= started;
        }
    }
}

public class BossKillTests {
    /// <summary>
    /// Opens the doors, kills the only BSS boss with a hit of 10000, and waits 10 seconds for the
    /// mission to end.
    /// </summary>
    static void KillTheBoss() {
        World.OpenDoors();
        PrototypeEnemy boss = Object.FindObjectsOfType<PrototypeEnemy>().Single(e => e.CompareTag("BSS"));
        boss.MetronomSaysHit(10000);
        World.Do("wait 10");
    }

    [Fact]
    public void BossKillEndsWithItsRewardAMedalATierAndALevel() {
        World.Mission(0);
        KillTheBoss();
        // The boss reward of 25 is shown, and dg.lockOnTarget is set.
        Assert.Contains("moneyFromEnemiesText: 25.–", Game.Show());
        Assert.True(GameManager.instance.dg.lockOnTarget);
        World.Do("click EndScreen.ButtonEndEvening");
        SaveGame sg = SaveGame.instance;
        // After the evening ends, tier, medals for mission 0 and level are 2, 1 and 2.
        Assert.Equal(new[] { 2, 1, 2 }, new[] { sg.playertier, sg.missionmedals[0], sg.playerlvl });
        Assert.Contains("[menus: 3 Map", Game.Show());
    }

    [Fact]
    public void FirstKillOfTheLastBossOpensTheCalculator() {
        World.Mission(9);
        KillTheBoss();
        World.Do("click EndScreen.ButtonEndEvening");
        // Killing the mission 9 boss for the first time leads to the Calculator menu after the
        // evening.
        Assert.Contains("[menus: 10 Calculator", Game.Show());
    }
}
