/*
 * Drives a canvas that persists across scene loads: it switches between numbered panels in
 * theMenus, fills them from the SaveGame and GameManager singletons, and handles button clicks for
 * character creation, mission choice, shopping, planning, history, the in-game HUD and key cards.
 * Awake keeps one canvas as instance, and Start fetches the singletons, captures the work stinger
 * layout and opens menus 7, 14 and 0 in that order. DisplayMenu is the central path: it runs setup
 * for the chosen number, shows only that panel, then may overlay a one-time tutorial recorded in
 * PlayerPrefs. Shop clicks share currentActiveItem, character screens share editingChara and the
 * look fields, and HeroActivator decides which 3D hero playerGraphics points at. Two coroutines
 * slide bars in and out for the boss and work stingers and restore the resting layout when they
 * finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Canvasmanager : MonoBehaviour {

    /// <summary>
    /// Set only in Awake, and only on the first object tagged GUI. AbortMission goes through it, so
    /// other scripts can reach the surviving canvas without a reference of their own.
    /// </summary>
    public static Canvasmanager instance { get; private set; }

    /// <summary>
    /// Overwritten in Start and again in UpdateCanvasReferences from GameManager.instance, so any
    /// value set in the Inspector is replaced. The HUD, exit and item methods call it without a
    /// null check; ShowTutorialBox is the only place that checks.
    /// </summary>
    public GameManager gm;
    /// <summary>
    /// Holds SaveGame.instance after Start. The code reaches the same object both through this
    /// field and through SaveGame.instance directly, so money, tier, item pool and save slots come
    /// from one place either way.
    /// </summary>
    public SaveGame shop;
    public HeroMenu hm;

    /// <summary>
    /// Indexed by the numbers passed to DisplayMenu. Entries 9, 11, 15, 16 and 17 are also switched
    /// directly: 11 is the tutorial box, 15 the pause screen, 16 and 17 the arrow bars shown with
    /// the planning tutorial. The array must therefore have at least 18 entries.
    /// </summary>
    public RectTransform[] theMenus;
    public Text[] menu1Texts;
    public Text[] menu2Texts;
    public Text[] menu3Texts;

    public int[] shopPrices;
    public string[] shopExtraText;
    public Text[] shopTextFields;
    public Image[] shopImages;
    public Button[] shopButtons;

    [Header("InGame Menu")]
    public Text[] gameMenuTexts;
    public Image[] gameMenuBars;
    /// <summary>
    /// Full bar heights for the HUD. Index 0 is health, 1 the weapon and 2 the armor, matching
    /// gameMenuBars. SetGameMenuText scales each bar to its fraction of this height.
    /// </summary>
    public float[] gameMenuBarsMaxSizes;

    public GameObject detailPanel1;
    public GameObject detailPanel2;

    public Button itemButton1;
    public Button itemButton2;
    public Image itemButton1Graphic;
    public Image itemButton2Graphic;
    public Text item1Description;
    public Text item2Description;

    public GameObject detailWeaPanel;
    public GameObject detailArmPanel;

    public GameObject warning_Time;
    public GameObject warning_Health;
    public GameObject warning_Weapon;
    public GameObject warning_Armor;

    public GameObject clockObject;

    public GameObject tutorialSkipObject;

    /// <summary>
    /// Each slot is free while its GameObject is inactive. ShowAKeyCard fills the first free slot
    /// with a color, and UseAKeyCard frees the first slot whose color matches exactly.
    /// </summary>
    public Image[] allKeyCards;

    [Header("CharaSelectMenu")]
    public Button infoButton;

    [Header("CharaMaker")]    
    public Text selectButton1Text;
    public Text selectButton2Text;
    public GameObject charaMaker;    
    /// <summary>
    /// Save slot (0 or 1) that the creator writes to. The planning menu, AbortShop and
    /// SaveCharaCreation also check it to decide which slot's hero and button text to show.
    /// </summary>
    private int editingChara;
    private int selectedChara;
    /// <summary>
    /// Gender 0 is male and 1 female, as set by ClickACreatorButton. These three look values are
    /// passed as they are to CreateACharacter.
    /// </summary>
    private int currentGenderMaleFemale;
    /// <summary>
    /// Stays within 0 to numberOfHairstyles - 1 through the wrap-around in ClickACreatorButton.
    /// </summary>
    private int currentHairStyle;
    /// <summary>
    /// Stays within 0 to numberOfSkinTones - 1 through the same wrap-around.
    /// </summary>
    private int currentSkinTone;
    
    [Header("MissionSelecter")]
    public Text missionCurrentMoney;    
    /// <summary>
    /// Set to tier - 1 by InitializeMissionMap and to the clicked index by ClickMissionButton.
    /// DisplayMenu(4) passes it to SelectAMissionForBuilding before the shop is filled.
    /// </summary>
    public int currentActiveMission;
    public Text missionHelpsterTier;
    public Text missionMedallien;
    public Text missionBesucht;
    public Button[] missionButtons;
    public GameObject[] missionButtonGraphics;
    public GameObject[] missionButtonLocks;
    public Image selectedBlinker;

    [Header("MissionSideMenu")]
    public GameObject missionSideMenu;
    public Text missionSideHeader;
    public Image[] missionSideHeroes;
    public Image[] allBossSprites;
    public Image[] missionSideMedals;
    public Text[] enemyAmmounts;
    public Image[] enemyGraphics;
    public Text missionSideBelohnung;

    [Header("NewShop")]
    public Text shopCurrentMoney;

    /// <summary>
    /// Lets ClickAShopItem tell a second click on the open item, which closes the side bar, from a
    /// first click, which opens it.
    /// </summary>
    private bool sideIsOpen = false;

    /// <summary>
    /// InitializeShop refreshes every entry. ClickAShopItem refreshes only the entries whose
    /// myItemReference is the clicked item, compared by reference.
    /// </summary>
    public ShopButton[] allButtons;

    public GameObject weaponsPanel;
    public GameObject armorPanel;
    public GameObject smoothiePanel;
    public GameObject vanityPanel;
    
    [Header("ShopSideMenu")]
    public GameObject shopSideMenu;
    public Text shopSideHeader;
    public Text shopSideDescription;
    public Text shopSideStats1Name;
    public Text shopSideStats1Value;
    public Image[] shopSideStats1;
    public Text shopSideStats2Text;
    public Image[] shopSideStats2;
    public Text shopSideRepairCost;
    public Image shopSideItemView;
    public Image shopSideItemBackground;
    public Image shopSideBuyButton;
    public Button shopSideBuyButtonScript;
    public Image shopSideRepairButton;
    public Button shopSideRepairButtonScript;
    public Image shopSideEquipButton;
    public Button shopSideEquipButtonScript;
    public Text shopSidePriceTotal;
    public Text shopSideRepairTotal;
    public Text shopSideAct;

    /// <summary>
    /// Receives the stat names, values and bar counts that InitializeItemSideBar works out for each
    /// item type.
    /// </summary>
    public ItemSidebar sideDetails;

    [Header("MyHero Panel")]
    public GameObject heroPanel;
    public Text heroLevel;
    public Text attackAmmount;
    public Image[] attackBar;
    public Text defenseAmmount;
    public Image[] defenseBar;
    public Text maxHealthAmmount;
    public Image[] maxHealthBar;

    [Header("DailyPlanning")]
    public Text notenSchnittText;
    public Image notenSchnittProgress;
    public Text notenSchnittDeadline;
    public Text nebenJobText;
    public Image nebenJobProgress;
    public Text stundenSatz;

    [Header("Colors")]
    public ColorBlock equipedColor;
    public ColorBlock boughtColor;
    public ColorBlock availableColor;
    public ColorBlock unavailableColor;

    AudioSource menuSound;
    /// <summary>
    /// Filled in Start from this object's AudioSource components in component order. ActionSound
    /// indexes it with 0 or 1, so at least two sources are needed.
    /// </summary>
    AudioSource[] sourceArray;

    [Header("Hero 3D Display")]
    public GameObject[] menuHero;
    /// <summary>
    /// Rebound by HeroActivator for versions 0 to 3. TempSaveCreation and ShopCharaUpdate
    /// reinitialize whichever hero it points at, so the right hero has to be activated first.
    /// </summary>
    public PlayerGraphicsManager playerGraphics;
    public GameObject heroMenu;

    [Header("Endscreen Tips")]
    public GameObject tipObject;
    public Text tipText;

    [Header("Loading Screen")]
    public GameObject loadingScreen;

    [Header("Tutorial Screen")]
    public Text tutorialMessage;
    public Image tutorialPicture;
    /// <summary>
    /// Read at indexes 0 to 5 by DisplayMenu, so at least six entries are needed even though the
    /// localized text replaces what is read.
    /// </summary>
    public string[] uITutorialTexts;

    [Header("HistoryScreen")]
    public Text historyPlayedMissions;
    public Text historyEnemyTotal;
    public Text historyBossTotal;
    public Text historyJobTotal;
    public Text historyChestTotal;

    public Text scaleOfRenditeMax;
    public Text scaleOfRenditeMin;

    public Text scaleOfKontoMax;
    public Text scaleOfKontoMin;

    /// <summary>
    /// Filled from the last element backwards by SetUpHistoryScreen. It needs at least as many bars
    /// as LoadHistory returns entries.
    /// </summary>
    public HistoryBar[] historyKontoBalken;
    public HistoryBar[] historyRenditeBalken;

    /// <summary>
    /// Each needs a child named "Button01", found by name, whose Image and Button show whether an
    /// entry has a tip.
    /// </summary>
    public Image[] historyButtons;
    private int[] historyButtonIndex = new int[50];
    /// <summary>
    /// Slot passed to SetUpHistoryScreen, or -1 when neither slot has a save. ActivateAHistoryText
    /// loads its tips from this slot, so tips match the bars on screen.
    /// </summary>
    private int currentHistoryLoad;
    
    public GameObject historyTipObject;
    public Text historyTipText;

    /// <summary>
    /// Fixed scales: they are passed to every HistoryBar.ShowANumber call and printed as the axis
    /// labels, so values outside these bounds are left to HistoryBar to handle.
    /// </summary>
    private float maxKonto = 1000;
    private float minKonto = -500;
    private float maxRendite = 100;
    private float minRendite = -50;

    [Header("About Screen")]
    public Image traegerschaftBild;
    public Sprite traegerschaftDE;
    public Sprite traegerschaftFR;
    public Sprite traegerschaftIT;

    [Header("BossStinger")]
    public GameObject bossStinger;
    public Image bossBar0;
    public Image bossBar1;
    public Image bossBar2;
    public Image bossBar3;
    public Image bossBar4;
    public Text bossText1;
    public Text bossText2;
    public Image bossTexture;
    /// <summary>
    /// Layout size of the boss picture, read at the start of each boss stinger. It stays zero until
    /// the first run, which bossStingerAborter uses to tell whether any layout is known.
    /// </summary>
    private Vector2 bossSize;
    /// <summary>
    /// Resting x positions of the boss bars and texts, read at the start of each boss stinger and
    /// used to restore them afterwards.
    /// </summary>
    private float bar1endPosition;
    private float bar2endPosition;
    private float bar3endPosition;
    private float bar4endPosition;
    private float text1EndPosition;
    private float text2EndPosition;

    /// <summary>
    /// Parallel to bossNames and indexed with bossnr - 1. The loop that hides them uses
    /// bossNrs.Length for both, so bossNames needs at least as many entries.
    /// </summary>
    public GameObject[] bossNrs;
    public GameObject[] bossNames;

    [Header("WorkStinger")]
    public GameObject workStinger;
    public Image workBar0;
    public Image workBar1;
    public Image workBar2;
    public Image workBar3;
    public Text workText;
    public Image workTexture;
    public Image learnTexture;
    /// <summary>
    /// Captured once in Start, unlike the boss positions, which are re-read on every run.
    /// </summary>
    private float workBar1endPosition;
    private float workBar2endPosition;
    private float workBar3endPosition;

    
    /// <summary>
    /// Buttons pass the int value of these names to ClickACreatorButton, so the order 0 to 5 is
    /// part of the contract with the scene.
    /// </summary>
    public enum CharaMakerButton {
        male,
        female,
        hairminus,
        hairplus,
        skinminus,
        skinplus,
    };
    /// <summary>
    /// These values are also indexes into theMenus, so the panels for gameplay, the exit question
    /// and the end screen must sit at 5, 6 and 13.
    /// </summary>
    public enum MenuType { game = 5, walkexit = 6, endscreen = 13 };

    /// <summary>
    /// Upper bounds for the wrap-around in ClickACreatorButton; valid styles are 0 to 4 and tones 0
    /// to 3.
    /// </summary>
    private int numberOfHairstyles = 5;
    private int numberOfSkinTones = 4;    
    /// <summary>
    /// Index into shop.itempool. It stays 99 until an item is clicked, and the buy, repair and
    /// equip handlers index itempool with it, so they rely on an item having been clicked first.
    /// </summary>
    private int currentActiveItem = 99;

    /// <summary>
    /// A duplicate GUI object destroys itself and leaves instance on the persistent one.
    /// </summary>
    void Awake () {
        MoPub.reportApplicationOpen(null);
        // Keeps the device display on while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // More than one object tagged GUI means a persistent canvas already exists from an earlier
        // scene, so this copy removes itself.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("GUI");
        if (objs.Length > 1) {
            Destroy(this.gameObject);
        } else instance = this;
    }

	// Use this for initialization
	void Start () {
        // The canvas survives scene loads, so every menu and stinger keeps its state across
        // levels.
        DontDestroyOnLoad(this.gameObject);
        // Fetched in Start because every Awake of the scene's objects runs before any Start, so by
        // now the other singletons have set their instance.
        gm = GameManager.instance;
        shop = SaveGame.instance;
        hm = HeroMenu.instance;

        // The work stinger's end positions are taken once here, before any animation moves the
        // bars away from their resting place.
        workBar0.rectTransform.sizeDelta = new Vector2(0, workBar0.rectTransform.sizeDelta.y);
        // Bars 1 to 3 span the full screen width so they cover the screen when slid in; bar 0
        // starts at zero width and grows.
        workBar1.rectTransform.sizeDelta = new Vector2(Screen.width, workBar1.rectTransform.sizeDelta.y);
        workBar2.rectTransform.sizeDelta = new Vector2(Screen.width, workBar2.rectTransform.sizeDelta.y);
        workBar3.rectTransform.sizeDelta = new Vector2(Screen.width, workBar3.rectTransform.sizeDelta.y);

        workBar1endPosition = workBar1.rectTransform.anchoredPosition.x;
        workBar2endPosition = workBar2.rectTransform.anchoredPosition.x;
        workBar3endPosition = workBar3.rectTransform.anchoredPosition.x;

        // The history and small-shop menus are opened once at start, before the main menu, so
        // their setup code runs before the player reaches them. The history tutorial this shows
        // is hidden again at once, so it still counts as unseen.
        bool historyTutorialSeen = PlayerPrefs.HasKey("SeenUITutorial5");
        DisplayMenu(7);
        DisplayMenu(14);
        if (!historyTutorialSeen) PlayerPrefs.DeleteKey("SeenUITutorial5");

        // Shown last, so the main menu is the panel left visible once DisplayMenu has hidden the
        // others.
        DisplayMenu(0);

        // Sound index 0 is played for buy and repair, index 1 for equip, so the component order on
        // this object matters.
        sourceArray = this.GetComponents<AudioSource>();
	}

    void Update() {
        if(Input.GetKeyDown(KeyCode.M)) {
        }
    }

    #region Menus
    /// <summary>
    /// Runs the setup for the chosen menu, then hides every entry in theMenus and shows the one at
    /// menunr, so menunr has to be a valid index there.
    /// </summary>
    public void DisplayMenu(int menunr) {
        // Setup runs before the panels are switched, so the new panel's contents are filled when
        // it appears. The exit question, options, 10 and 14 need no extra setup.
        switch (menunr) {
            //show main menu
            case 0:                
                // The main menu hides every 3D hero (version 5) but keeps the hero stage itself
                // active.
                HeroActivator(5);
                heroMenu.SetActive(true);
                HideHeroPanel();
                break;
            //show character selection
            case Canvaselements.MENU_SELECTOR:
                // The hero stat panel belongs to the mission map and the shop, so it is hidden on
                // the selection and creator screens.
                HideHeroPanel();
                DisplayCharacterChooser();
                break;
            //show character creator
            case 2:
                HideHeroPanel();

                break;
            //show mission selector
            case 3:
                heroMenu.SetActive(true);
                HeroActivator(5);
                // The map is filled before the hero panel shows, so money, tier and medal counts
                // are current when the menu appears.
                InitializeMissionMap();
                ShowHeroPanel();


                break;
            //show new Shopping menu
            case 4:
                // The item pool is built for the chosen mission before InitializeShop refreshes
                // the buttons from it.
                shop.SelectAMissionForBuilding(currentActiveMission);
                // A value of zero means nothing has been recorded since SwitchToLevel(2) cleared
                // it, so the money on the first shop visit is kept and later visits in the same
                // round leave it alone.
                if(SaveGame.instance.MoneyLastMission == 0) {
                    SaveGame.instance.MoneyLastMission = shop.playermoney;
                }
                HideItemSideBar();
                InitializeShop();
                // Version 3 shows the shop hero and rebinds playerGraphics to it.
                HeroActivator(3);
                break;
            //show gameplay
            case (int)MenuType.game:
                // The 3D hero stage is switched off during play so it does not show behind the
                // HUD.
                heroMenu.SetActive(false);
                break;
            //show exit question
            case (int)MenuType.walkexit:
                break;
            //show History screen
            case 7:
                // The history screen shows slot 0 if it has a save, otherwise slot 1, and -1 when
                // neither does.
                int historySlot = -1;
                if(shop.HasPlayerSave(0)) {
                    historySlot = 0;
                } else if(shop.HasPlayerSave(1)) {
                    historySlot = 1;
                }
                
                SetUpHistoryScreen(historySlot);
                break;
            //show options screen
            case 8:
                break;
            //show planning menu
            case 9:                
                // Records the money left as the player leaves the shop for planning.
                SaveGame.instance.MoneyAfterShopping = shop.playermoney;
                // Only the hero of the slot being edited is shown. When both slots have saves, the
                // check below replaces it with the pair view (version 4).
                if(shop.HasPlayerSave(0) || shop.HasPlayerSave(1)) {
                    if(shop.HasPlayerSave(0) && editingChara == 0) {
                        selectButton1Text.text = shop.playertier.ToString("HERO 1 WÄHLEN");
                        HeroActivator(0);
                    }
                    if(shop.HasPlayerSave(1) && editingChara == 1) {
                        selectButton2Text.text = shop.playertier.ToString("HERO 2 WÄHLEN");
                        HeroActivator(1);
                    }
                }
                if(shop.HasPlayerSave(0) && shop.HasPlayerSave(1)) {
                    HeroActivator(4);
                }
                
                HideHeroPanel();
                // The stat panel is hidden before the schedule is filled, so only the planning
                // values show.
                SetUpScheduleScreen();
                break;
            case 10:

                break;
            //replaced by  Tutorial system
            case 11:
                heroMenu.SetActive(false);
                break;
            case 12:
                heroMenu.SetActive(false);
                // Picks the sponsor picture by language code. Codes other than de, fr and it fall
                // back to the de sprite, and a missing sprite leaves the current image in place.
                switch(Localization.LocalizationManager.GetLanguage()) {
                    case "de":
                        if(traegerschaftDE != null) {
                            traegerschaftBild.sprite = traegerschaftDE;
                        }
                        break;
                    case "fr":
                        if(traegerschaftFR != null) {
                            traegerschaftBild.sprite = traegerschaftFR;
                        }
                        break;
                    case "it":
                        if(traegerschaftIT != null) {
                            traegerschaftBild.sprite = traegerschaftIT;
                        }
                        break;
                    default:
                        if(traegerschaftDE != null) {
                            traegerschaftBild.sprite = traegerschaftDE;
                        }
                        break;
                }

                break;
            case (int)MenuType.endscreen:
                heroMenu.SetActive(false);
                break;
            case 14:
                
                break;
        }
        //set selected menu
        for (int i = 0; i < theMenus.Length; i++) {
            theMenus[i].gameObject.SetActive(false);
        }
        theMenus[menunr].gameObject.SetActive(true);

        //check if tutorial has to appear
        switch(menunr) {
            case 3:
                // Mission map uses key 0 and text Tutorial11; the shop, planning, gameplay, exit
                // and history menus use keys 1, 2, 3, 4 and 5 with Tutorial12 to Tutorial16.
                if(!PlayerPrefs.HasKey("SeenUITutorial0")) {
                    // The text from uITutorialTexts is overwritten by the localized string right
                    // away; only the localized text is shown.
                    string displayedString = uITutorialTexts[0].Replace("\\n", "\n");
                    displayedString = Localization.LocalizationManager.getLocalizedString("Tutorial11", "---").Replace("\\n", "\n");
                    ShowTutorialInMenu(displayedString);
                    PlayerPrefs.SetInt("SeenUITutorial0", 1);
                }
                break;
            case 4:
                if(!PlayerPrefs.HasKey("SeenUITutorial1")) {
                    string displayedString = uITutorialTexts[1].Replace("\\n", "\n");
                    displayedString = Localization.LocalizationManager.getLocalizedString("Tutorial12", "---").Replace("\\n", "\n");
                    ShowTutorialInMenu(displayedString);
                    PlayerPrefs.SetInt("SeenUITutorial1", 1);
                }
                break;
            case (int)MenuType.game:
                // The gameplay tutorial waits until the tutorial level has been played once and is
                // skipped while level 3 is loaded.
                if(!PlayerPrefs.HasKey("SeenUITutorial3") && (PlayerPrefs.GetInt("HasPlayedTutorial") == 1) && (Application.loadedLevel != 3)) {
                    string displayedString = uITutorialTexts[3].Replace("\\n", "\n");
                    displayedString = Localization.LocalizationManager.getLocalizedString("Tutorial14", "---").Replace("\\n", "\n");
                    ShowTutorialInMenu(displayedString);
                    PlayerPrefs.SetInt("SeenUITutorial3", 1);
                }
                break;
            case (int)MenuType.walkexit:
                if(!PlayerPrefs.HasKey("SeenUITutorial4")) {
                    string displayedString = uITutorialTexts[4].Replace("\\n", "\n");
                    displayedString = Localization.LocalizationManager.getLocalizedString("Tutorial15", "---").Replace("\\n", "\n");
                    ShowTutorialInMenu(displayedString);
                    PlayerPrefs.SetInt("SeenUITutorial4", 1);
                }
                break;
            case 7:
                if(!PlayerPrefs.HasKey("SeenUITutorial5")) {
                    string displayedString = uITutorialTexts[5].Replace("\\n", "\n");
                    displayedString = Localization.LocalizationManager.getLocalizedString("Tutorial16", "---").Replace("\\n", "\n");
                    ShowTutorialInMenu(displayedString);
                    PlayerPrefs.SetInt("SeenUITutorial5", 1);
                }
                break;
            case 9:
                if(!PlayerPrefs.HasKey("SeenUITutorial2")) {
                    string displayedString = uITutorialTexts[2].Replace("\\n", "\n");
                    displayedString = Localization.LocalizationManager.getLocalizedString("Tutorial13", "---").Replace("\\n", "\n");
                    ShowTutorialInMenu(displayedString);
                    //also show navigation bar for Arrows
                    theMenus[16].gameObject.SetActive(true);
                    theMenus[17].gameObject.SetActive(true);
                    PlayerPrefs.SetInt("SeenUITutorial2", 1);
                }
                break;
        }

    }

    /// <summary>
    /// Greys out the info button when neither slot has a save and sets each select button to the
    /// load or create label. With two saves, LoadFromSlot(1) runs last, so slot 1's data is the one
    /// left loaded in SaveGame.
    /// </summary>
    void DisplayCharacterChooser() {
        if(!shop.HasPlayerSave(0) && !shop.HasPlayerSave(1)) {
            // The button is darkened to 0.2 grey and made non-interactive together, so it both
            // looks and acts disabled.
            infoButton.image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            infoButton.interactable = false;
        } else {
            infoButton.image.color = new Color(1f, 1f, 1f, 1f);
            infoButton.interactable = true;
        }

        if(shop.HasPlayerSave(0)) {
            selectButton1Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
            // The "#" placeholder in the localized label is replaced by the slot number, here 1.
            this.selectButton1Text.text = selectButton1Text.text.Replace("#", "1");
            // The slot is loaded before HeroActivator, which reinitializes that hero's graphics
            // through ShopCharaUpdate.
            shop.LoadFromSlot(0);
            HeroActivator(0);
        } else {
            selectButton1Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button5", "---");
        }
        if(shop.HasPlayerSave(1)) {
            selectButton2Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
            this.selectButton2Text.text = selectButton2Text.text.Replace("#", "2");
            shop.LoadFromSlot(1);
            HeroActivator(1);
        } else {
            selectButton2Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button5", "---");
        }
        if(shop.HasPlayerSave(0) && shop.HasPlayerSave(1)) {
            // With both saves the pair view replaces the single hero shown by the second check.
            HeroActivator(4);
        }
        heroMenu.SetActive(true);

    }

    /// <summary>
    /// The menu is switched and the loading screen shown before the scene load, and the loading
    /// screen is hidden again 0.3 s after the new level arrives.
    /// </summary>
    public void SwitchToLevel(int levelnr) {
        // The loading screen appears first, so it covers the menu switch and the scene load;
        // OnLevelWasLoaded hides it again.
        ActivateLoadingScreen();

        switch (levelnr) {
            case 0:
                DisplayMenu(0);
                break;
            case Canvaselements.LEVEL_TUNE:
                DisplayMenu((int)MenuType.game);
                theMenus[9].gameObject.SetActive(false);
                // A mission shows the clock and hides the tutorial skip button; level 3 below does
                // the reverse.
                clockObject.SetActive(true);
                tutorialSkipObject.SetActive(false);

                // The game is started before Application.LoadLevel is called, right after the HUD
                // has been shown.
                gm.StartGame();
                break;
            case 2:
                DisplayMenu(3);
                break;
            case 3:
                DisplayMenu((int)MenuType.game);
                theMenus[9].gameObject.SetActive(false);
                clockObject.SetActive(false);
                tutorialSkipObject.SetActive(true);

                gm.StartGame();
                break;

            default:
                
                break;
        }
        // Called after the menu switch, so the panel for the new level is already active when the
        // load begins.
        Application.LoadLevel(levelnr);

        //reset intro menu for return
        if(levelnr == 2) {

            // Going back to the mission map clears the money counters for this round, so the next
            // shop visit records MoneyLastMission again.
            SaveGame.instance.MoneyLastMission = 0;
            SaveGame.instance.SpentInShop = 0;
            SaveGame.instance.MoneyAfterShopping = 0;

            // The hero view is rebuilt for the map: both heroes when both slots have saves,
            // otherwise the one for the slot being edited, with its select button text refreshed.
            if(shop.HasPlayerSave(0) && shop.HasPlayerSave(1)) {
                HeroActivator(4);
            } else if(shop.HasPlayerSave(0) || shop.HasPlayerSave(1)) {
                if(shop.HasPlayerSave(0) && editingChara == 0) {
                    selectButton1Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
                    this.selectButton1Text.text = selectButton1Text.text.Replace("#", "1");

                    HeroActivator(0);
                }
                if(shop.HasPlayerSave(1) && editingChara == 1) {
                    selectButton2Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
                    this.selectButton2Text.text = selectButton2Text.text.Replace("#", "2");
                    HeroActivator(1);
                }
            }
        }
    }

    /// <summary>
    /// The short delay keeps the loading screen up until the new scene has had time to draw.
    /// </summary>
    public void OnLevelWasLoaded(int level) {
        // Invoke finds the method by its name, so DeactivateLoadingScreen must keep that exact
        // name.
        Invoke("DeactivateLoadingScreen", 0.3f);
    }

    /// <summary>
    /// Refreshes only gm; shop and hm keep the references taken in Start.
    /// </summary>
    public void UpdateCanvasReferences() {
        gm = GameManager.instance;
    }
    #endregion

    #region GameplayMenus

    public void CloseGameMenu() {
        // Both exit paths hand the decision to GameManager; this method changes no UI itself.
        gm.BackToGame();
    }
    public void GoHomeElevator() {
    }
    public void GoHomeExit() {
        gm.RegisterExitConfirmation();
    }
    public void GoHomeTimeout() {
    }

    public void EndMission() {
        // The game is saved before going back to level 0, which also shows the main menu.
        gm.SaveAndQuit();
        SwitchToLevel(0);
    }

    public void SkipTutorial() {
        // The tutorial stops taking confirmations before the level switch, and level 2 also resets
        // the round's money counters.
        TutorialManager.instance.acceptsconfirms = false;
        SwitchToLevel(2);
    }

    #endregion

    /// <summary>
    /// The item button stays active while the returned stack is at least 1 and is greyed out at
    /// zero.
    /// </summary>
    public void UseAnItem(int itemnr) {
        // gm.UseItem returns the stack left after use. Only item numbers 1 and 2 have buttons; any
        // other number changes nothing here.
        int itemStack = gm.UseItem(itemnr);
        if(itemStack >= 1) {
            if(itemnr == 1) {
                itemButton1.interactable = true;
                itemButton1.image.color = new Color(1f, 1f, 1f, 1f);
            } else if(itemnr == 2) {
                itemButton2.interactable = true;
                itemButton2.image.color = new Color(1f, 1f, 1f, 1f);
            }
        } else {
            if(itemnr == 1) {
                itemButton1.interactable = false;
                itemButton1.image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            } else if(itemnr == 2) {
                itemButton2.interactable = false;
                itemButton2.image.color = new Color(0.2f, 0.2f, 0.2f, 1f);

            }
        }
    }
    public void UseASmoothie() {

    }

    public void QuitGame() {
        Application.Quit();
    }

    #region Character Creation

    /// <summary>
    /// An existing save goes to the tutorial level the first time on this device, otherwise to the
    /// mission map; an empty slot starts the character creator.
    /// </summary>
    public void SelectCharaSlot(int charaSlot) {
        // The slot is loaded before the save check, so SaveGame holds this slot's data whichever
        // branch follows.
        shop.LoadFromSlot(charaSlot);
        if(shop.HasPlayerSave(charaSlot)) {
            // The flag is set after SwitchToLevel(3), so DisplayMenu(game) still sees it unset and
            // skips the gameplay tutorial on this first run.
            if(PlayerPrefs.GetInt("HasPlayedTutorial") != 1) {
                SwitchToLevel(3);
                PlayerPrefs.SetInt("HasPlayedTutorial", 1);
            } else {
                selectedChara = charaSlot;
                editingChara = charaSlot;
                currentGenderMaleFemale = shop.characterMaleFemale[charaSlot];
                // These reads cross-assign: hair styles go into currentSkinTone and skin colors
                // into currentHairStyle.
                currentSkinTone = shop.characterHairStyles[charaSlot];
                currentHairStyle = shop.characterSkinColors[charaSlot];
                // The look fields are filled from the save before the mission map opens, so a
                // later creator session starts from them.
                DisplayMenu(3);
            }
        } else {
            // A new save is created at once with default looks, so the creator has a character to
            // show and to save over.
            shop.SetPlayerSaves(charaSlot);
            currentGenderMaleFemale = 0;
            currentHairStyle = 0;
            currentSkinTone = 0;
            // Version 2 binds playerGraphics to the creator hero, which TempSaveCreation needs
            // before it calls DoInitialize.
            HeroActivator(2);
            InitializeCharaCreator(charaSlot);
            TempSaveCreation();
        }
    }

    public void InitializeCharaCreator(int charaSlot) {
        editingChara = charaSlot;
        charaMaker.SetActive(true);
    }

    /// <summary>
    /// Hair and skin buttons wrap around, so stepping down from 0 gives the last style and stepping
    /// up from the last gives 0.
    /// </summary>
    public void ClickACreatorButton(int myButton) {
        // Only the look fields change here; the look is written to the save by CreateACharacter in
        // TempSaveCreation or SaveCharaCreation.
        switch (myButton) {
            case (int)CharaMakerButton.male:
                currentGenderMaleFemale = 0;
                break;
            case (int)CharaMakerButton.female:
                currentGenderMaleFemale = 1;
                break;
            case (int)CharaMakerButton.hairminus:
                if(currentHairStyle > 0) {
                    currentHairStyle--;
                } else {
                    // With 5 hairstyles, hairminus at 0 gives 4 and hairplus at 4 gives 0; with 4
                    // skin tones, skinminus at 0 gives 3.
                    currentHairStyle = numberOfHairstyles - 1;
                }
                break;
            case (int)CharaMakerButton.hairplus:
                if(currentHairStyle < numberOfHairstyles - 1) {
                    currentHairStyle++;
                } else {
                    currentHairStyle = 0;
                }
                break;
            case (int)CharaMakerButton.skinminus:
                if(currentSkinTone > 0) {
                    currentSkinTone--;
                } else {
                    currentSkinTone = numberOfSkinTones - 1;
                }
                break;
            case (int)CharaMakerButton.skinplus:
                if(currentSkinTone < numberOfSkinTones - 1) {
                    currentSkinTone++;
                } else {
                    currentSkinTone = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Cancelling deletes the save made when the slot was picked and resets the editing slot to 0.
    /// </summary>
    public void AbortCharaCreation() {
        // The reset uses editingChara, so it runs before the slot is set back to 0.
        shop.ResetPlayerSaves(editingChara);
        editingChara = 0;
        currentGenderMaleFemale = 0;
        currentHairStyle = 0;
        currentSkinTone = 0;
        // The chooser is redrawn after the reset, so the cancelled slot shows its create label
        // again.
        DisplayCharacterChooser();
        charaMaker.SetActive(false);
    }

    /// <summary>
    /// Restores the select-button label and hero view for the edited slot after leaving the shop,
    /// and shows both heroes when both slots have saves.
    /// </summary>
    public void AbortShop() {
        if(shop.HasPlayerSave(0) && editingChara == 0) {
            selectButton1Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
            this.selectButton1Text.text = selectButton1Text.text.Replace("#", "1");

            HeroActivator(0);
        }
        if(shop.HasPlayerSave(1) && editingChara == 1) {
            selectButton2Text.text = shop.playertier.ToString("CHARACTER 2");
            selectButton2Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
            this.selectButton2Text.text = selectButton2Text.text.Replace("#", "2");
            HeroActivator(1);
        }
        if(shop.HasPlayerSave(0) && shop.HasPlayerSave(1)) {
            HeroActivator(4);
        }
    }

    /// <summary>
    /// Versions 0 to 3 show one hero and bind playerGraphics to it, 4 shows both slot heroes, and 5
    /// hides them all.
    /// </summary>
    public void HeroActivator(int heroVersion) {
        // Every hero is hidden first, so at most the requested hero or pair is visible.
        for (int i = 0; i < menuHero.Length; i++) {
            menuHero[i].gameObject.SetActive(false);
        }
        if(heroVersion != 5) {
            
            if(heroVersion != 4) {
                // Versions 0 to 3 must be valid indexes in menuHero. playerGraphics is rebound to
                // the shown hero before ShopCharaUpdate reinitializes it.
                menuHero[heroVersion].SetActive(true);
                playerGraphics = menuHero[heroVersion].GetComponent<PlayerGraphicsManager>();
                ShopCharaUpdate();
            } else if(heroVersion == 4) {
                // The pair view leaves playerGraphics on whatever hero it pointed at before.
                menuHero[0].SetActive(true);
                menuHero[1].SetActive(true);
            }
        }
    }

    public void TempSaveCreation() {
        // Writes the current look into the slot being edited, so the preview and the save stay in
        // step while the creator is open.
        shop.CreateACharacter(editingChara, currentGenderMaleFemale, currentHairStyle, currentSkinTone);
        // playerGraphics must already point at the hero being edited, which HeroActivator(2) sets
        // up before this is called.
        playerGraphics.DoInitialize();
    }
    public void ShopCharaUpdate() {
        // Reinitializes the hero playerGraphics points at; HeroActivator decides which one that
        // is.
        playerGraphics.DoInitialize();
    }

    /// <summary>
    /// Writes the final look, closes the creator, shows the matching hero or the pair, and returns
    /// to character selection.
    /// </summary>
    public void SaveCharaCreation() {
        shop.CreateACharacter(editingChara, currentGenderMaleFemale, currentHairStyle, currentSkinTone);
        
        charaMaker.SetActive(false);
        // Only one of the two branches runs: slot 0 is checked first, then slot 1.
        if(shop.HasPlayerSave(0) && editingChara == 0) {
            selectButton1Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
            this.selectButton1Text.text = selectButton1Text.text.Replace("#", "1");

            HeroActivator(0);
        } else if(shop.HasPlayerSave(1) && editingChara == 1) {
            selectButton2Text.text = Localization.LocalizationManager.getLocalizedString("M2_1_Select_Button6", "---");
            this.selectButton2Text.text = selectButton2Text.text.Replace("#", "2");
            HeroActivator(1);
        }
        if(shop.HasPlayerSave(0) && shop.HasPlayerSave(1)) {
            HeroActivator(4);
        }
        DisplayMenu(Canvaselements.MENU_SELECTOR);
    }
    #endregion CharaCreation

    #region Missions Selection

    /// <summary>
    /// Missions below the player tier are unlocked and the highest unlocked one is preselected, so
    /// a tier of 0 leads to index -1.
    /// </summary>
    public void InitializeMissionMap() {
        // Concatenating with string.Empty turns the money value into its text.
        missionCurrentMoney.text = string.Empty + shop.playermoney;

        missionHelpsterTier.text = Localization.LocalizationManager.getLocalizedString("M3_1_LevelSelect_Desc1", "---") + " " + shop.playertier;

        // The medal total adds up the medals of every mission; ToString("00") pads it, so 7 shows
        // as "07".
        int medalCount = 0;

        for (int i = 0; i < shop.missionmedals.Length; i++) {
            medalCount += shop.missionmedals[i];
        }

        missionMedallien.text = Localization.LocalizationManager.getLocalizedString("M3_1_LevelSelect_Desc3", "---") + " " + medalCount.ToString("00");
        missionBesucht.text = Localization.LocalizationManager.getLocalizedString("M3_1_LevelSelect_Desc2", "---") + " " + shop.playthrough.ToString("00");

        // A button counts as unlocked when its index is below the tier, so tier 3 unlocks missions
        // 0, 1 and 2 and locks the rest.
        for(int i = 0; i < missionButtons.Length; i++) {
            if(i < shop.playertier) {
                missionButtons[i].enabled = true;
                missionButtonGraphics[i].SetActive(true);
                missionButtonLocks[i].SetActive(false);
            } else {
                missionButtons[i].enabled = false;
                missionButtonGraphics[i].SetActive(false);
                missionButtonLocks[i].SetActive(true);
            }
        }
        currentActiveMission = shop.playertier - 1;
        InitializeMissionSide(shop.playertier -1);
    }

    public void InitializeMissionSide(int missionNr) {
        //show questionmarks instead of heroes
        missionSideMenu.SetActive(true);
        // Missions are shown counted from 1, so index 0 appears as mission 1.
        missionSideHeader.text = Localization.LocalizationManager.getLocalizedString("M3_1_LevelSelect_Title3", "---") + " " + (missionNr + 1);
        for (int i = 0; i < missionSideHeroes.Length; i++) {
            // i is never below 0, so every hero slot takes the faded question-mark look.
            if(i < 0) {
                missionSideHeroes[i].enabled = true;
                missionSideHeroes[i].color = new Color(1, 1, 1, 1f);
            } else {
                missionSideHeroes[i].enabled = true;
                missionSideHeroes[i].color = new Color(1, 1, 1, 0.2f);
            }
        }

        // Only the boss sprite at missionNr stays enabled; all others are turned off.
        for (int i = 0; i < allBossSprites.Length; i++) {
            if (i == missionNr) {
                allBossSprites[i].enabled = true;
            } else {
                allBossSprites[i].enabled = false;
            }
        }

        for (int i = 0; i < missionSideMedals.Length; i++) {
            // Medals earned in this mission are drawn solid; the rest stay faded at 0.2 alpha.
            if(i < shop.missionmedals[missionNr]) {
                missionSideMedals[i].enabled = true;
                missionSideMedals[i].color = new Color(1, 1, 1, 1f);
            } else {
                missionSideMedals[i].enabled = true;
                missionSideMedals[i].color = new Color(1, 1, 1, 0.2f);
            }
        }

        for (int i = 0; i < enemyAmmounts.Length; i++) {
            // Enemy counts are padded to two digits, so 3 shows as "03".
            enemyAmmounts[i].text = FactSheet.GetEnemyAmmountInMissionbyType(missionNr, i).ToString("00");
            // Enemy types missing from the mission are faded rather than hidden, so the icon row
            // keeps its layout.
            if(FactSheet.GetEnemyAmmountInMissionbyType(missionNr, i) == 0) {
                enemyGraphics[i].color = new Color(1, 1, 1, 0.2f);
            } else {
                enemyGraphics[i].color = new Color(1, 1, 1, 1);
            }
        }

        //Position selector
        selectedBlinker.transform.position = missionButtonGraphics[missionNr].GetComponent<RectTransform>().position;

        // The reward depends on the medals already earned in this mission and is shown followed by
        // ".-".
        missionSideBelohnung.text = FactSheet.GetBossRewardInMissionbyMedals(missionNr, shop.missionmedals[missionNr]) + ".-";
        

    }

    public void ClickMissionButton(int mission) {
        // Stored so that opening the shop builds the item pool for this mission.
        currentActiveMission = mission;
        InitializeMissionSide(mission);
        
    }

    public void ClickMissionSelectButton() {
        // Opens the shop panel, which reads currentActiveMission.
        DisplayMenu(4);
    }
    #endregion

    #region New Shopping Menu

    public void InitializeShop() {
        // Updated on every refresh, so the recorded value follows the money as the player buys and
        // repairs.
        SaveGame.instance.MoneyAfterShopping = shop.playermoney;
        shopCurrentMoney.text = string.Empty + shop.playermoney;

        for (int i = 0; i < allButtons.Length; i++) {
            allButtons[i].Refresh();
                
        }
        // The stat panel is redrawn with the shop because buying and equipping change the player's
        // values.
        ShowHeroPanel();
    }

    public void ClickAShopItem(int itemnr) {
        // Clicking the item that is already open closes the side bar, so one button toggles it.
        if(this.currentActiveItem == itemnr && sideIsOpen) {
            HideItemSideBar();
        } else {
            this.currentActiveItem = itemnr;
            // Hidden and Locked items open no side bar but still become currentActiveItem. New,
            // Used and Equiped items also refresh the whole shop.
            switch (shop.itempool[itemnr].MyShopStatus) {
                case Item.ItemShopStatus.Hidden:
                    break;
                case Item.ItemShopStatus.Locked:
                    break;
                case Item.ItemShopStatus.Buyable:
                    InitializeItemSideBar(shop.itempool[itemnr]);
                    break;
                case Item.ItemShopStatus.New:
                case Item.ItemShopStatus.Used:
                    InitializeItemSideBar(shop.itempool[itemnr]);
                    InitializeShop();
                    break;
                case Item.ItemShopStatus.Destroyed:
                    InitializeItemSideBar(shop.itempool[itemnr]);
                    break;
                case Item.ItemShopStatus.Equiped:
                    InitializeItemSideBar(shop.itempool[itemnr]);
                    InitializeShop();
                    break;
            }
            // Afterwards only the buttons showing this item are refreshed, compared by reference.
            for (int i = 0; i < allButtons.Length; i++) {
                if(this.shop.itempool[itemnr] == allButtons[i].myItemReference) {
                    allButtons[i].Refresh();
                }

            }
        }
        

    }

    public void SwitchATab(int toTab) {
        // All four panels are hidden first; tab numbers 1 to 4 then show one, and any other number
        // leaves all hidden.
        weaponsPanel.SetActive(false);
        armorPanel.SetActive(false);
        smoothiePanel.SetActive(false);
        vanityPanel.SetActive(false);
        switch (toTab) {

            case 1:
                weaponsPanel.SetActive(true);
                break;
            case 2:
                armorPanel.SetActive(true);
                break;
            case 3:
                smoothiePanel.SetActive(true);
                break;
            case 4:
                vanityPanel.SetActive(true);
                break;
        }
    }

    public void ClickABuyButton() {
        
        // The buy is allowed only when the money covers the default price; the side bar and money
        // text refresh either way.
        if (shop.playermoney >= shop.itempool[currentActiveItem].defaultPrice) {
            // The item is bought by its ID, and sound 0 plays only when a purchase went through.
            shop.BuyAnItem(shop.itempool[currentActiveItem].myID);
            ActionSound(0);
        } else {
        }

        InitializeItemSideBar(shop.itempool[currentActiveItem]);
        // The recorded money and the money text are updated after either branch, so they match
        // SaveGame even when nothing was bought.
        SaveGame.instance.MoneyAfterShopping = shop.playermoney;
        shopCurrentMoney.text = string.Empty + shop.playermoney;
        ShowHeroPanel();
        InitializeShop();
    }

    public void ClickARepairButton() {

        // No price check is done here; the sound plays whatever RepairAnItem does.
        shop.RepairAnItem(shop.itempool[currentActiveItem].myID);
        ActionSound(0);
        InitializeItemSideBar(shop.itempool[currentActiveItem]);
        ShowHeroPanel();
        InitializeShop();
        
    }

    public void ClickAnEquipButton() {

        // Consumables go to the consumable slots through their own call; all other item types go
        // through EquipAnItem.
        if (shop.itempool[currentActiveItem].myType == Item.ItemType.Consumable) {
            shop.EquipAConsumable(shop.itempool[currentActiveItem].myID);
        } else {
            shop.EquipAnItem(shop.itempool[currentActiveItem].myID);
        }
        ActionSound(1);
        // The side bar is filled again before it may be hidden, so for consumables it shows the
        // new equip state.
        InitializeItemSideBar(shop.itempool[currentActiveItem]);
        ShowHeroPanel();
        // After equipping, the side bar closes for gear but stays open for consumables so more can
        // be equipped.
        if(shop.itempool[currentActiveItem].myType != Item.ItemType.Consumable) {
            HideItemSideBar();
        }

        InitializeShop();
        

    }

    public void InitializeItemSideBar(Item theItem) {
        shopSideMenu.SetActive(true);

        // The item's ID is also its localization key for the header.
        shopSideHeader.text = Localization.LocalizationManager.getLocalizedString(theItem.myID, "---");

        // Weapons show their ATK modifier and armor its DEF modifier; both share the durability
        // and sell-value layout. Consumables show their itemTime, and vanity items only a
        // description.
        switch (theItem.myType) {
            case Item.ItemType.Weapon:
                shopSideDescription.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Title3", "---");

                string shopSideStats1NameText = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc7", "---");

                string shopSideStats2NameText = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc2", "---");
                // How many uses the item lasts at full durability, so a max durability of 100 with
                // a use cost of 20 gives 5.
                int durabilityCount = Mathf.RoundToInt(theItem.maxDurability * 1f / (theItem.durabilityUse * 1f));
                // The maxDurability terms cancel, so this is the bar length over the use cost;
                // with 10 segments and a use cost of 20 it rounds 0.5 to 0.
                int visualBar = Mathf.RoundToInt((shopSideStats2.Length * 1f / (theItem.maxDurability * 1f)) * (theItem.maxDurability * 1f / (theItem.durabilityUse * 1f)));
                string sellItemText = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc3", "---");
                // Sell value is half the default price, rounded, so a price of 75 shows 38.
                int sellValue = Mathf.RoundToInt(theItem.defaultPrice * 0.5f);
                sideDetails.SetUpWeaponOrArmor(shopSideStats1NameText, theItem.abilityATKmod, shopSideStats2NameText, durabilityCount, visualBar, sellItemText, sellValue);

                break;
            case Item.ItemType.Armor:
                shopSideDescription.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Title2", "---");

                string shopSideStats1NameTextArm = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc1", "---");

                string shopSideStats2NameTextArm = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc2", "---");
                // Same count as for weapons: a max durability of 100 with a use cost of 25 gives 4
                // uses.
                int durabilityCountArm = Mathf.RoundToInt(theItem.maxDurability * 1f / (theItem.durabilityUse * 1f));
                int visualBarArm = Mathf.RoundToInt((shopSideStats2.Length * 1f / (theItem.maxDurability * 1f)) * (theItem.maxDurability * 1f / (theItem.durabilityUse * 1f)));
                string sellItemTextArm = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc3", "---");
                int sellValueArm = Mathf.RoundToInt(theItem.defaultPrice * 0.5f);
                sideDetails.SetUpWeaponOrArmor(shopSideStats1NameTextArm, theItem.abilityDEFmod, shopSideStats2NameTextArm, durabilityCountArm, visualBarArm, sellItemTextArm, sellValueArm);

                break;
            case Item.ItemType.Consumable:
                shopSideDescription.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Title4", "---");

                string shopSideItem = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc10", "---");

                string shopSideItemCurrent = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc_Now", "---");
                
                // The item's itemTime is passed as the current value shown under the
                // M3_2_Shop_Desc_Now label.
                int shopSideItemNow = theItem.itemTime;

                // The description key is the item ID with "_DESC" added.
                string shopsideitemdesc = Localization.LocalizationManager.getLocalizedString(theItem.myID +"_DESC", "---");

                sideDetails.SetUpItem(shopSideItem, shopSideItemNow, shopSideItemCurrent, shopsideitemdesc);

                break;

            case Item.ItemType.Vanity:
                shopSideDescription.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Title5", "---");

                string shopsidevanitydesc = Localization.LocalizationManager.getLocalizedString(theItem.myID + "_DESC", "---");
                sideDetails.SetUpVanity(shopsidevanitydesc);


                break;
        }

        shopSideItemView.sprite = theItem.myShopVisual;

        // The side panel is opened only for visible, unlocked items, so the Hidden and Locked
        // branches just log.
        switch (theItem.MyShopStatus) {
            case Item.ItemShopStatus.Hidden:
                Debug.Log("MISTAKE: STATE MACHINE SHOULD NOT SHOW SIDEPANELS FOR HIDDEN ITEMS");
                break;
            case Item.ItemShopStatus.Locked:
                Debug.Log("MISTAKE: STATE MACHINE SHOULD NOT SHOW SIDEPANELS FOR LOCKED ITEMS");
                break;
            case Item.ItemShopStatus.Buyable:
                // Buttons are shown as enabled with alpha 1 and disabled with alpha 0.2, and each
                // Button component is switched together with its image. A buyable item allows only
                // buying, at its default price.
                shopSideBuyButton.color = new Color(1, 1, 1, 1f);
                shopSideBuyButtonScript.enabled = true;

                shopSideRepairButton.color = new Color(1, 1, 1, 0.2f);
                shopSideRepairButtonScript.enabled = false;

                shopSideEquipButton.color = new Color(1, 1, 1, 0.2f);
                shopSideEquipButtonScript.enabled = false;

                shopSidePriceTotal.text = string.Empty + theItem.defaultPrice + ".-";
                shopSideRepairTotal.text = "--";
                shopSideAct.text = "--";
                break;
            case Item.ItemShopStatus.New:
                // Non-consumables can be bought only once; consumables stay buyable until their
                // stack reaches maxAmmount.
                if(theItem.myType != Item.ItemType.Consumable || theItem.ammount >= theItem.maxAmmount) {
                    shopSideBuyButton.color = new Color(1, 1, 1, 0.2f);
                    shopSideBuyButtonScript.enabled = false;
                } else if(theItem.myType == Item.ItemType.Consumable && theItem.ammount < theItem.maxAmmount) {
                    shopSideBuyButton.color = new Color(1, 1, 1, 1f);
                    shopSideBuyButtonScript.enabled = true;
                }                
                shopSideRepairButton.color = new Color(1, 1, 1, 0.2f);
                shopSideRepairButtonScript.enabled = false;

                // An owned new item can be equipped but not repaired.
                shopSideEquipButton.color = new Color(1, 1, 1, 1f);
                shopSideEquipButtonScript.enabled = true;

                shopSideRepairTotal.text = "--";

                if(theItem.myType != Item.ItemType.Consumable) {
                    shopSidePriceTotal.text = "--";
                    shopSideAct.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc6", "---");
                } else {
                    shopSidePriceTotal.text = string.Empty + theItem.defaultPrice + ".-";
                    shopSideAct.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc6", "---");
                }
                break;
            case Item.ItemShopStatus.Used:
                
                if(theItem.myType != Item.ItemType.Consumable || theItem.ammount >= theItem.maxAmmount) {
                    shopSideBuyButton.color = new Color(1, 1, 1, 0.2f);
                    shopSideBuyButtonScript.enabled = false;
                } else if(theItem.myType == Item.ItemType.Consumable && theItem.ammount < theItem.maxAmmount) {
                    shopSideBuyButton.color = new Color(1, 1, 1, 1f);
                    shopSideBuyButtonScript.enabled = true;
                }

                // A used item can be repaired and equipped; its repair cost comes from SaveGame.
                shopSideRepairButton.color = new Color(1, 1, 1, 1f);
                shopSideRepairButtonScript.enabled = true;

                shopSideEquipButton.color = new Color(1, 1, 1, 1f);
                shopSideEquipButtonScript.enabled = true;

                shopSideRepairTotal.text = SaveGame.instance.GetRepairCost(theItem.myID) + ".-";

                if(theItem.myType != Item.ItemType.Consumable) {
                    shopSidePriceTotal.text = "--";
                    shopSideAct.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc6", "---");
                } else {
                    shopSidePriceTotal.text = string.Empty + theItem.defaultPrice + ".-";
                    shopSideAct.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc6", "---");
                }
                break;
            case Item.ItemShopStatus.Destroyed:
                // A destroyed item can only be repaired; buying and equipping are switched off.
                shopSideBuyButton.color = new Color(1, 1, 1, 0.2f);
                shopSideBuyButtonScript.enabled = false;

                shopSideRepairButton.color = new Color(1, 1, 1, 1f);
                shopSideRepairButtonScript.enabled = true;

                shopSideEquipButton.color = new Color(1, 1, 1, 0.2f);
                shopSideEquipButtonScript.enabled = false;

                shopSidePriceTotal.text = "--";
                shopSideRepairTotal.text = SaveGame.instance.GetRepairCost(theItem.myID) + ".-";
                shopSideAct.text = "--";
                break;
            case Item.ItemShopStatus.Equiped:
                if(theItem.myType != Item.ItemType.Consumable || theItem.ammount >= theItem.maxAmmount) {
                    shopSideBuyButton.color = new Color(1, 1, 1, 0.2f);
                    shopSideBuyButtonScript.enabled = false;
                } else if(theItem.myType == Item.ItemType.Consumable && theItem.ammount < theItem.maxAmmount) {
                    shopSideBuyButton.color = new Color(1, 1, 1, 1f);
                    shopSideBuyButtonScript.enabled = true;
                }

                // A fully durable equipped item has nothing to repair, so the repair button and
                // cost are blanked.
                if(theItem.curDurability >= theItem.maxDurability) {
                    shopSideRepairButton.color = new Color(1, 1, 1, 0.2f);
                    shopSideRepairTotal.text = "--";
                    shopSideRepairButtonScript.enabled = false;
                } else {
                    shopSideRepairButton.color = new Color(1, 1, 1, 1f);
                    shopSideRepairTotal.text = SaveGame.instance.GetRepairCost(theItem.myID) + ".-";
                    shopSideRepairButtonScript.enabled = true;
                }

                // An equipped item cannot be equipped again, so the equip button is faded.
                shopSideEquipButton.color = new Color(1, 1, 1, 0.2f);
                shopSideEquipButtonScript.enabled = false;

                if(theItem.myType != Item.ItemType.Consumable) {
                    shopSidePriceTotal.text = "--";
                    shopSideAct.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc11", "---");
                } else {
                    shopSidePriceTotal.text = string.Empty + theItem.defaultPrice + ".-";
                    shopSideAct.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc11", "---");
                }
                break;
        }
        // Set at the end for every status, including the logged Hidden and Locked cases.
        sideIsOpen = true;
    }

    public void HideItemSideBar() {
        // Clearing sideIsOpen lets the next click on any item open the side bar again.
        shopSideMenu.SetActive(false);
        sideIsOpen = false;
    }

    public void ShowHeroPanel() {
        heroPanel.SetActive(true);

        // The level is padded to two digits, so 5 shows as "05".
        heroLevel.text = shop.playerlvl.ToString("00");

        attackAmmount.text = shop.PlayerATK.ToString("00");
        // The first PlayerATK segments are drawn solid and the rest at 0.4 alpha, so ATK 3 with 10
        // segments gives 3 solid and 7 faded.
        for (int i = 0; i < attackBar.Length; i++) {
            if(i < shop.PlayerATK) {
                attackBar[i].enabled = true;
                attackBar[i].color = new Color(1, 1, 1, 1f);
            } else {
                attackBar[i].enabled = true;
                attackBar[i].color = new Color(1, 1, 1, 0.4f);
            }
        }

        defenseAmmount.text = shop.PlayerDef.ToString("00");
        for (int i = 0; i < defenseBar.Length; i++) {
            if(i < shop.PlayerDef) {
                defenseBar[i].enabled = true;
                defenseBar[i].color = new Color(1, 1, 1, 1f);
            } else {
                defenseBar[i].enabled = true;
                defenseBar[i].color = new Color(1, 1, 1, 0.4f);
            }
        }

        maxHealthAmmount.text = shop.PlayerMaxHP.ToString("00");
        for (int i = 0; i < maxHealthBar.Length; i++) {
            // Max health counts in tens here, so 50 max HP fills five segments.
            if(i < shop.PlayerMaxHP / 10) {
                maxHealthBar[i].enabled = true;
                maxHealthBar[i].color = new Color(1, 1, 1, 1f);
            } else {
                maxHealthBar[i].enabled = true;
                maxHealthBar[i].color = new Color(1, 1, 1, 0.4f);
            }
        }
    }

    public void HideHeroPanel() {
        heroPanel.SetActive(false);
    }

    public void ShowTutorialBox(string message) {
        // Opens the tutorial box and, when a GameManager exists, tells it that a tutorial is
        // showing.
        theMenus[11].gameObject.SetActive(true);
        if(gm!= null) {
            gm.ShowATutorial();
        }
        tutorialMessage.text = message;

    }
    public void HideTutorialBox() {
        // On level 3 the tutorial window and GameManager are told to close it as well; both
        // branches hide the box and the two arrow bars.
        if(Application.loadedLevel != 3) {
            theMenus[11].gameObject.SetActive(false);
            theMenus[16].gameObject.SetActive(false);
            theMenus[17].gameObject.SetActive(false);
        } else {
            TutorialManager.instance.CloseTutorialWindow();
            gm.HideATutorial();
            theMenus[11].gameObject.SetActive(false);
            theMenus[16].gameObject.SetActive(false);
            theMenus[17].gameObject.SetActive(false);
        }
    }

    public void ShowTutorialInMenu(string message) {
        // Unlike ShowTutorialBox, this does not notify GameManager, so it suits menus outside
        // gameplay.
        theMenus[11].gameObject.SetActive(true);
        tutorialMessage.text = message;
    }

    //Show planning screen
    public void SetUpScheduleScreen() {
        float notenValue = SaveGame.instance.Grades;
        float[] jobValues = SaveGame.instance.JobLevels;

        //determine progress in mandatory class
        float decimalPlace = ((SaveGame.instance.Grades * 2f) - (Mathf.Floor(SaveGame.instance.Grades * 2f)));
        notenSchnittProgress.rectTransform.sizeDelta = new Vector2(172 * decimalPlace, notenSchnittProgress.rectTransform.sizeDelta.y);
        //eleminate the ability of having 5.75 when displaying on UI
        if(notenValue == 6f) {
            // At exactly 6 the fraction above is 0, which would draw an empty bar, so it is drawn
            // full.
            notenSchnittProgress.rectTransform.sizeDelta = new Vector2(172, notenSchnittProgress.rectTransform.sizeDelta.y);
        }
        //determine progress in additional tasks, tying it together with mandatory
        int sideJobToLookAt = 0;
        // Grades choose the label, deadline and side job: 5.5 or more uses job 2 and 24:00, 5 to
        // 5.5 uses job 1 and 23:00, 4.5 to 5 uses job 1 and 22:00, and lower grades use job 0 and
        // 22:00.
        if(notenValue >= 6f) {
            notenSchnittText.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label9", "---");
            notenSchnittDeadline.text = "24:00";

            nebenJobText.text = string.Empty + Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label3", "---");
            sideJobToLookAt = 2;
        } else if(notenValue >= 5.5f) {
            notenSchnittText.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label8", "---");
            notenSchnittDeadline.text = "24:00";

            nebenJobText.text = string.Empty + Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label3", "---");
            sideJobToLookAt = 2;
        } else if(notenValue >= 5f) {
            notenSchnittText.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label7", "---");
            notenSchnittDeadline.text = "23:00";

            nebenJobText.text = string.Empty + Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label2", "---");
            sideJobToLookAt = 1;
        } else if(notenValue >= 4.5f) {
            notenSchnittText.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label6", "---");
            notenSchnittDeadline.text = "22:00";

            nebenJobText.text = string.Empty + Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label2", "---");
            sideJobToLookAt = 1;
        } else if(notenValue >= 4f) {
            notenSchnittText.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label5", "---");
            notenSchnittDeadline.text = "22:00";

            nebenJobText.text = string.Empty + Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label1", "---");
        } else {
            notenSchnittText.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label4", "---");
            notenSchnittDeadline.text = "22:00";

            nebenJobText.text = string.Empty + Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label1", "---");
        }

        //get current jobvalue
        int shouldBe = 1;

        // The loop starts at 1, so shouldBe stays 1 until the job value reaches WorkHours[1].
        // Reaching WorkHours[i] sets it to i + 1, capped at the array length; meeting WorkHours[2]
        // but not WorkHours[3] gives 3.
        for (int i = 1; i < FactSheet.WorkHours.Length; i++) {
            if (jobValues[sideJobToLookAt] >= FactSheet.WorkHours[i]) {
                shouldBe = Mathf.Min(i + 1, FactSheet.WorkHours.Length);
            }
        }

        // Once shouldBe reaches the array length there is no next threshold to divide by, so the
        // bar is drawn full.
        if(shouldBe >= FactSheet.WorkHours.Length) {
            nebenJobProgress.rectTransform.sizeDelta = new Vector2(172, nebenJobProgress.rectTransform.sizeDelta.y);
        } else {
            // Fraction of the next threshold already earned; with a threshold of 20 and a job
            // value of 10 the bar is 86 of 172 wide.
            float percentage = 1f / (FactSheet.WorkHours[shouldBe]) * jobValues[sideJobToLookAt];
            nebenJobProgress.rectTransform.sizeDelta = new Vector2(172 * percentage, nebenJobProgress.rectTransform.sizeDelta.y);
        }
        // The hourly rate grows by half the base rate per step, so a base rate of 10 at shouldBe 2
        // shows 10 + 10 * 1.0 = 20.
        stundenSatz.text = (FactSheet.WorkRates[sideJobToLookAt] + FactSheet.WorkRates[sideJobToLookAt] * (shouldBe * 0.5f)).ToString("00");
    }

    public void SetUpHistoryScreen(int saveslot) {
        // Stored so that ActivateAHistoryText reads tips from the same slot the bars were drawn
        // from.
        currentHistoryLoad = saveslot;
        // These totals come from SaveGame's current data, not from the saveslot argument.
        historyPlayedMissions.text = SaveGame.instance.HistoryPlayedMissions + "x";
        historyEnemyTotal.text = SaveGame.instance.HistoryMoneyEnemies + "";
        historyJobTotal.text = SaveGame.instance.HistoryMoneyJob + ""; 
        historyChestTotal.text = SaveGame.instance.HistoryMoneyChests + "";
        
        string[] history = new string[50];
        // The new array is replaced by what LoadHistory returns, so the loop length is set by that
        // result.
        history = SaveGame.instance.LoadHistory(saveslot);
        
        // The axis labels show the fixed scales used for every bar.
        scaleOfRenditeMax.text = this.maxRendite + "";
        scaleOfRenditeMin.text = this.minRendite + "";
        
        scaleOfKontoMax.text = this.maxKonto + "";
        scaleOfKontoMin.text = this.minKonto + "";

        // History entries are read oldest-last, so entry i fills the bar counted from the end of
        // each bar array.
        for (int i = 0; i < history.Length; i++) {
            string[] separated = new string[5];
            // Each entry is split on '/' into return, balance and an optional tip; parts that are
            // missing or fail to parse show as 0.
            separated = history[i].Split('/');
            if(separated.Length > 0) {
                int renditenValue = 0;
                int.TryParse(separated[0], out renditenValue);
                historyRenditeBalken[historyRenditeBalken.Length - 1 - i].ShowANumber(renditenValue, maxRendite, minRendite);
            } else {
                historyRenditeBalken[historyRenditeBalken.Length - 1 - i].ShowANumber(0, maxRendite, minRendite);
            }
            if(separated.Length > 1) {
                int kontoValue = 0;
                int.TryParse(separated[1], out kontoValue);
                historyKontoBalken[historyKontoBalken.Length - 1 - i].ShowANumber(kontoValue, maxKonto, minKonto);
            } else {
                historyKontoBalken[historyKontoBalken.Length - 1 - i].ShowANumber(0, maxKonto, minKonto);
            }
            // The small button is drawn only when a tip is present; without one it is made fully
            // transparent.
            if(separated.Length > 2) {
                // Entries with text in the third part get a visible button; ActivateAHistoryText
                // later shows that text.
                if(separated[2] != string.Empty && separated[2] != null) {
                    historyButtons[historyButtons.Length - 1 - i].transform.Find("Button01").gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    historyButtons[historyButtons.Length - 1 - i].transform.Find("Button01").gameObject.GetComponent<Button>().interactable = true;
                } else {
                    historyButtons[historyButtons.Length - 1 - i].transform.Find("Button01").gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                    historyButtons[historyButtons.Length - 1 - i].transform.Find("Button01").gameObject.GetComponent<Button>().interactable = true;
                }
            } else {
                historyButtons[historyButtons.Length - 1 - i].transform.Find("Button01").gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                historyButtons[historyButtons.Length - 1 - i].transform.Find("Button01").gameObject.GetComponent<Button>().interactable = true;
            }
            
        }
    }

    /// <summary>
    /// mynumber is the history entry index, not the button position; bar position Length - 1 - i
    /// shows entry i.
    /// </summary>
    public void ActivateAHistoryText(int mynumber) {
        string[] history = new string[50];
        history = SaveGame.instance.LoadHistory(currentHistoryLoad);
        string[] separated = new string[5];
        // History is loaded again for each click from currentHistoryLoad, so the tip matches the
        // slot the screen was set up with.
        separated = history[mynumber].Split('/');
        // The tip is shown only when the entry's third part holds text.
        if(separated.Length >= 3){
            if(separated[2] != string.Empty && separated[2] != null) {
                historyTipObject.SetActive(true);
                historyTipText.text = separated[2];
            } else {
                historyTipObject.SetActive(false);
            }
        } else {
            historyTipObject.SetActive(false);
        }
    }

    /// <summary>
    /// A coroutine that slides four bars in from alternate sides, grows the boss picture, holds
    /// until endTime, then reverses everything over the last half second.
    /// </summary>
    public IEnumerator AnimateBossStinger(int bossnr) {
        // The work stinger is hidden first, so the two stingers do not overlap.
        workStinger.SetActive(false);
        bossStinger.SetActive(true);

        // The run lasts 4 s and the exit begins at 3.5 s, so everything leaves over the last 0.5
        // s.
        float animationTime = 4f;
        float endTime = 3.5f;

        // The boss picture's layout size is kept so it can grow from zero back up to it.
        bossSize = bossTexture.rectTransform.sizeDelta;

        // Bar 0 starts at zero width and the sliding bars at full screen width, ready to slide in
        // from off-screen.
        bossBar0.rectTransform.sizeDelta = new Vector2(0, bossBar0.rectTransform.sizeDelta.y);
        bossBar1.rectTransform.sizeDelta = new Vector2(Screen.width, bossBar1.rectTransform.sizeDelta.y);
        bossBar2.rectTransform.sizeDelta = new Vector2(Screen.width, bossBar2.rectTransform.sizeDelta.y);
        bossBar3.rectTransform.sizeDelta = new Vector2(Screen.width, bossBar3.rectTransform.sizeDelta.y);
        bossBar4.rectTransform.sizeDelta = new Vector2(Screen.width, bossBar4.rectTransform.sizeDelta.y);

        bossTexture.rectTransform.sizeDelta = new Vector2(0, 0);

        // Bars alternate sides: 1 and 3 come from the right, 2 and 4 from the left, and on exit
        // they leave toward the same side.
        float bar1xOffset = Screen.width;
        float bar2xOffset = -Screen.width;
        float bar3xOffset = Screen.width;
        float bar4xOffset = -Screen.width;

        float bar0delay = 0f;
        float bar1delay = 0.0f;
        float bar2delay = 0.10f;
        float bar3delay = 0.20f;
        float bar4delay = 0.30f;
        float bossDelay = 0.20f;

        // Each bar arrives at delay plus duration, so bar 4 is in place at 0.3 + 1.0 = 1.3 s.
        float bar0duration = 1.4f;
        float bar1duration = 0.7f;
        float bar2duration = 0.8f;
        float bar3duration = 0.9f;
        float bar4duration = 1.0f;
        float bossDuration = 0.5f;

        // Resting positions are read before any bar is moved, so the stinger must not start while
        // another run of it has bars off-screen.
        bar1endPosition = bossBar1.rectTransform.anchoredPosition.x;
        bar2endPosition = bossBar2.rectTransform.anchoredPosition.x;
        bar3endPosition = bossBar3.rectTransform.anchoredPosition.x;
        bar4endPosition = bossBar4.rectTransform.anchoredPosition.x;

        text1EndPosition = bossText1.rectTransform.anchoredPosition.x;
        text2EndPosition = bossText2.rectTransform.anchoredPosition.x;
        // BossShower is told which boss to show before the animation starts.
        BossShower.instance.ShowABoss(bossnr);
        for (int i = 0; i < bossNrs.Length; i++) {
            bossNrs[i].SetActive(false);
            bossNames[i].SetActive(false);
        }
        // bossnr counts from 1, so it is shifted to pick the matching number and name objects.
        bossNrs[bossnr-1].SetActive(true);
        bossNames[bossnr-1].SetActive(true);
        float timer = 0f;
        while (timer < animationTime) {
            // Bar 0 widens across bar0duration, stays full, then shrinks to zero between endTime
            // and animationTime.
            if (timer < bar0duration + bar0delay) {
                // Bar 0 reaches full width at 1.4 s; at 0.7 s it is half the screen wide.
                float percentage = 1f / bar0duration * (timer);
                bossBar0.rectTransform.sizeDelta = new Vector2(percentage * Screen.width, bossBar0.rectTransform.sizeDelta.y);
            } else if (timer > endTime) {
                // At 3.75 s this gives (3.75 - 3.5) / 0.5 = 0.5, so bar 0 is back to half width.
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                bossBar0.rectTransform.sizeDelta = new Vector2((1 - percentage) * Screen.width, bossBar0.rectTransform.sizeDelta.y);
            } else {
                bossBar0.rectTransform.sizeDelta = new Vector2(Screen.width, bossBar0.rectTransform.sizeDelta.y);
            }
            if (timer < bar1duration + bar1delay) {
                // Each sliding bar starts one full screen width away and reaches its resting place
                // after its delay plus duration; for bar 2 at 0.5 s that is (0.8 - 0.4) / 0.8 =
                // 0.5 of a width still to travel.
                float percentage = 1f / bar1duration * (Mathf.Max(0, bar1duration - (timer - bar1delay)));
                bossBar1.rectTransform.anchoredPosition = new Vector2(bar1endPosition + percentage * bar1xOffset, bossBar1.rectTransform.anchoredPosition.y);
            } else if (timer > endTime) {
                // On exit the bar moves from its resting place back out by up to a full screen
                // width, reaching it at 4 s.
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                bossBar1.rectTransform.anchoredPosition = new Vector2(bar1endPosition + percentage * bar1xOffset, bossBar1.rectTransform.anchoredPosition.y);
            } else {
                bossBar1.rectTransform.anchoredPosition = new Vector2(bar1endPosition, bossBar1.rectTransform.anchoredPosition.y);
            }

            if (timer < bar2duration + bar2delay) {
                float percentage = 1f / bar2duration * (Mathf.Max(0, bar2duration - (timer - bar2delay)));
                bossBar2.rectTransform.anchoredPosition = new Vector2(bar2endPosition + percentage * bar2xOffset, bossBar2.rectTransform.anchoredPosition.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                bossBar2.rectTransform.anchoredPosition = new Vector2(bar2endPosition + percentage * bar2xOffset, bossBar2.rectTransform.anchoredPosition.y);
            } else {
                bossBar2.rectTransform.anchoredPosition = new Vector2(bar2endPosition, bossBar2.rectTransform.anchoredPosition.y);
            }

            if (timer < bar3duration + bar3delay) {
                float percentage = 1f / bar3duration * (Mathf.Max(0, bar3duration - (timer - bar3delay)));
                bossBar3.rectTransform.anchoredPosition = new Vector2(bar3endPosition + percentage * bar3xOffset, bossBar3.rectTransform.anchoredPosition.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                bossBar3.rectTransform.anchoredPosition = new Vector2(bar3endPosition + percentage * bar3xOffset, bossBar3.rectTransform.anchoredPosition.y);
            } else {
                bossBar3.rectTransform.anchoredPosition = new Vector2(bar3endPosition, bossBar3.rectTransform.anchoredPosition.y);
            }

            if (timer < bar4duration + bar4delay) {
                float percentage = 1f / bar4duration * (Mathf.Max(0, bar4duration - (timer - bar4delay)));
                bossBar4.rectTransform.anchoredPosition = new Vector2(bar4endPosition + percentage * bar4xOffset, bossBar4.rectTransform.anchoredPosition.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                bossBar4.rectTransform.anchoredPosition = new Vector2(bar4endPosition + percentage * bar4xOffset, bossBar4.rectTransform.anchoredPosition.y);
            } else {
                bossBar4.rectTransform.anchoredPosition = new Vector2(bar4endPosition, bossBar4.rectTransform.anchoredPosition.y);
            }
        //texture appears
            if (timer < bossDuration + bossDelay) {
                // The picture stays at zero size for bossDelay and then grows to full size over
                // bossDuration.
                float percentage = 1f / bossDuration * (Mathf.Max(0, (timer - bossDelay)));
                bossTexture.rectTransform.sizeDelta = new Vector2(percentage * bossSize.x, percentage * bossSize.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                bossTexture.rectTransform.sizeDelta = new Vector2((1 - percentage) * bossSize.x, (1 - percentage) * bossSize.y);
            } else {
                
                bossTexture.rectTransform.sizeDelta = new Vector2(bossSize.x, bossSize.y);
            }
            // timer advances by frame time after each frame, so the run lasts about animationTime
            // seconds whatever the frame rate.
            yield return new WaitForEndOfFrame();
            // Time is added after the frame, so the first frame draws the state at 0 s.
            timer += Time.deltaTime;
        }
        
        // Everything goes back to its resting layout when done, so the next run reads correct end
        // positions.
        bossStinger.SetActive(false);
        bossTexture.rectTransform.sizeDelta = new Vector2(bossSize.x, bossSize.y);
        bossBar0.rectTransform.sizeDelta = new Vector2(Screen.width, bossBar0.rectTransform.sizeDelta.y);
        bossBar1.rectTransform.anchoredPosition = new Vector2(bar1endPosition, bossBar1.rectTransform.anchoredPosition.y);
        bossBar2.rectTransform.anchoredPosition = new Vector2(bar2endPosition, bossBar2.rectTransform.anchoredPosition.y);
        bossBar3.rectTransform.anchoredPosition = new Vector2(bar3endPosition, bossBar3.rectTransform.anchoredPosition.y);
        bossBar4.rectTransform.anchoredPosition = new Vector2(bar4endPosition, bossBar4.rectTransform.anchoredPosition.y);

        bossText1.rectTransform.anchoredPosition= new Vector2(text1EndPosition, bossText1.rectTransform.anchoredPosition.y);
        bossText2.rectTransform.anchoredPosition = new Vector2(text2EndPosition, bossText2.rectTransform.anchoredPosition.y);

    }

    /// <summary>
    /// Puts the boss stinger back at its resting layout; does not stop the running coroutine.
    /// Before the first stinger nothing has moved and no resting layout is known yet.
    /// </summary>
    void bossStingerAborter() {
        bossStinger.SetActive(false);
        // Skips restoring when no run has read the layout yet.
        if (bossSize.x == 0f && bossSize.y == 0f) return;
        bossTexture.rectTransform.sizeDelta = new Vector2(bossSize.x, bossSize.y);
        bossBar0.rectTransform.sizeDelta = new Vector2(Screen.width, bossBar0.rectTransform.sizeDelta.y);
        bossBar1.rectTransform.anchoredPosition = new Vector2(bar1endPosition, bossBar1.rectTransform.anchoredPosition.y);
        bossBar2.rectTransform.anchoredPosition = new Vector2(bar2endPosition, bossBar2.rectTransform.anchoredPosition.y);
        bossBar3.rectTransform.anchoredPosition = new Vector2(bar3endPosition, bossBar3.rectTransform.anchoredPosition.y);
        bossBar4.rectTransform.anchoredPosition = new Vector2(bar4endPosition, bossBar4.rectTransform.anchoredPosition.y);

        bossText1.rectTransform.anchoredPosition = new Vector2(text1EndPosition, bossText1.rectTransform.anchoredPosition.y);
        bossText2.rectTransform.anchoredPosition = new Vector2(text2EndPosition, bossText2.rectTransform.anchoredPosition.y);
    }

    /// <summary>
    /// The same bar timeline as the boss stinger but shorter, with 1.5 s in all and the exit
    /// starting at 1 s; true shows the work picture and text, false the learning ones.
    /// </summary>
    public IEnumerator AnimateWorkStinger(bool workOrLearn) {
        // Uses the work bar positions captured in Start rather than re-reading them, so a layout
        // change to those bars after Start moves where they come to rest.
        workStinger.SetActive(true);

        float animationTime = 1.5f;
        float endTime = 1f;

        // Same alternating sides as the boss stinger: bars 1 and 3 from the right, bar 2 from the
        // left.
        float bar1xOffset = Screen.width;
        float bar2xOffset = -Screen.width;
        float bar3xOffset = Screen.width;

        float bar0delay = 0f;
        float bar1delay = 0.0f;
        float bar2delay = 0.10f;
        float bar3delay = 0.20f;

        // Bar 0 is full width at 0.3 s and bar 3 arrives at 0.2 + 0.6 = 0.8 s, before the exit
        // starts at 1 s.
        float bar0duration = 0.3f;
        float bar1duration = 0.4f;
        float bar2duration = 0.5f;
        float bar3duration = 0.6f;

        // Only one of the two pictures is active per run, and the text is localized to match it.
        if(workOrLearn) {
            workTexture.gameObject.SetActive(true);
            
            workText.text = Localization.LocalizationManager.getLocalizedString("M13_ShowWorkStinger_Title3", "---");

            learnTexture.gameObject.SetActive(false);
        } else {
            workTexture.gameObject.SetActive(false);
            workText.text = Localization.LocalizationManager.getLocalizedString("M13_ShowWorkStinger_Title2", "---");

            learnTexture.gameObject.SetActive(true);
        }

        float timer = 0f;
        while (timer < animationTime) {
            // At 1.25 s the exit gives (1.25 - 1) / 0.5 = 0.5, so bar 0 is half the screen wide.
            if (timer < bar0duration + bar0delay) {
                float percentage = 1f / bar0duration * (timer);
                workBar0.rectTransform.sizeDelta = new Vector2(percentage * Screen.width, workBar0.rectTransform.sizeDelta.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                workBar0.rectTransform.sizeDelta = new Vector2((1 - percentage) * Screen.width, workBar0.rectTransform.sizeDelta.y);
            } else {
                workBar0.rectTransform.sizeDelta = new Vector2(Screen.width, workBar0.rectTransform.sizeDelta.y);
            }
            if (timer < bar1duration + bar1delay) {
                float percentage = 1f / bar1duration * (Mathf.Max(0, bar1duration - (timer - bar1delay)));
                workBar1.rectTransform.anchoredPosition = new Vector2(workBar1endPosition + percentage * bar1xOffset, workBar1.rectTransform.anchoredPosition.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                workBar1.rectTransform.anchoredPosition = new Vector2(workBar1endPosition + percentage * bar1xOffset, workBar1.rectTransform.anchoredPosition.y);
            } else {
                workBar1.rectTransform.anchoredPosition = new Vector2(workBar1endPosition, workBar1.rectTransform.anchoredPosition.y);
            }

            if (timer < bar2duration + bar2delay) {
                float percentage = 1f / bar2duration * (Mathf.Max(0, bar2duration - (timer - bar2delay)));
                workBar2.rectTransform.anchoredPosition = new Vector2(workBar2endPosition + percentage * bar2xOffset, workBar2.rectTransform.anchoredPosition.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                workBar2.rectTransform.anchoredPosition = new Vector2(workBar2endPosition + percentage * bar2xOffset, workBar2.rectTransform.anchoredPosition.y);
            } else {
                workBar2.rectTransform.anchoredPosition = new Vector2(workBar2endPosition, workBar2.rectTransform.anchoredPosition.y);
            }

            if (timer < bar3duration + bar3delay) {
                float percentage = 1f / bar3duration * (Mathf.Max(0, bar3duration - (timer - bar3delay)));
                workBar3.rectTransform.anchoredPosition = new Vector2(workBar3endPosition + percentage * bar3xOffset, workBar3.rectTransform.anchoredPosition.y);
            } else if (timer > endTime) {
                float percentage = 1f / (animationTime - endTime) * (timer - endTime);
                workBar3.rectTransform.anchoredPosition = new Vector2(workBar3endPosition + percentage * bar3xOffset, workBar3.rectTransform.anchoredPosition.y);
            } else {
                workBar3.rectTransform.anchoredPosition = new Vector2(workBar3endPosition, workBar3.rectTransform.anchoredPosition.y);
            }
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }

        // The bars are put back at full width and resting positions, so the next run starts from
        // the same layout.
        workStinger.SetActive(false);
        workBar0.rectTransform.sizeDelta = new Vector2(Screen.width, workBar0.rectTransform.sizeDelta.y);

        workBar1.rectTransform.anchoredPosition = new Vector2(workBar1endPosition, workBar1.rectTransform.anchoredPosition.y);
        workBar2.rectTransform.anchoredPosition = new Vector2(workBar2endPosition, workBar2.rectTransform.anchoredPosition.y);
        workBar3.rectTransform.anchoredPosition = new Vector2(workBar3endPosition, workBar3.rectTransform.anchoredPosition.y);
    }

    public void SetMenu2Text(int nr, string value) {
        // nr picks both the text field and its fixed prefix; values outside 0 to 3 change nothing.
        switch (nr) {
            case 0:
                menu2Texts[nr].text = "Geld: " + value + ".-";
                break;
            case 1:
                menu2Texts[nr].text = "Werte: ATK: " + value + " ,";
                break;
            case 2:
                menu2Texts[nr].text = "VER: " + value;
                break;
            case 3:
                menu2Texts[nr].text = string.Empty + value;
                break;
        }
    }

    public void SetGameMenuText(int nr, float value) {
        // nr is a TextType value and also the index into gameMenuTexts, so the array order must
        // follow TextType.
        switch (nr) {
            case (int)TextType.total_money_spent:
                // A zero is written directly because the count-up effect only animates differences
                // and would not reset the text.
                if(value == 0) {
                    gameMenuTexts[nr].text = value.ToString("00000");
                } else {
                    gameMenuTexts[nr].gameObject.GetComponent<Effect_CountItUp>().CountUpDifference(Mathf.RoundToInt(value));
                }
                break;
            case (int)TextType.money_spent_shop:
                // Padded to three digits, so 5 shows as "005".
                gameMenuTexts[nr].text = value.ToString("000");
                break;
            case (int)TextType.total_money_spent_level:
                gameMenuTexts[nr].text = value.ToString("000");
                break;
            case (int)TextType.money_gained_new:
                
                // This text is only ever changed through its count-up effect.
                gameMenuTexts[nr].gameObject.GetComponent<Effect_CountItUp>().CountUpDifference(Mathf.RoundToInt(value));
                break;
            case (int)TextType.money_gained_total:
                gameMenuTexts[nr].text = value.ToString("000");
                break;
            case (int)TextType.monster_loot:
                gameMenuTexts[nr].text = value.ToString("000");
                break;
            case (int)TextType.loot_chest:
                gameMenuTexts[nr].text = value.ToString("000");
                break;
            case (int)TextType.playerhealth:
                gameMenuTexts[nr].text = value.ToString("00");
                // Health is shown as a fraction of the player's max hit points, so 30 of 100 gives
                // a bar at 0.3 of its maximum height.
                float healthPercent = (1f / gm.thePlayerScript.maxHitPoints) * value;
                gameMenuBars[0].rectTransform.sizeDelta = new Vector2(gameMenuBars[0].rectTransform.sizeDelta.x, gameMenuBarsMaxSizes[0] * healthPercent);
                // The health warning turns on below 20 percent or at 10 points or fewer, whichever
                // comes first.
                if(healthPercent < 0.2 || value <= 10) {
                    warning_Health.SetActive(true);
                } else {
                    warning_Health.SetActive(false);
                }
                break;
            case (int)TextType.gun_durability:
                gameMenuTexts[nr].text = value.ToString("00");
                // Weapon and armor bars scale by current over max durability and warn below 20
                // percent.
                float weaponPercent = (1f / gm.MainWeapon.maxDurability) * value;
                gameMenuBars[1].rectTransform.sizeDelta = new Vector2(gameMenuBars[1].rectTransform.sizeDelta.x, gameMenuBarsMaxSizes[1] * weaponPercent);
                if(weaponPercent < 0.2) {
                    warning_Weapon.SetActive(true);
                } else {
                    warning_Weapon.SetActive(false);
                }
                break;
            case (int)TextType.armor_durability:
                gameMenuTexts[nr].text = value.ToString("00");
                // Armor uses the same percentage and 20 percent warning as the weapon, on bar 2.
                float armorPercent = (1f / gm.MainArmor.maxDurability) * value;
                gameMenuBars[2].rectTransform.sizeDelta = new Vector2(gameMenuBars[2].rectTransform.sizeDelta.x, gameMenuBarsMaxSizes[2] * armorPercent);
                
                if(armorPercent < 0.2) {
                    warning_Armor.SetActive(true);
                } else {
                    warning_Armor.SetActive(false);
                }
                break;
                case (int)TextType.money_gained_from_last:
                gameMenuTexts[nr].text = value.ToString("00000");
                break;
                case (int)TextType.money_gained_from_til_last:
                gameMenuTexts[nr].text = value.ToString("00000");
                break;
            case (int)TextType.time:
                //Minuten in Stunden umrechnen!
                
                float totalTime = gm.totalTime;
                // GameTime is the total the time warning compares against.
                float fullTime = gm.GameTime;
                // Time already spent on learning and the side job is added to the passed value
                // before the clock is worked out.
                float timeGone = SaveGame.instance.LearnTime + SaveGame.instance.SideJobTime;

                float totalTimeGone = timeGone + value;
                // The time used so far is mapped onto a six-hour evening, so half of totalTime
                // gone gives 3.0 and the clock reads 21:00.
                float timepercentgone = (6f / totalTime) * totalTimeGone;
                int timehours = 18 + Mathf.FloorToInt(timepercentgone); //6 hours from 18:00 to 23:59
                // Minutes come from the fractional hour only, so 3.25 hours gone shows 21:15.
                int timeminutes = Mathf.FloorToInt(60 * (timepercentgone - Mathf.FloorToInt(timepercentgone)));
                gameMenuTexts[nr].text = timehours.ToString("00") + ":" + timeminutes.ToString("00");

                
                // The time warning compares the remaining GameTime against the passed value, not
                // the clock shown above.
                if(fullTime - value < 30) {
                    warning_Time.SetActive(true);
                } else {
                    warning_Time.SetActive(false);
                }

                break;
                case (int)TextType.quickItem2:
                // Quick item counts are shown without padding beyond one digit.
                gameMenuTexts[nr].text = value.ToString("0");
                break;
                case (int)TextType.quickItem1:
                gameMenuTexts[nr].text = value.ToString("0");
                break;
            case (int)TextType.repaircost1:
                // Repair costs are padded to four digits, so 45 shows as "0045".
                gameMenuTexts[nr].text = value.ToString("0000");
                break;
            case (int)TextType.repaircost2:
                gameMenuTexts[nr].text = value.ToString("0000");
                break;
        }
    }

    public void ToggleDetails() {
        // Both detail panels follow the state of panel 1, so they open and close together.
        if(detailPanel1.activeSelf) {
            detailPanel1.SetActive(false);
            detailPanel2.SetActive(false);
        } else {
            detailPanel1.SetActive(true);
            detailPanel2.SetActive(true);
        }
    }

    public void ToggleWeapDetails() {
        // Flips the weapon detail panel between shown and hidden.
        if(detailWeaPanel.activeSelf) {
            detailWeaPanel.SetActive(false);
        } else {
            detailWeaPanel.SetActive(true);
        }
    }

    public void ToggleArmoDetails() {
        // Flips the armor detail panel between shown and hidden.
        if(detailArmPanel.activeSelf) {
            detailArmPanel.SetActive(false);
        } else {
            detailArmPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The key card goes into the first hidden slot; when all slots are in use it is not shown.
    /// </summary>
    public void ShowAKeyCard( Color keycardColor) {
        for (int i = 0; i < allKeyCards.Length; i++) {
            if(!allKeyCards[i].gameObject.activeSelf) {
                allKeyCards[i].gameObject.SetActive(true);
                allKeyCards[i].color = keycardColor;
                break;
            }
        }       
    }
    /// <summary>
    /// Only the first slot with exactly this color is removed, so two cards of the same color take
    /// two calls.
    /// </summary>
    public void UseAKeyCard( Color keycardColor) {
        for (int i = 0; i < allKeyCards.Length; i++) {
            if(allKeyCards[i].color == keycardColor) {
                allKeyCards[i].gameObject.SetActive(false);
                // The freed slot is set back to white like untouched slots.
                allKeyCards[i].color = new Color(1f, 1f, 1f, 1f);
                break;
            }
        }
    }

    public void DeleteAllKeyCards() {
        // Every slot goes back to hidden and white, so the next ShowAKeyCard starts from slot 0.
        for (int i = 0; i < allKeyCards.Length; i++) {

            allKeyCards[i].color = new Color(1f, 1f, 1f, 1f);
            allKeyCards[i].gameObject.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// View the small shop
    /// </summary>
    public void SmallShopSetup(VendingMachine themachine) {
        // The small shop panel is shown before SmallShopScreen fills it from the given machine.
        DisplayMenu(14);
        SmallShopScreen.Instance.SetUpStore(themachine);
    }
    

    /// <summary>
    /// Slot 0 of the equipped consumables feeds item button 1 and counter 14; slot 1 feeds button 2
    /// and counter 13.
    /// </summary>
    public void SetUpConsumables() {
        List<Item> consums = SaveGame.instance.EquipedConsumables;
        // An empty list or a null first slot greys the button, clears its picture, shows a count
        // of 0 and uses the M4_Game_Button5 label.
        if(consums.Count > 0 && consums[0] != null) {
            // A slot with zero left stays visible with its picture but cannot be pressed.
            if(consums[0].ammount > 0) {
                itemButton1.interactable = true;
                itemButton1.image.color = new Color(1f, 1f, 1f, 1f);
            } else {
                itemButton1.interactable = false;
                itemButton1.image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            }
            itemButton1Graphic.enabled = true;
            itemButton1Graphic.sprite = consums[0].myShopVisual;
            SetGameMenuText((int)TextType.quickItem1, consums[0].ammount);
            item1Description.text = Localization.LocalizationManager.getLocalizedString(consums[0].myID, "---");
        } else {
            itemButton1.interactable = false;
            itemButton1.image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            itemButton1Graphic.enabled = false;
            itemButton1Graphic.sprite = null;
            SetGameMenuText((int)TextType.quickItem1, 0);    
            item1Description.text = Localization.LocalizationManager.getLocalizedString("M4_Game_Button5", "---");
        }
        if(consums.Count > 1 && consums[1] != null) {
            if(consums[1].ammount > 0) {
                itemButton2.interactable = true;
                itemButton2.image.color = new Color(1f, 1f, 1f, 1f);
            } else {
                itemButton2.interactable = false;
                itemButton2.image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            }
            itemButton2Graphic.enabled = true;
            itemButton2Graphic.sprite = consums[1].myShopVisual;
            SetGameMenuText((int)TextType.quickItem2, consums[1].ammount);            
            item2Description.text = Localization.LocalizationManager.getLocalizedString(consums[1].myID, "---");
        } else {
            itemButton2.interactable = false;
            itemButton2.image.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            itemButton2Graphic.enabled = false;
            itemButton2Graphic.sprite = null;
            SetGameMenuText((int)TextType.quickItem2, 0);
            item2Description.text = Localization.LocalizationManager.getLocalizedString("M4_Game_Button5", "---");
        }
    }

    void ActionSound(int audioID) {
        // audioID indexes sourceArray: 0 plays for buy and repair, 1 for equip.
        menuSound = sourceArray[audioID];
        menuSound.Play();
    }

    public void PurgeAllCountUps() {
        // These are the two texts SetGameMenuText animates with Effect_CountItUp, so both are
        // purged together.
        gameMenuTexts[(int)TextType.total_money_spent].gameObject.GetComponent<Effect_CountItUp>().Purge();
        gameMenuTexts[(int)TextType.money_gained_new].gameObject.GetComponent<Effect_CountItUp>().Purge();
    }

    public void SetTip(bool activate,string newText) {
        // The text is set before the object is switched, so it is already correct when it appears.
        tipText.text = newText;
        tipObject.SetActive(activate);
    }

    public void ActivateLoadingScreen() {
        loadingScreen.SetActive(true);

    }
    public void DeactivateLoadingScreen() {
        loadingScreen.SetActive(false);

    }

    public void ButtonReset() {
        // The save data is reset before the main menu is shown, so the menu reflects the reset
        // state.
        SaveGame.instance.Reset();
        DisplayMenu(0);
    }

    public void ButtonConfirmExit() {
        gm.RegisterExitConfirmation();
    }

    /// <summary>
    /// The boss stinger is reset first so its bars are not left mid-animation when the mission map
    /// loads.
    /// </summary>
    public void AbortMission() {
        bossStingerAborter();
        // Goes through instance, which is this object whenever this is the surviving canvas.
        instance.SwitchToLevel(2);
        Debug.Log("Aborted Mission");
    }
    public void EnterPauseScreen() {
        // Pausing sets the state and shows theMenus[15] on top without DisplayMenu, so the current
        // panel stays active underneath.
        GameManager.instance.myState = GameManager.GameStatus.paused;
            theMenus[15].gameObject.SetActive(true);
    }
    public void ClosePauseScreen() {
        // Closing only sets the state back to running and hides the pause panel.
        GameManager.instance.myState = GameManager.GameStatus.running;
        theMenus[15].gameObject.SetActive(false);
    }

    public void ToggleGameMusic() {
        MusicManager.ToggleMusic();
    }

    public void GoToWebsite(string webpage) {
        // Opens the given address with the platform's default handler.
        Application.OpenURL(webpage);
    }
}
