/*
 * Builds the menu scenes in code. Build(true), used for scene 0, first creates the GUI root:
 * Canvasmanager, music, the item pool and SaveGame, the eighteen menus with their screens and
 * buttons, the hero panel and stingers, the 3D menu heroes, the boss shower and the work scenes.
 * Scenes 0 and 2 both then get their own camera, event system, metronome and GameManager. Buttons
 * come from Ui.Press, which records the method and argument that Game.Click later matches. The
 * static menu field is the parent every Press uses, so each section sets it before pressing, and
 * fields are wired by name through Ui.Fill, given a map of parents and the lengths of array
 * fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene 0 and 2, laid out as the editor would have: the persistent GUI root (scene 0 only) with
/// every menu Canvasmanager indexes and the screens on them, and the menu scene's own objects.
/// </summary>
public static class MenuScene {
    /// <summary>
    /// A menu's position here is its number: theMenus keeps this order, so DisplayMenu 9 opens
    /// Planner and 13 opens the end screen. Game.Show prints these names beside the numbers.
    /// </summary>
    public static readonly string[] Menus = { "Main", "Chooser", "Story", "Map", "Shop", "Game", "WalkExit", "History", "Options", "Planner", "Calculator", "TutorialBox", "About", "EndScreen", "SmallShop", "Pause", "ArrowLeft", "ArrowRight" };
    /// <summary>
    /// Passed as the argument of the About screen's GoToWebsite button.
    /// </summary>
    public const string Website = "https://www.example.ch";

    public static void Build(bool withGui) {
        // Only scene 0 asks for the GUI root; both menu scenes get the scene's own objects.
        if (withGui) Gui();
        Own();
    }

    /// <summary>The menu scene's own objects: camera, event system, metronome, game manager with a menu hero, cheats.</summary>
    static void Own() {
        // The MainCamera tag lets Camera.main find this camera, which Game.Tap needs.
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 20f, 0f);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject metronom = new GameObject("BattleMetronom");
        metronom.tag = "MET";
        metronom.AddComponent<BattleMetronom>();
        GameObject manager = new GameObject("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        // The manager's source array holds a single AudioSource.
        gm.sourceArray = new[] { manager.AddComponent<AudioSource>() };
        // The GameManager's player is a menu-mode hero, kept inactive here.
        PrototypePlayer hero = Heroes.Player("MenuHero", manager.transform, true);
        hero.gameObject.SetActive(false);
        gm.thePlayer = hero.transform;
        gm.thePlayerScript = hero;
        new GameObject("Developer_Cheats").AddComponent<Developer_Cheats>();
    }

    /// <summary>
    /// The parent of every Press call. Each section below points it at its menu or panel first; a
    /// Press issued before the switch lands on the previous parent.
    /// </summary>
    static Transform menu;
    static Button Press(string name, string locID, Component target, string method, object arg = null) {
        return Ui.Press(name, menu, locID, target, method, arg);
    }

    static void Gui() {
        // Tagged GUI, with two AudioSources on the root itself.
        GameObject root = Ui.Node("GUI", null);
        root.tag = "GUI";
        Canvasmanager cm = root.AddComponent<Canvasmanager>();
        root.AddComponent<AudioSource>();
        root.AddComponent<AudioSource>();
        GameObject music = Ui.Node("Music", root.transform);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicController>().mainMenu = true;
        root.AddComponent<FacebookController>();
        Transform pool = Ui.Node("Itempool", root.transform).transform;
        // One item array is shared by the Itempool, SaveGame, the shop and the calculator, so an
        // item's position in it is its index everywhere.
        Item[] items = Items.Build(pool);
        Itempool itempool = pool.gameObject.AddComponent<Itempool>();
        itempool.allItemScripts = items;
        itempool.allItemObjects = items.Select(i => i.gameObject).ToArray();
        SaveGame save = Ui.Node("SaveGame", root.transform).AddComponent<SaveGame>();
        save.itempool = items;

        // One node per name in Menus, in order, so theMenus[i] is menu number i.
        RectTransform[] menus = Menus.Select(n => (RectTransform)Ui.Node(n, root.transform, false).transform).ToArray();
        cm.theMenus = menus;
        Dictionary<string, Transform> at = new Dictionary<string, Transform>();
        // place records the menu that each named Canvasmanager field should be created under. The
        // final Ui.Fill is given this map together with the root.
        System.Action<int, string[]> place = (m, fields) => { foreach (string f in fields) at[f] = menus[m]; };

        // Main menu
        menu = menus[0];
        Ui.Label("Title", menu, "UI_Main_Title");
        // Play opens menu 2, the story screen.
        Press("Play", "UI_Main_Play", cm, "DisplayMenu", 2);
        Press("History", "UI_Main_History", cm, "DisplayMenu", 7);
        Press("Calculator", "UI_Main_Calculator", cm, "DisplayMenu", 10);
        Press("Options", "UI_Main_Options", cm, "DisplayMenu", 8);
        Press("About", "UI_Main_About", cm, "DisplayMenu", 12);
        Press("Quit", "UI_Main_Quit", cm, "QuitGame");

        // Chooser and creator
        menu = menus[1];
        Ui.Label("Title", menu, "UI_Select_Title");
        // The two slot buttons call SelectCharaSlot 0 and 1, and their labels become the select
        // button texts.
        Button slot1 = Press("Slot1", null, cm, "SelectCharaSlot", 0);
        Button slot2 = Press("Slot2", null, cm, "SelectCharaSlot", 1);
        cm.selectButton1Text = Ui.Label("selectButton1Text", slot1.transform);
        cm.selectButton2Text = Ui.Label("selectButton2Text", slot2.transform);
        cm.infoButton = Press("infoButton", "UI_Main_History", cm, "DisplayMenu", 7);
        Press("Back", "UI_Pause_End", cm, "DisplayMenu", 0);
        // The creator sits inside the chooser, and menu moves into it so the following buttons are
        // created there.
        cm.charaMaker = Ui.Node("charaMaker", menu, false);
        menu = cm.charaMaker.transform;
        string[] creator = { "Male", "Female", "HairMinus", "HairPlus", "SkinMinus", "SkinPlus" };
        string[] creatorLabels = { "UI_Creator_Gender", "UI_Creator_Gender", "UI_Creator_Hair", "UI_Creator_Hair", "UI_Creator_Skin", "UI_Creator_Skin" };
        // Button i calls ClickACreatorButton with i, from 0 for Male to 5 for SkinPlus, and
        // Ui.Bind adds TempSaveCreation to the same button. Both gender buttons share one label
        // key, as do the hair pair and the skin pair.
        for (int i = 0; i < creator.Length; i++) Ui.Bind(Press(creator[i], creatorLabels[i], cm, "ClickACreatorButton", i), cm, "TempSaveCreation");
        Press("Save", "UI_Creator_Save", cm, "SaveCharaCreation");
        Press("Abort", "UI_Creator_Abort", cm, "AbortCharaCreation");

        // Story
        menu = menus[2];
        StoryScreen story = menu.gameObject.AddComponent<StoryScreen>();
        Ui.Label("Title", menu, "UI_Story_Title");
        // The story text gets a ScrollRect.
        story.scrollRect = Ui.Node("Story", menu).AddComponent<ScrollRect>();
        Press("Continue", "UI_Story_Continue", story, "ButtonContinue");

        // Mission map
        menu = menus[3];
        Ui.Label("Title", menu, "UI_Map_Title");
        // These map fields are created directly on the map menu.
        place(3, new[] { "missionCurrentMoney", "missionHelpsterTier", "missionMedallien", "missionBesucht", "missionButtonGraphics", "missionButtonLocks", "selectedBlinker" });
        cm.missionButtons = new Button[10];
        // Mission buttons 0 to 9 call ClickMissionButton with their index.
        for (int i = 0; i < 10; i++) cm.missionButtons[i] = Press("missionButtons" + i, null, cm, "ClickMissionButton", i);
        cm.missionSideMenu = Ui.Node("missionSideMenu", menu);
        // The side menu's fields go under it. menu moves into the side menu so Select is created
        // there, then moves back for Back.
        foreach (string f in new[] { "missionSideHeader", "missionSideHeroes", "allBossSprites", "missionSideMedals", "enemyAmmounts", "enemyGraphics", "missionSideBelohnung" })
            at[f] = cm.missionSideMenu.transform;
        menu = cm.missionSideMenu.transform;
        Press("Select", "UI_Map_Select", cm, "ClickMissionSelectButton");
        menu = menus[3];
        Press("Back", "UI_Pause_End", cm, "DisplayMenu", 0);

        // Shop
        menu = menus[4];
        Ui.Label("Title", menu, "UI_Shop_Title");
        place(4, new[] { "shopCurrentMoney" });
        Press("TabWeapons", "UI_Shop_Weapons", cm, "SwitchATab", 1);
        Press("TabArmor", "UI_Shop_Armor", cm, "SwitchATab", 2);
        Press("TabConsumables", "UI_Shop_Consumables", cm, "SwitchATab", 3);
        Press("TabVanity", "UI_Shop_Vanity", cm, "SwitchATab", 4);
        cm.weaponsPanel = Ui.Node("weaponsPanel", menu);
        cm.armorPanel = Ui.Node("armorPanel", menu, false);
        cm.smoothiePanel = Ui.Node("smoothiePanel", menu, false);
        cm.vanityPanel = Ui.Node("vanityPanel", menu, false);
        // One shop button per pool item, at the same index, which the button passes to
        // ClickAShopItem.
        cm.allButtons = new ShopButton[items.Length];
        for (int i = 0; i < items.Length; i++) {
            GameObject[] panels = { cm.weaponsPanel, cm.armorPanel, cm.smoothiePanel, cm.vanityPanel };
            // The panel is picked by the item type's numeric value. This ties weapon, armour,
            // consumable and vanity to the values 0 to 3 in that order.
            cm.allButtons[i] = ShopButton(items[i], panels[(int)items[i].myType].transform, cm, i);
        }
        cm.shopSideMenu = Ui.Node("shopSideMenu", menu, false);
        foreach (string f in new[] { "shopSideHeader", "shopSideDescription", "shopSideStats1Name", "shopSideStats1Value", "shopSideStats1", "shopSideStats2Text", "shopSideStats2", "shopSideRepairCost", "shopSideItemView", "shopSideItemBackground", "shopSidePriceTotal", "shopSideRepairTotal", "shopSideAct" })
            at[f] = cm.shopSideMenu.transform;
        menu = cm.shopSideMenu.transform;
        cm.shopSideBuyButtonScript = Press("shopSideBuyButton", "UI_Shop_Buy", cm, "ClickABuyButton");
        // The button image fields are the images of the buttons just created.
        cm.shopSideBuyButton = cm.shopSideBuyButtonScript.image;
        cm.shopSideRepairButtonScript = Press("shopSideRepairButton", "UI_Shop_Repair", cm, "ClickARepairButton");
        cm.shopSideRepairButton = cm.shopSideRepairButtonScript.image;
        cm.shopSideEquipButtonScript = Press("shopSideEquipButton", "UI_Shop_Equip", cm, "ClickAnEquipButton");
        cm.shopSideEquipButton = cm.shopSideEquipButtonScript.image;
        ItemSidebar side = cm.sideDetails = Ui.Node("sideDetails", menu).AddComponent<ItemSidebar>();
        Dictionary<string, Transform> groups = new Dictionary<string, Transform>();
        // In each group the first name is a GameObject field of ItemSidebar, created and set by
        // reflection; the remaining names are filled under it.
        string[][] parts = { new[] { "attackBonusGO", "attackBonusName", "attackBonusValue", "attackBullets" }, new[] { "nrOfUsesGO", "durabilityName", "durabilityValue", "durabilityBullets" },
            new[] { "costPerUsageGO", "costPerUsageName", "costText" }, new[] { "statBonusGO", "statName", "statValue", "statBonusBullets" }, new[] { "durationDescriptionGO", "durationName", "durationValue" }, new[] { "blankTextGO", "blankText" } };
        foreach (string[] group in parts) {
            GameObject go = Ui.Node(group[0], side.transform);
            typeof(ItemSidebar).GetField(group[0]).SetValue(side, go);
            foreach (string f in group.Skip(1)) groups[f] = go.transform;
        }
        // The three bullet rows get ten elements each.
        Ui.Fill(side, side.transform, groups, new Dictionary<string, int> { { "attackBullets", 10 }, { "durabilityBullets", 10 }, { "statBonusBullets", 10 } });
        menu = menus[4];
        // Continue goes on to the planner, menu 9, and Back returns to the map, menu 3.
        Press("Continue", "UI_Shop_Continue", cm, "DisplayMenu", 9);
        Press("Back", "UI_Map_Title", cm, "DisplayMenu", 3);

        // In-game HUD
        menu = menus[5];
        place(5, new[] { "gameMenuTexts", "gameMenuBars", "itemButton1Graphic", "itemButton2Graphic", "item1Description", "item2Description", "clockObject", "allKeyCards" });
        // The two quick slot buttons call UseAnItem with 1 and 2.
        cm.itemButton1 = Press("itemButton1", null, cm, "UseAnItem", 1);
        cm.itemButton2 = Press("itemButton2", null, cm, "UseAnItem", 2);
        cm.detailPanel1 = Ui.Node("detailPanel1", menu, false);
        cm.detailPanel2 = Ui.Node("detailPanel2", menu, false);
        cm.detailWeaPanel = Ui.Node("detailWeaPanel", menu, false);
        cm.detailArmPanel = Ui.Node("detailArmPanel", menu, false);
        // Each warning is a picture whose field is found by its name and whose sprite name is the
        // lowercase name with a space, such as "warning time". All of them start hidden.
        foreach (string w in new[] { "warning_Time", "warning_Health", "warning_Weapon", "warning_Armor" }) {
            GameObject warning = Ui.Picture(w, menu, w.Replace("_", " ").ToLower()).gameObject;
            typeof(Canvasmanager).GetField(w).SetValue(cm, warning);
            warning.SetActive(false);
        }
        cm.tutorialSkipObject = Ui.Node("tutorialSkipObject", menu, false);
        // Pressed with its own parent, so Skip sits inside the skip object instead of directly on
        // the HUD menu.
        Ui.Press("Skip", cm.tutorialSkipObject.transform, "UI_Tutorial_Skip", cm, "SkipTutorial");
        Press("Pause", "UI_Pause_Title", cm, "EnterPauseScreen");
        Press("Details", null, cm, "ToggleDetails");
        Press("WeaponDetails", null, cm, "ToggleWeapDetails");
        Press("ArmorDetails", null, cm, "ToggleArmoDetails");
        // One maximum size for each of the three game menu bars.
        cm.gameMenuBarsMaxSizes = new[] { 100f, 100f, 100f };

        // Exit question
        menu = menus[6];
        Ui.Label("Question", menu, "UI_Exit_Question");
        // Yes calls GoHomeExit, and No closes the question through CloseGameMenu.
        Press("Yes", "UI_Exit_Yes", cm, "GoHomeExit");
        Press("No", "UI_Exit_No", cm, "CloseGameMenu");

        // History
        menu = menus[7];
        Ui.Label("Title", menu, "UI_History_Title");
        place(7, new[] { "historyPlayedMissions", "historyEnemyTotal", "historyBossTotal", "historyJobTotal", "historyChestTotal", "scaleOfRenditeMax", "scaleOfRenditeMin", "scaleOfKontoMax", "scaleOfKontoMin" });
        // Fifty HistoryBars for each of the two history charts.
        cm.historyKontoBalken = Bars("historyKontoBalken", menu);
        cm.historyRenditeBalken = Bars("historyRenditeBalken", menu);
        cm.historyButtons = new Image[50];
        for (int i = 0; i < 50; i++) {
            cm.historyButtons[i] = Ui.Picture("historyButtons" + i, menu);
            // Each picture carries a Button01 child. The order is reversed, so historyButtons[0]
            // activates text 49 and historyButtons[49] activates text 0.
            Ui.Press("Button01", cm.historyButtons[i].transform, null, cm, "ActivateAHistoryText", 49 - i);
        }
        cm.historyTipObject = Ui.Node("historyTipObject", menu, false);
        cm.historyTipText = Ui.Label("historyTipText", cm.historyTipObject.transform);
        Press("Back", "UI_Pause_End", cm, "DisplayMenu", 0);

        // Options
        menu = menus[8];
        Ui.Label("Title", menu, "UI_Options_Title");
        Press("Music", "UI_Options_Music", cm, "ToggleGameMusic");
        Press("Reset", "UI_Options_Reset", cm, "ButtonReset");
        Press("Back", "UI_Pause_End", cm, "DisplayMenu", 0);

        // Evening planner
        menu = menus[9];
        Ui.Label("Title", menu, "UI_Schedule_Title");
        place(9, new[] { "notenSchnittText", "notenSchnittProgress", "notenSchnittDeadline", "nebenJobText", "nebenJobProgress", "stundenSatz" });
        TimeScheduleScreen planner = menu.gameObject.AddComponent<TimeScheduleScreen>();
        planner.selectorPanel = Ui.Node("selectorPanel", menu);
        planner.waitingPanel = Ui.Node("waitingPanel", menu, false);
        // The slider and text fields are created on the selector panel and the waiting fields on
        // the waiting panel. Every other planner field goes under the menu, and both hour texture
        // arrays get one element.
        Dictionary<string, Transform> plannerPanels = new[] { "missionSlider", "learnSidejobSlider", "learnText", "jobText", "learnTextResult", "jobTextResult", "missionText" }.ToDictionary(f => f, f => planner.selectorPanel.transform);
        foreach (string f in new[] { "waitingText", "waitingValue", "waitingSlider", "largeClockText" }) plannerPanels[f] = planner.waitingPanel.transform;
        Ui.Fill(planner, menu, plannerPanels, new Dictionary<string, int> { { "secondHourTextures", 1 }, { "firstHourTextures", 1 } });
        planner.waitingTimeScale = 20f;
        // Moving either slider recalculates the planner through UpdateSlider.
        planner.missionSlider.onValueChanged.AddListener(v => planner.UpdateSlider());
        planner.learnSidejobSlider.onValueChanged.AddListener(v => planner.UpdateSlider());
        // Three working heroes are placed under the work scenes. workScenes, continueButton,
        // startGameButton and backButton come from the Fill above, which has to run first.
        planner.waitingHero = Enumerable.Range(0, 3).Select(i => Heroes.Worker("waitingHero" + i, planner.workScenes.transform).gameObject).ToArray();
        Ui.Press("Continue", planner.continueButton.transform, "UI_Schedule_Continue", planner, "ButtonContinue");
        Ui.Press("Start", planner.startGameButton.transform, "UI_Schedule_Mission", planner, "ButtonStartGame");
        // The planner's Back button returns to the shop, menu 4.
        Ui.Press("Back", planner.backButton.transform, "UI_Shop_Title", cm, "DisplayMenu", 4);

        // Profit calculator
        menu = menus[10];
        Ui.Label("Title", menu, "UI_Calculator_Title");
        Calculator calculator = menu.gameObject.AddComponent<Calculator>();
        Ui.Fill(calculator, menu);
        // The lists are filtered from the pool in pool order, so they start with WE_WTG_00,
        // AR_STA_00 and CO_HEA_01, which become the first selections.
        calculator.weapons = items.Where(i => i.myType == Item.ItemType.Weapon).ToArray();
        calculator.armors = items.Where(i => i.myType == Item.ItemType.Armor).ToArray();
        calculator.items = items.Where(i => i.myType == Item.ItemType.Consumable).ToArray();
        calculator.selectedWeapon = calculator.weapons[0];
        calculator.selectedArmor = calculator.armors[0];
        calculator.selectedConsumable1 = calculator.items[0];
        calculator.selectedConsumable2 = calculator.items[0];
        // Enemies and bosses come from the prefab lists.
        calculator.robos = Prefabs.Enemies().Select(e => e.GetComponent<PrototypeEnemy>()).ToArray();
        calculator.bosses = Prefabs.Bosses().Select(e => e.GetComponent<PrototypeEnemy>()).ToArray();
        string[] calculatorButtons = { "B01MissionL", "B02MissionR", "B03StufeL", "B04StufeR", "B05WaffeL", "B06WaffeR", "B07ArmorL", "B08ArmorR", "B09Item1L", "B10Item1R", "B11Item1U", "B12Item1D", "B13Item2L", "B14Item2R", "B15Item2U", "B16Item2D", "B17Robo1L", "B18Robo1R", "B19Robo2L", "B20Robo2R", "B21Robo3L", "B22Robo3R", "B23Robo4L", "B24Robo4R", "B25Robo5L", "B26Robo5R", "B27Robo6L", "B28Robo6R", "B29BossY", "B30BossN", "B31ChestL", "B32ChestR", "Calculate" };
        // Each button is named after the Calculator method it calls, with no argument; only
        // Calculate gets a label key.
        foreach (string b in calculatorButtons) Press(b, b == "Calculate" ? "UI_Calculator_Calculate" : null, calculator, b);
        Press("Back", "UI_Pause_End", cm, "DisplayMenu", 0);

        // Tutorial box
        menu = menus[11];
        place(11, new[] { "tutorialMessage", "tutorialPicture" });
        Press("Close", "UI_Tutorial_Close", cm, "HideTutorialBox");
        // Six text names for the tutorial box.
        cm.uITutorialTexts = new[] { "Tutorial11", "Tutorial12", "Tutorial13", "Tutorial14", "Tutorial15", "Tutorial16" };

        // About
        menu = menus[12];
        Ui.Label("Title", menu, "UI_About_Title");
        place(12, new[] { "traegerschaftBild" });
        // One sprite per language for the about picture.
        cm.traegerschaftDE = new Sprite("about de");
        cm.traegerschaftFR = new Sprite("about fr");
        cm.traegerschaftIT = new Sprite("about it");
        Press("Website", "UI_About_Website", cm, "GoToWebsite", Website);
        Press("Back", "UI_Pause_End", cm, "DisplayMenu", 0);

        // End screen
        menu = menus[13];
        Ui.Label("Title", menu, "UI_End_Title");
        EndScreen end = menu.gameObject.AddComponent<EndScreen>();
        Ui.Fill(end, menu);
        // Switching either repair toggle recalculates the end screen through SetValues.
        end.repairEquipToggle.onValueChanged.AddListener(v => end.SetValues());
        end.repairCostumeToggle.onValueChanged.AddListener(v => end.SetValues());
        // The end screen's tip box and its text belong to Canvasmanager.
        cm.tipObject = Ui.Node("tipObject", menu, false);
        cm.tipText = Ui.Label("tipText", cm.tipObject.transform);
        Press("EndEvening", "UI_End_Continue", end, "ButtonEndEvening");

        // Small shop
        menu = menus[14];
        Ui.Label("Title", menu, "UI_SmallShop_Title");
        SmallShopScreen small = menu.gameObject.AddComponent<SmallShopScreen>();
        // Three rows each of goods names, prices and counts, matching the three Buy buttons that
        // pass slots 0 to 2.
        Ui.Fill(small, menu, null, new Dictionary<string, int> { { "goodsNames", 3 }, { "goodsPrices", 3 }, { "goodsCounts", 3 } });
        for (int i = 0; i < 3; i++) Press("Buy" + i, "UI_Shop_Buy", small, "ButtonBuy", i);
        Press("Leave", "UI_SmallShop_Leave", small, "ButtonLeave");

        // Pause
        menu = menus[15];
        Ui.Label("Title", menu, "UI_Pause_Title");
        // Resume, Abort and End call the pause handling on Canvasmanager.
        Press("Resume", "UI_Pause_Resume", cm, "ClosePauseScreen");
        Press("Abort", "UI_Pause_Abort", cm, "AbortMission");
        Press("End", "UI_Pause_End", cm, "EndMission");

        // Everything else Canvasmanager reads: the hero panel, stingers, loading screen.
        GameObject heroPanel = Ui.Node("heroPanel", root.transform, false);
        // The hero panel's stat fields are created under it.
        foreach (string f in new[] { "heroLevel", "attackAmmount", "attackBar", "defenseAmmount", "defenseBar", "maxHealthAmmount", "maxHealthBar" }) at[f] = heroPanel.transform;
        cm.heroPanel = heroPanel;
        cm.bossStinger = Ui.Node("bossStinger", root.transform, false);
        foreach (string f in new[] { "bossBar0", "bossBar1", "bossBar2", "bossBar3", "bossBar4", "bossText1", "bossText2", "bossTexture", "bossNrs", "bossNames" }) at[f] = cm.bossStinger.transform;
        cm.workStinger = Ui.Node("workStinger", root.transform, false);
        foreach (string f in new[] { "workBar0", "workBar1", "workBar2", "workBar3", "workText", "workTexture", "learnTexture" }) at[f] = cm.workStinger.transform;
        cm.loadingScreen = Ui.Node("loadingScreen", root.transform, false);
        // Fills every remaining Canvasmanager field. gameMenuTexts gets 17 elements, one per
        // TextType value from 0 to 16, and the other lengths match the counts used above: ten
        // missions and bosses, six enemy kinds and four key cards.
        Ui.Fill(cm, root.transform, at, new Dictionary<string, int> {
            { "gameMenuTexts", 17 }, { "gameMenuBars", 3 }, { "allKeyCards", 4 }, { "missionButtonGraphics", 10 }, { "missionButtonLocks", 10 },
            { "missionSideHeroes", 3 }, { "allBossSprites", 10 }, { "missionSideMedals", 3 }, { "enemyAmmounts", 6 }, { "enemyGraphics", 6 },
            { "shopSideStats1", 10 }, { "shopSideStats2", 10 }, { "attackBar", 10 }, { "defenseBar", 10 }, { "maxHealthBar", 10 }, { "bossNrs", 10 }, { "bossNames", 10 } });
        // The HUD keeps health, gear, the clock and the quick slots; spending, income and repair costs sit on the detail panels.
        foreach (int i in new[] { 0, 1, 2 }) cm.gameMenuTexts[i].transform.SetParent(cm.detailPanel1.transform, false);
        // By TextType these are gained money and loot (3 to 6) and the gains from the last two
        // missions (10 and 11).
        foreach (int i in new[] { 3, 4, 5, 6, 10, 11 }) cm.gameMenuTexts[i].transform.SetParent(cm.detailPanel2.transform, false);
        // The two repair costs, 15 and 16, go to the weapon and armour detail panels.
        cm.gameMenuTexts[15].transform.SetParent(cm.detailWeaPanel.transform, false);
        cm.gameMenuTexts[16].transform.SetParent(cm.detailArmPanel.transform, false);
        foreach (int i in new[] { 0, 3 }) {
            // Texts 0 and 3 get the count-up effect; the other HUD counters are set directly.
            Effect_CountItUp count = cm.gameMenuTexts[i].gameObject.AddComponent<Effect_CountItUp>();
            count.theText = cm.gameMenuTexts[i];
        }
        // Key cards get their sprite and start hidden.
        foreach (Image card in cm.allKeyCards) {
            card.sprite = new Sprite("key card");
            card.gameObject.SetActive(false);
        }
        foreach (Image medal in cm.missionSideMedals) medal.sprite = new Sprite("medal");
        foreach (Image hero in cm.missionSideHeroes) hero.sprite = new Sprite("hero question mark");
        // Bosses 1 to 10 get a sprite each, and their numbers and names start hidden.
        for (int i = 0; i < 10; i++) {
            cm.allBossSprites[i].sprite = new Sprite("boss " + (i + 1));
            cm.bossNrs[i].SetActive(false);
            cm.bossNames[i].SetActive(false);
        }
        for (int i = 0; i < 6; i++) cm.enemyGraphics[i].sprite = new Sprite("enemy " + (i + 1));
        // The clock starts hidden.
        cm.clockObject.SetActive(false);

        // The 3D heroes of the menus and the bosses of the stinger (root objects that keep themselves), the planner's work scenes.
        GameObject heroMenu = new GameObject("HeroMenu");
        // HeroMenu is a root object outside the GUI root.
        heroMenu.AddComponent<HeroMenu>();
        cm.heroMenu = heroMenu;
        // Four menu-mode heroes. Game.Show's Looks reads heroes 0 and 1 as save slots 0 and 1.
        cm.menuHero = Enumerable.Range(0, 4).Select(i => Heroes.Player("menuHero" + i, heroMenu.transform, true).gameObject).ToArray();
        Camera heroCamera = Ui.Node("HeroCamera", heroMenu.transform).AddComponent<Camera>();
        foreach (GameObject h in cm.menuHero) {
            h.SetActive(false);
            // The capsule is raised one unit, and each hero gets the hero camera as its
            // ObjectRotator's ray camera.
            h.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            h.AddComponent<ObjectRotator>().rayCam = heroCamera;
        }
        // The boss shower is another root object, with ten boss nodes named Boss1 to Boss10 and a
        // camera that orbits the shower itself.
        BossShower shower = Ui.Node("BossShower", null).AddComponent<BossShower>();
        shower.bossCamera = Ui.Node("bossCamera", shower.transform, false);
        shower.bosses = Enumerable.Range(1, 10).Select(i => Ui.Node("Boss" + i, shower.transform, false)).ToArray();
        shower.bossCamera.AddComponent<MouseOrbitImproved>().target = shower.transform;
        Workcams cams = Ui.Node("Workcams", root.transform).AddComponent<Workcams>();
        // These are scenes 1, 2 and 3 of Workcams.SetCam.
        cams.parentVisual1 = Ui.Node("WindowCleaning", cams.transform, false);
        cams.parentVisual2 = Ui.Node("ChestnutStand", cams.transform, false);
        cams.parentVisual3 = Ui.Node("Desk", cams.transform, false);
    }

    static ShopButton ShopButton(Item item, Transform parent, Canvasmanager cm, int index) {
        GameObject go = Ui.Node("ShopButton " + item.myID, parent);
        // Each shop button gets a Button whose target graphic is an Image on the same object.
        ShopButton button = go.AddComponent<ShopButton>();
        button.myItemReference = item;
        button.theButton = go.AddComponent<Button>();
        button.theButton.targetGraphic = go.AddComponent<Image>();
        // Binds ClickAShopItem with the pool index, which Game.Click matches as "ClickAShopItem
        // i".
        Ui.Bind(button.theButton, cm, "ClickAShopItem", index);
        // Three state parents; the fields whose names start with available, bought and equiped go
        // under the matching one.
        button.availableParent = Ui.Node("availableParent", go.transform, false);
        button.boughtParent = Ui.Node("boughtParent", go.transform, false);
        button.equipedParent = Ui.Node("equipedParent", go.transform, false);
        Dictionary<string, Transform> at = new Dictionary<string, Transform>();
        foreach (string f in new[] { "availableItemVisual", "availableItemBackground", "availableItemName", "availableItemPrice", "lockedOverlay", "lockedText", "availabilityArray" }) at[f] = button.availableParent.transform;
        foreach (string f in new[] { "boughtItemVisual", "boughtItemBackground", "boughtItemName", "boughtDurabilityBar", "boughtDurabilityValue", "destroyedOverlay", "destroyedText" }) at[f] = button.boughtParent.transform;
        foreach (string f in new[] { "equipedItemVisual", "equipedItemBackground", "equipedItemName", "equipedDurabilityBar", "equipedDurabilityValue" }) at[f] = button.equipedParent.transform;
        // availabilityArray gets four elements.
        Ui.Fill(button, go.transform, at, new Dictionary<string, int> { { "availabilityArray", 4 } });
        button.durabilityBarMax = 100f;
        // theSelector comes from the Fill and starts hidden.
        button.theSelector.SetActive(false);
        return button;
    }

    static HistoryBar[] Bars(string name, Transform parent) {
        // Fifty bars for one history chart, each named with its index appended.
        HistoryBar[] bars = new HistoryBar[50];
        for (int i = 0; i < bars.Length; i++) {
            GameObject go = Ui.Node(name + i, parent);
            // Both pictures start at 10 by 100, and Game.Show reads their heights as the bar's
            // percentage.
            Ui.Picture("PositiveBar", go.transform).rectTransform.sizeDelta = new Vector2(10f, 100f);
            Ui.Picture("NegativeBar", go.transform).rectTransform.sizeDelta = new Vector2(10f, 100f);
            bars[i] = go.AddComponent<HistoryBar>();
        }
        return bars;
    }
}
