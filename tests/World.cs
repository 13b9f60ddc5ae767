using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh world at scene 0 with prefs in memory, driven by the host's typed commands.</summary>
public static class World {
    public static void Start() {
        Facebook.Unity.FB.Reset();
        GoogleAnalyticsV3.Reset();
        MoPub.Reset();
        Prime31.EtceteraAndroid.Reset();
        Game.Boot(null);
    }

    public static string Do(params string[] lines) {
        return string.Concat(lines.Select(Game.Run));
    }

    /// <summary>
    /// A hero on mission `mission` (0-based; past the first, the cheat unlocks them) with the whole
    /// evening for it, after the intro.
    /// </summary>
    public static void Mission(int mission) {
        HeroOnMap();
        if (mission > 0) Do("key M", "click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.HideTutorialBox", "click Canvasmanager.DisplayMenu 3");
        Do("click Canvasmanager.ClickMissionButton " + mission, "click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.HideTutorialBox",
            "click Canvasmanager.DisplayMenu 9", "click Canvasmanager.HideTutorialBox", "slider TimeScheduleScreen.missionSlider 0",
            "slider TimeScheduleScreen.learnSidejobSlider 0", "click TimeScheduleScreen.ButtonContinue", "wait 12");
        UntilRunning();
    }

    /// <summary>Runs the game until the mission runs after its intro, then closes the tutorial box it opens.</summary>
    public static void UntilRunning() {
        for (int i = 0; i < 60 && GameManager.instance.myState != GameManager.GameStatus.running; i++) Do("wait 1");
        Do("click Canvasmanager.HideTutorialBox");
    }

    /// <summary>Opens every door on the level, as a used key would, so the whole level is reachable.</summary>
    public static void OpenDoors() {
        foreach (BridgeDoor door in Object.FindObjectsOfType<BridgeDoor>()) door.ToggleDoor(false);
        AstarPath.active.Scan();
    }

    public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    public static string Tap(Component c, float dz = 0f) {
        return Do("tap " + c.transform.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (c.transform.position.z + dz).ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>A saved hero in slot 0 whose tutorial is done, on the mission map.</summary>
    public static void HeroOnMap() {
        Start();
        Do("click Canvasmanager.DisplayMenu 2", "click StoryScreen.ButtonContinue", "click Canvasmanager.SelectCharaSlot 0", "click Canvasmanager.SaveCharaCreation");
        PlayerPrefs.SetInt("HasPlayedTutorial", 1);
        Do("click Canvasmanager.SelectCharaSlot 0");
    }
}
