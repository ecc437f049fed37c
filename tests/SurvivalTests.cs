/*
 * Covers survival stats over time: hunger, cold, thirst, energy, health, oxygen and sleep. Tests
 * set PlayerData fields to chosen values and move the player to fires, water, damage zones or
 * beds. After a number of frames they check the stats, status icons, screens and LootJournal
 * messages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurvivalTests : Play
{
    [Fact]
    public void StatsFallOverTimeWithMessagesHypothermiaAndLowHealthWarning()
    {
        Begin();
        // Each value is set past a threshold. Fulness 29 brings the hunger message, warmth near 0
        // soon reaches hypothermia, and water 0 hurts.
        PD.fulnessCurrent = 29;
        PD.warmcurrent = 0.05f;
        PD.energyCurrent = 50;
        PD.waterCurrent = 0;
        Run("frames 10");
        // Within ten frames fulness falls, energy rises from 50, and health drops.
        Assert.True(PD.fulnessCurrent < 29 && PD.energyCurrent > 50 && PD.healthCurrent < 100);
        // thirst hurts quietly, like hunger and cold
        Assert.DoesNotContain("GetHit", GC.weaponController.cameraAnimator.triggers);
        Assert.Contains("I am hungry", logs.Concat(LootJournal.Instance.messages.Select(m => m.text)));
        Assert.Contains(LootJournal.Instance.messages, m => m.text == "I am freezing");
        Run("frames 20");
        Assert.True(PD.warmHypothermia);
        // The status icon may be named with or without (Clone), so either path is accepted.
        Assert.NotNull(Obj("Canvas/Game/Playing/Status/Hypothermia(Clone)") ?? Obj("Canvas/Game/Playing/Status/Hypothermia"));
        PD.nearFire = true;
        Run("frames 3");
        Assert.Null(Obj("Canvas/Game/Playing/Status/Hypothermia"));
        PD.nearFire = false;
        PD.ChangeHealth(-85);
        Run("frames 10");
        Assert.Contains(LootJournal.Instance.messages, m => m.text == "I should die soon");
        PD.barWater = null; // the water bar is optional
        Run("frames 110");
        // With the water bar removed, the game keeps running: after 110 frames the journal is
        // empty and no exception has been logged.
        Assert.Empty(LootJournal.Instance.messages);
        NoExceptions();
    }

    [Fact]
    public void DeathShowsLoseScreenAndTheVideoGivesANewLife()
    {
        Begin();
        PD.ChangeHealth(-200);
        Run("frames 2");
        Assert.True(Obj("Canvas/Lose").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(C<AudioSource>("sndDie").isPlaying);
        Assert.Contains("analytics: Dead", logs);
        // NewLife restores health to 100, sets time back to 1 and makes the player active again.
        // Calling Win afterwards shows the win screen with the lose screen hidden.
        Run("tap Canvas/Lose/NewLife", "frames 2");
        Assert.False(Obj("Canvas/Lose").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(100, PD.healthCurrent);
        Assert.True(GC.playerController.isActive);
        GC.playerController.Win();
        Assert.True(Obj("Canvas/Win").activeSelf);
        Assert.False(Obj("Canvas/Lose").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void DamageZoneHurtsWhileThePlayerStandsInIt()
    {
        Begin();
        Run("move FPSController -20 1 20", "frames 30");
        float h = PD.healthCurrent;
        Assert.True(h < 100);
        Run("move FPSController 0 1 0", "frames 30");
        // Outside the zone, health holds at the value it reached inside.
        Assert.Equal(h, PD.healthCurrent);
    }

    [Fact]
    public void UnderWaterOxygenFallsThenHealthAndWaterCanBeCollected()
    {
        Begin();
        Run("move FPSController 45 1 -40", "frames 2");
        Assert.True(Obj("Canvas/Game/Playing/BtnCollectWater").activeSelf);
        Run("tap Canvas/Game/Playing/BtnCollectWater", "frames 1");
        Assert.Equal(1, Count(ItemType.Bottle));
        Assert.False(Obj("Canvas/Game/Playing/BtnCollectWater").activeSelf);
        // The water button only reappears after 110 frames, so collecting water has a cooldown.
        Run("frames 110");
        Assert.True(Obj("Canvas/Game/Playing/BtnCollectWater").activeSelf);

        PD.oxygenCurrent = 5;
        Run("move FPSController 45 -3 -40", "frames 2");
        Assert.True(PD.underwaterCamera.isUnder);
        Assert.True(Obj("Canvas/Game/Playing/Bars/Oxygen/Indicator").activeSelf);
        // Under water the camera's far plane drops from 85 to 25 and returns to 85 on land.
        Assert.Equal(25, Camera.main.far);
        Run("frames 150");
        // Starting from 5, oxygen runs out within 150 frames, and health falls after that.
        Assert.Equal(0, PD.oxygenCurrent);
        Assert.True(PD.healthCurrent < 100);
        Run("move FPSController 0 1 0", "frames 2");
        Assert.False(PD.underwaterCamera.isUnder);
        Assert.False(Obj("Canvas/Game/Playing/BtnCollectWater").activeSelf);
        Assert.Equal(85, Camera.main.far);
    }

    [Fact]
    public void WaterFxDrainsEnergyBelowZeroThenFadesRed()
    {
        Begin();
        PD.energyCurrent = 5;
        Run("move FPSController 45 -3 -40", "frames 60");
        // Energy can go below zero under water, and health then falls.
        Assert.True(PD.energyCurrent <= 0);
        Assert.True(PD.healthCurrent < 100);
        Assert.True(C<WaterFX>("FPSController/FirstPersonCharacter").sndWaterFX.volume == 1);
        Assert.True(C<AudioSource>("FPSController/FirstPersonCharacter/Damage").plays > 0);
    }

    [Fact]
    public void SleepingInTheBedPassesTimeAndRestoresEnergy()
    {
        Begin();
        PD.energyCurrent = 10; PD.maxEnergyCurrent = 10;
        Run("tap Canvas/Game/Playing/BtnSleep", "frames 5");
        // Away from the bed the sleep tap does nothing. At (0,1,-20) the button appears and
        // sleeping starts.
        Assert.False(Obj("Canvas/Sleeping").activeSelf);
        Run("move FPSController 0 1 -20", "frames 2");
        Assert.True(Obj("Canvas/Game/Playing/BtnSleep").activeSelf);
        float t = GC.daynight.stime;
        Run("tap Canvas/Game/Playing/BtnSleep", "frames 5");
        Assert.True(Obj("Canvas/Sleeping").activeSelf);
        Run("move FPSController 0 1 0", "frames 200");
        Assert.False(Obj("Canvas/Sleeping").activeSelf);
        Assert.InRange(PD.energyCurrent, 99, 100);
        Assert.InRange(PD.maxEnergyCurrent, 99, 100);
        // Elapsed time is taken modulo 360 so that a wrap still counts. For example, going from
        // 300 to 60 gives (60-300+360)%360 = 120, inside 108 to 160.
        Assert.InRange((GC.daynight.stime - t + 360) % 360, 108, 160);
        Assert.False(Obj("Canvas/Game/Playing/BtnSleep").activeSelf);
        Run("move FPSController 0 1 -20", "frames 2");
        Assert.True(Obj("Canvas/Game/Playing/BtnSleep").activeSelf);
    }

    [Fact]
    public void RoughSleepGivesHalfTheMaxEnergy()
    {
        Begin();
        Run("frames 7600");
        // After 7600 frames of play, max energy has fallen to about 20, and rough sleep is offered
        // everywhere except by the water.
        Assert.InRange(PD.maxEnergyCurrent, 15, 25);
        Assert.True(Obj("Canvas/Game/Playing/BtnRoughSleep").activeSelf);
        Run("move FPSController 45 1 -40", "frames 2");
        Assert.False(Obj("Canvas/Game/Playing/BtnRoughSleep").activeSelf);
        Run("move FPSController 0 1 0", "frames 2", "tap Canvas/Game/Playing/BtnRoughSleep", "frames 200");
        // Rough sleep raises max energy to about 70 and fills energy up to it.
        Assert.InRange(PD.maxEnergyCurrent, 64, 75);
        Assert.InRange(PD.energyCurrent, PD.maxEnergyCurrent - 1, PD.maxEnergyCurrent + 1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EatingUsesTheFoodAndChangesStats()
    {
        Begin();
        GC.LootTheItem(ItemType.FriedMeat, 2);
        GC.LootTheItem(ItemType.AntiRad);
        PD.fulnessCurrent = 50; PD.warmcurrent = 50;
        Use(ItemType.FriedMeat);
        Assert.Equal(1, Count(ItemType.FriedMeat));
        // One fried meat adds about 35 to the fulness of 50. AntiRad then takes warmth from 50 to
        // 75.
        Assert.InRange(PD.fulnessCurrent, 84, 85);
        Run("tap Canvas/Game/Inventory/Backpack/AntiRadInventoryItem(Clone)");
        Assert.Equal(0, Count(ItemType.AntiRad));
        Assert.Equal(75, PD.warmcurrent);
        NoExceptions();
    }
}
