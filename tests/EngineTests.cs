using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The engine stand-in, through the game's own scripts.</summary>
public class EngineTests {
    [Fact]
    public void SavedHeroIsThereAfterThePrefsFileIsReadBack() {
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        World.Start();
        SaveGame.instance.SetPlayerSaves(0);
        SaveGame.instance.CreateACharacter(0, 1, 3, 2);
        PlayerPrefs.Write(file);
        Game.Boot(file);
        // The file is removed before the asserts, so a failing check does not leave the temp file
        // behind.
        File.Delete(file);
        Assert.True(SaveGame.instance.HasPlayerSave(0));
        Assert.Equal(1, SaveGame.instance.GetGender(0));
        Assert.Equal(3, SaveGame.instance.GetHairStyle(0));
    }

    [Fact]
    public void ConsumableCoolsDownThenTheLastChargeMarksItUsed() {
        World.Start();
        Item smoothie = System.Array.Find(SaveGame.instance.itempool, i => i.myID == "CO_HEA_01");
        smoothie.ammount = 2;
        smoothie.Use();
        Assert.Equal(Item.ConsumableGameStatus.Cooldown, smoothie.myConsumableStatus);
        smoothie.Use();
        // Of the two uses made while the item is in its cooldown period, only one charge is spent,
        // so one is left.
        Assert.Equal(1, smoothie.ammount);
        // Waits a tenth of a second beyond the cooldown so the check does not fall exactly on its
        // boundary.
        Game.Wait(smoothie.coolDownOnUse + 0.1f);
        Assert.Equal(Item.ConsumableGameStatus.Ready, smoothie.myConsumableStatus);
        smoothie.Use();
        Assert.Equal(0, smoothie.ammount);
        Assert.Equal(Item.ConsumableGameStatus.Used, smoothie.myConsumableStatus);
    }

    [Fact]
    public void FirstMusicToggleTurnsMusicOffAndItIsKept() {
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        World.Start();
        World.Do("click Canvasmanager.DisplayMenu 8", "click Canvasmanager.ToggleGameMusic");
        Assert.False(MusicManager.GetMusicSetting());
        PlayerPrefs.Write(file);
        Game.Boot(file);
        File.Delete(file);
        Assert.False(MusicManager.GetMusicSetting());
        // After the boot, the music setting that was read back silences the music controller's
        // source but leaves the canvas manager's own source at full volume.
        Assert.Equal(0f, World.Find<MusicController>().GetComponent<AudioSource>().volume);
        Assert.Equal(1f, Canvasmanager.instance.GetComponent<AudioSource>().volume);
    }
}
