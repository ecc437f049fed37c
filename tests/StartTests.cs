/*
 * Checks starting and saving. It covers a new game's intro, tutor and HUD, then saving, reloading,
 * replaying, leaving for the menu and pausing. Save tests change some state, save with BtnSave,
 * then either call Application.Quit and Start or go through the menu. They then compare what comes
 * back with values read before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void NewGameShowsIntroThenTutorWithFistsAndHud()
    {
        Run("frames 5");
        Assert.Equal("Fists", Get("FPSController", "WeaponController.currentWeaponType"));
        Assert.True(Obj("intro").activeSelf);
        Run("click intro IntroAndSkip.SetStart", "frames 450");
        Assert.False(Obj("intro").activeSelf);
        Assert.True(Obj("Canvas/Tutor").activeSelf);
        // show lists the screen's texts as "path: text" lines, so each Contains checks one HUD
        // value.
        var screen = Run("tap Canvas/Tutor/Close", "frames 2", "show");
        Assert.Contains("Canvas/Game/Playing/Day: DAY 1", screen);
        Assert.Contains("Canvas/Game/Playing/Level: 1", screen);
        Assert.Contains("Canvas/Game/Playing/XP: 0/15", screen);
        Assert.Contains("Canvas/Game/Playing/Scores: 0", screen);
        Assert.Contains("Canvas/Game/Playing/Bars/Health/Value: 100", screen);
        NoExceptions();
    }
}

public class SaveTests : Play
{
    [Fact]
    public void SavedGameComesBackAfterQuit()
    {
        Begin();
        GC.LootTheItem(ItemType.Wood, 3);
        GC.LootTheItem(ItemType.Jacket);
        GC.Wear(ItemType.Jacket);
        GC.scores = 40;
        PD.fulnessCurrent = 60;
        Run("move FPSController 12 1 7", "frames 300", "tap Canvas/Game/Playing/BtnSave");
        // The first fog mask pixel, the fulness and the day time are read after saving, so they
        // can be compared once the game reloads.
        var fog = GC.fog.mask.GetPixel(0, 0);
        int fulness = (int)PD.fulnessCurrent;
        var day = Get("DayNightSurvival", "DayNightSurvival.stime");
        Application.Quit();

        Start();
        Run("frames 3");
        Assert.False(Obj("intro").activeSelf);
        Assert.Equal(3, Count(ItemType.Wood));
        Assert.Equal(40, GC.scores);
        // Fulness may drop by up to one between the reading and the reload.
        Assert.InRange(PD.fulnessCurrent, fulness - 1, fulness);
        Assert.Equal("(12.00, 3.00, 7.00)", Get("FPSController", "Transform.position"));
        Assert.True(GC.clothController.weared.ContainsKey(global::Slot.body));
        Assert.Equal(120, PD.healthMax);
        // Only the first three characters of the time text are compared, which allows for time
        // passing during the reload.
        Assert.Equal(day.Substring(0, 3), Get("DayNightSurvival", "DayNightSurvival.stime").Substring(0, 3));
        Assert.Equal(fog, GC.fog.mask.GetPixel(0, 0));
        Assert.Equal("Fists", Get("FPSController", "WeaponController.currentWeaponType"));
        NoExceptions();
    }

    [Fact]
    public void ReplayStartsANewGameAfterTheSceneReloads()
    {
        Begin();
        GC.LootTheItem(ItemType.Wood, 3);
        // Replay after a save still starts afresh: the wood is gone, only fists are held and the
        // intro shows.
        Run("tap Canvas/Game/Playing/BtnSave", "click GameController GameController.Replay", "frames 40");
        Assert.Equal(0, Count(ItemType.Wood));
        Assert.Equal(1, Count(ItemType.Fists));
        Assert.True(Obj("intro").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void MenuAndBack()
    {
        Begin();
        Gather(10, 0);
        var wood = Count(ItemType.Wood);
        Run("tap Canvas/Game/Playing/BtnSave", "tap Canvas/Game/Playing/BtnPause", "tap Canvas/Pause/Menu", "frames 1");
        Assert.NotNull(Obj("MenuManager"));
        Assert.Null(Obj("GameController"));
        Assert.Equal(1, Time.timeScale);
        // At the menu the GameController is gone and the time scale is back to 1. The money value
        // is read from PlayerPrefs.
        Assert.Equal(300, PlayerPrefs.GetInt("money"));
        Run("tap Canvas/GamePage", "tap Canvas/Play", "frames 2");
        Assert.True(wood > 0);
        Assert.Equal(wood, Count(ItemType.Wood));
        NoExceptions();
    }

    [Fact]
    public void PauseStopsTimeAndEveryThirdPauseShowsAnAd()
    {
        Begin();
        // Three pauses in a row. The interstitial ad log appears only on the third. Fulness stays
        // frozen while paused and falls again after Resume.
        for (int i = 0; i < 3; i++)
        {
            Run("tap Canvas/Game/Playing/BtnPause", "frames 1");
            Assert.Equal(0, Time.timeScale);
            Assert.True(GC.soundMenu.isPlaying);
            Assert.Equal(i < 2 ? 0 : 1, logs.Count(l => l == "ad: interstitial"));
            var full = PD.fulnessCurrent;
            Run("frames 50");
            Assert.Equal(full, PD.fulnessCurrent);
            Run("tap Canvas/Pause/Resume", "frames 50");
            Assert.True(PD.fulnessCurrent < full);
            Assert.True(GC.soundMain.isPlaying);
        }
    }
}
