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

    /// <summary>A saved hero in slot 0 whose tutorial is done, on the mission map.</summary>
    public static void HeroOnMap() {
        Start();
        Do("click Canvasmanager.DisplayMenu 1", "click Canvasmanager.SelectCharaSlot 0", "click Canvasmanager.SaveCharaCreation");
        PlayerPrefs.SetInt("HasPlayedTutorial", 1);
        Do("click Canvasmanager.SelectCharaSlot 0");
    }
}
