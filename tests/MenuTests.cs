/*
 * Starts the game through World and Game, drives the menus with typed click, slider, key and
 * toggle commands, and checks the screen text from Game.Show. It also checks PlayerPrefs, SaveGame
 * and the recorded analytics and ad calls. Most tests share in-process state and begin with
 * World.Start or World.HeroOnMap. The locale test instead launches the game assembly as a separate
 * dotnet process, so each LC_ALL value applies to a fresh run with its own prefs file.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs, run with the typed commands the way a player would.</summary>
public class MenuTests {
    [Fact]
    public void StartShowsTheLocalizedMainMenuAndRecordsTheSession() {
        World.Start();
        string screen = Game.Show();
        Assert.Contains("[menus: 0 Main]", screen);
        Assert.Contains("(Canvasmanager.DisplayMenu 2) Play", screen);
        // Starting records one StartSession hit and exactly one MoPub call.
        Assert.Contains(GoogleAnalyticsV3.Hits, h => h.Kind == "StartSession");
        Assert.Single(MoPub.Calls);
    }

    [Theory]
    [InlineData("de_CH.UTF-8", "Spielen")]
    [InlineData("fr_FR.UTF-8", "Jouer")]
    [InlineData("it_IT.UTF-8", "Gioca")]
    public void StartShowsTheMachinesLanguage(string locale, string play) {
        // The child gets a new temporary file through --prefs, so settings saved by other tests
        // don't reach it.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Game).Assembly.Location + "\" --prefs \"" + Path.GetTempFileName() + "\"") {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        // LC_ALL overrides every other locale variable in the child's environment.
        start.Environment["LC_ALL"] = locale;
        using (Process p = Process.Start(start)) {
            p.StandardInput.WriteLine("show");
            // Closing stdin ends the command stream after "show".
            p.StandardInput.Close();
            // Stderr is drained in the background so a full error pipe can't stall the child while
            // stdout is read to the end.
            p.StandardError.ReadToEndAsync();
            string screen = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Contains("(Canvasmanager.DisplayMenu 2) " + play, screen);
        }
    }

    [Fact]
    public void CreatedHeroIsKeptAndAnAbortedOneFreesTheSlot() {
        World.Start();
        World.Do("click Canvasmanager.DisplayMenu 2", "click StoryScreen.ButtonContinue", "click Canvasmanager.SelectCharaSlot 1", "click Canvasmanager.ClickACreatorButton 1",
            "click Canvasmanager.ClickACreatorButton 3", "click Canvasmanager.SaveCharaCreation");
        // Creator buttons 1 and 3 in slot 1 are saved, so slot 1 now shows a hero and the next
        // chooser button offers hero 2.
        Assert.Contains("selectButton2Text: Choose hero 2", Game.Show());
        Assert.Contains("hero menuHero1: female, hair 1", Game.Show());
        // Hero prefs are keyed with the slot index as prefix, here 1_.
        Assert.Equal(1, PlayerPrefs.GetInt("1_malefemale"));
        World.Do("click Canvasmanager.SelectCharaSlot 0", "click Canvasmanager.AbortCharaCreation");
        // Aborting creation in slot 0 leaves that slot without a save, and its button offers a new
        // hero again.
        Assert.False(SaveGame.instance.HasPlayerSave(0));
        Assert.Contains("selectButton1Text: Create new hero", Game.Show());
    }

    [Fact]
    public void PickedHeroOpensTheMapAndSelectingGoesToTheShop() {
        World.HeroOnMap();
        string map = Game.Show();
        Assert.Contains("missionCurrentMoney: 20", map);
        Assert.Contains("missionHelpsterTier: Hero tier: 1", map);
        Assert.Contains("enemyAmmounts1: 06", map);
        Assert.Contains("missionSideBelohnung: 25.-", map);
        World.Do("click Canvasmanager.ClickMissionSelectButton");
        Assert.Contains("[menus: 4 Shop", Game.Show());
    }

    [Fact]
    public void ShopBuysWhatTheMoneyCoversAndKeepsTwoConsumables() {
        World.HeroOnMap();
        SaveGame sg = SaveGame.instance;
        World.Do("click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.SwitchATab 3", "click Canvasmanager.ClickAShopItem 22", "click Canvasmanager.ClickABuyButton");
        // Item 22 costs 10 of the starting 20.
        Assert.Equal(10, sg.playermoney);
        World.Do("click Canvasmanager.SwitchATab 1", "click Canvasmanager.ClickAShopItem 1", "click Canvasmanager.ClickABuyButton");
        Assert.Equal(10, sg.playermoney);
        // Item 1 can't be bought with 10 left, so the money stays the same and the item stays
        // Buyable.
        Assert.Equal(Item.ItemShopStatus.Buyable, sg.itempool[1].MyShopStatus);
        sg.playermoney = 1000;
        sg.playertier = 3;
        // Money and tier are set directly, so MakeStatusArray is called before the shop statuses
        // are used again.
        sg.MakeStatusArray();
        World.Do("click Canvasmanager.SwitchATab 3");
        foreach (int item in new[] { 22, 24, 25 }) World.Do("click Canvasmanager.ClickAShopItem " + item, "click Canvasmanager.ClickABuyButton", "click Canvasmanager.ClickAnEquipButton");
        // Three consumables are bought and equipped, but only two stay equipped, in this order.
        Assert.Equal(new[] { "CO_DEF_01", "CO_ATK_01" }, sg.EquipedConsumables.Select(i => i.myID));
        sg.itempool[0].curDurability = 50;
        World.Do("click Canvasmanager.SwitchATab 1", "click Canvasmanager.ClickAShopItem 0");
        // A weapon at 50 of 100 durability is expected to cost 5 to repair.
        Assert.Contains("shopSideRepairTotal: 5.-", Game.Show());
        World.Do("click Canvasmanager.ClickARepairButton");
        // 1000 less 10 and two times 15 for the three consumables, less 5 for the repair.
        Assert.Equal(1000 - 10 - 15 - 15 - 5, sg.playermoney);
        Assert.Equal(100, sg.itempool[0].curDurability);
    }

    [Fact]
    public void EveningWithoutMissionBooksTheJobAndShowsInHistory() {
        World.HeroOnMap();
        World.Do("click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.DisplayMenu 9", "slider TimeScheduleScreen.missionSlider 480",
            "slider TimeScheduleScreen.learnSidejobSlider 200");
        // With the learn/side-job slider at 200, the learning share is shown as 2:30.
        Assert.Contains("learnText: Learning: 2:30", Game.Show());
        World.Do("click TimeScheduleScreen.ButtonContinue", "wait 20");
        string end = Game.Show();
        Assert.Contains("[menus: 13 EndScreen]", end);
        // The evening is expected to end on the end screen with 11 of side-job income.
        Assert.Contains("sideJobIncomeText: 11.–", end);
        Assert.True(SaveGame.instance.Grades > 4.5f);
        World.Do("click EndScreen.ButtonEndEvening");
        // Map money is the starting 20 plus the 11 of job income.
        Assert.Contains("missionCurrentMoney: 31", Game.Show());
        World.Do("click Canvasmanager.DisplayMenu 0", "click Canvasmanager.DisplayMenu 7");
        Assert.Contains("historyRenditeBalken49: bar up 11%", Game.Show());
    }

    [Fact]
    public void CalculatorButtonsChangeTheInputsAndCalculateShowsTotals() {
        World.Start();
        // Robo1 up twice and chest up once give robo1Dyn 2 and an enemy total of 004.
        World.Do("click Canvasmanager.DisplayMenu 10", "click Calculator.B18Robo1R", "click Calculator.B18Robo1R", "click Calculator.B32ChestR", "click Calculator.Calculate");
        string screen = Game.Show();
        Assert.Contains("robo1Dyn: 2", screen);
        Assert.Contains("totalEnemy: 004", screen);
        // Seven mission steps, one boss step and two robo6 steps are then expected to give a
        // repair total of 020.
        World.Do(Enumerable.Repeat("click Calculator.B02MissionR", 7).Concat(new[] { "click Calculator.B30BossN", "click Calculator.B28Robo6R", "click Calculator.B28Robo6R", "click Calculator.Calculate" }).ToArray());
        Assert.Contains("totalRepair: 020", Game.Show());
    }

    [Fact]
    public void MenuTutorialShowsOnce() {
        World.Start();
        World.Do("click Canvasmanager.DisplayMenu 7");
        // The tutorial box opens on the first visit to History and to the map, but not on
        // returning to the map once it has been hidden.
        Assert.Contains("[menus: 7 History, 11 TutorialBox]", Game.Show());
        World.HeroOnMap();
        Assert.Contains("[menus: 3 Map, 11 TutorialBox]", Game.Show());
        World.Do("click Canvasmanager.HideTutorialBox", "click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.HideTutorialBox", "click Canvasmanager.DisplayMenu 3");
        Assert.Contains("[menus: 3 Map]", Game.Show());
    }

    [Fact]
    public void ResetDeletesBothHeroesAndAboutOpensTheWebsite() {
        World.HeroOnMap();
        World.Do("click Canvasmanager.DisplayMenu 0", "click Canvasmanager.DisplayMenu 8", "click Canvasmanager.ButtonReset");
        Assert.False(SaveGame.instance.HasPlayerSave(0));
        StringWriter output = new StringWriter();
        // Console output is captured to see the website line. Stdout is then reset to an
        // auto-flushing writer on the standard output stream.
        System.Console.SetOut(output);
        World.Do("click Canvasmanager.DisplayMenu 12", "click Canvasmanager.GoToWebsite " + MenuScene.Website, "click Canvasmanager.DisplayMenu 0", "click Canvasmanager.QuitGame");
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("Opening " + MenuScene.Website, output.ToString());
        Assert.True(Game.Quitting);
    }

    [Fact]
    public void StoryContinueOpensTheChooserAndIsRemembered() {
        World.Start();
        World.Do("click Canvasmanager.DisplayMenu 2", "click StoryScreen.ButtonContinue");
        Assert.Contains("[menus: 1 Chooser]", Game.Show());
        Assert.Equal(1, PlayerPrefs.GetInt("SeenStory"));
    }

    [Fact]
    public void CheatKeysAddMoneyAndFinishMissions() {
        World.HeroOnMap();
        World.Do("key C");
        Assert.Equal(10020, SaveGame.instance.playermoney);
        World.Do("key M");
        Assert.Equal(40020, SaveGame.instance.playermoney);
        // Key C adds 10000 to the starting 20. Key M adds 30000 more and sets tier 10.
        Assert.Equal(10, SaveGame.instance.playertier);
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Prefs are written to a temporary file and the game boots from it, so the next M works on
        // the reloaded state. 40020 plus 30000 gives 70020, and slot 1 still has no save.
        PlayerPrefs.Write(file);
        Game.Boot(file);
        File.Delete(file);
        World.Do("key M");
        Assert.Equal(70020, PlayerPrefs.GetInt("0_playermoney"));
        Assert.False(PlayerPrefs.HasKey("1_hassave"));
    }
}
