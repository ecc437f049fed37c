/*
 * Covers world systems: the day-night cycle, weather, fog of war and the map, the trees under
 * ChristmasWorld decorated with toys, vehicles, the trap, the flower tree, levels and some small
 * behaviours. Each test drives the scene with Play's move, axis, tap and click commands, waits
 * some frames, and reads component fields, object activity and logs. Several tests use Restart to
 * confirm that state survives a save and reload.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class WorldTests : Play
{
    [Fact]
    public void DayAndNightTurnTheSunAndCountDays()
    {
        Begin();
        var dn = GC.daynight;
        float noonLight = dn.sun.intensity;
        // Day time is set to 178 so that 20 frames later the day count reads 2 and the sun has
        // dimmed.
        dn.stime = 178;
        Run("frames 20");
        Assert.Equal(2, GC.Day);
        Assert.Equal("DAY 2", Get("Canvas/Game/Playing/Day", "Text.text"));
        Assert.Contains(LootJournal.Instance.messages, m => m.text == "2 days");
        Assert.True(dn.sun.intensity < 0.1f && dn.sun.intensity != noonLight);
        Assert.Equal(dn.stime, Obj("DayNightSurvival").transform.eulerAngles.z, 1);
        // The indicator's angle should equal 180 minus stime. The difference is wrapped into -180
        // to 180 before the half-degree check; for example, stime 181 with the indicator at 359
        // gives -360, which wraps to 0.
        Assert.InRange(((180 - dn.stime - Obj("Canvas/Game/Playing/DayNightIndicator").transform.eulerAngles.z) % 360 + 540) % 360 - 180, -0.5f, 0.5f);
        Restart();
        Run("frames 1");
        Assert.Equal("DAY 2", Get("Canvas/Game/Playing/Day", "Text.text"));
    }

    [Fact]
    public void RainStopsByItsTimerAndUnderWaterAndSnowChanges()
    {
        Begin();
        var rain = C<Rain>("Weather");
        Assert.True(rain.prain.isPlaying);
        Assert.NotEqual(10, C<ParticleSystem>("Weather/Snow").emission.rate.constantMax);
        Assert.Contains(logs, l => l.StartsWith("change Weather to "));
        Run("move FPSController 45 -3 -40", "frames 2");
        Assert.False(rain.prain.isPlaying);
        Run("move FPSController 0 1 0", "frames 2");
        rain.timer = 0;
        Run("frames 2");
        Assert.False(rain.on);
        Assert.Equal(0, rain.aus.volume, 2);
        C<RandomRain>("Weather").timer = 0;
        Run("frames 2");
        Assert.True(rain.on);
        C<RandomRain>("Weather").timer = 0;
        Run("frames 2");
        Assert.False(rain.on);
        Assert.False(rain.prain.enableEmission || rain.prain2.enableEmission);
    }

    [Fact]
    public void FogOfWarMapIconsAndMapParts()
    {
        Begin();
        var fog = GC.fog;
        var holder = fog.stats;
        // Maps a world position through GlobalToMap onto the 64-pixel fog mask. Map coordinates
        // are treated as running from -100 to 100, shifted to 0..2, halved and scaled, so a map x
        // of 0 lands on pixel 32.
        Vector3 Pixel(Vector3 world) { var m = holder.GlobalToMap(world); return new Vector3((m.x / 100 + 1) / 2 * 64, (m.y / 100 + 1) / 2 * 64); }
        var here = Pixel(Vector3.zero);
        Assert.Equal(0, fog.mask.GetPixel((int)here.x, (int)here.y).a);
        var far = Pixel(new Vector3(-60, 0, 40));
        // Alpha 0 means revealed and 1 means still fogged. The far pixel clears once the player
        // has stood there for 260 frames.
        Assert.Equal(1, fog.mask.GetPixel((int)far.x, (int)far.y).a);
        Run("move FPSController -60 1 40", "frames 260");
        Assert.Equal(0, fog.mask.GetPixel((int)far.x, (int)far.y).a);

        Run("tap Canvas/Game/Playing/BtnMap", "frames 1");
        Assert.Equal(2, holder.transform.childCount);
        Assert.Equal("ElkaIcon", holder.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("tap Canvas/Game/Map/Close");

        Run("move FPSController 25 1 -10", "frames 2");
        // Reaching (25,1,-10) picks up the map part: the map opens by itself, Part1 is hidden and
        // the pickup object is gone. Both stay that way after Restart.
        Assert.True(Obj("Canvas/Game/Map").activeSelf);
        Assert.False(Obj("Canvas/Game/Map/Part1").activeSelf);
        Assert.Null(Obj("PartOfMap"));
        Restart();
        Run("frames 2");
        Assert.False(Obj("Canvas/Game/Map/Part1").activeSelf);
        Assert.Equal(0, GC.fog.mask.GetPixel((int)far.x, (int)far.y).a);
    }

    void Decorate(int tree, int toys)
    {
        // Steps back to (35,1,20) first, then walks to the chosen tree (trees are 10 apart along x
        // at z 30) and taps the toy button the given number of times.
        Run("move FPSController 35 1 20", "frames 2", $"move FPSController {30 + 10 * tree} 1 30", "frames 2");
        for (int i = 0; i < toys; i++) Run("tap Canvas/Game/Playing/BtnToy");
    }

    [Fact]
    public void ToysGatheredInTheWorldDecorateTheTreesAndThePointerMovesOn()
    {
        Begin();
        Assert.True(Obj("ChristmasWorld/Elka[0]").activeSelf);
        Assert.False(Obj("ChristmasWorld/Elka[1]").activeSelf);
        Assert.Equal(Obj("ChristmasWorld/Elka[0]").transform, GC.pointer.target);
        Gather(30, 24);
        Gather(40, 24);
        Assert.Equal(20, Count(ItemType.Toy));
        Decorate(0, 1);
        Assert.Equal(5, GC.scores);
        Assert.True(Obj("ChristmasWorld/Elka[0]/Toy[0]").activeSelf);
        Assert.Equal(1, C<AudioSource>("SoundManager/soundToy").plays);
        for (int i = 0; i < 9; i++) Run("tap Canvas/Game/Playing/BtnToy");
        // Ten toys reach 70 scores, 20 more than ten times the first toy's 5.
        Assert.Equal(70, GC.scores);
        Assert.True(Obj("ChristmasWorld/Elka[0]/Star").activeSelf);
        Assert.True(C<AudioSource>("SoundManager/soundElka").plays > 0);
        // A finished tree hides the toy button and has used ten toys. The pointer and the map mark
        // move on to the next tree.
        Assert.False(Obj("Canvas/Game/Playing/BtnToy").activeSelf);
        Assert.Equal(10, Count(ItemType.Toy));
        Assert.True(Obj("ChristmasWorld/Elka[1]").activeSelf);
        Assert.Equal(Obj("ChristmasWorld/Elka[1]").transform, GC.pointer.target);
        Assert.Equal(MapPointHolder.MapPointType.Elka, C<MapaPoint>("ChristmasWorld/Elka[1]").type);
        Run("frames 210");
        Assert.False(Obj("ChristmasWorld/Elka[0]/Firework").activeSelf);

        // after loading, the tree in play stands with the pointer and the map mark on it
        Restart();
        Run("frames 2");
        // After reload the finished tree keeps currentToy at 10 with its last toy shown, and the
        // next tree is still the pointer target.
        Assert.Equal(10, C<Elka>("ChristmasWorld/Elka[0]").currentToy);
        Assert.True(Obj("ChristmasWorld/Elka[0]/Toy[9]").activeSelf);
        Assert.True(Obj("ChristmasWorld/Elka[1]").activeSelf);
        Assert.Equal(Obj("ChristmasWorld/Elka[1]").transform, GC.pointer.target);
        Decorate(1, 1);
        Assert.True(Obj("ChristmasWorld/Elka[1]/Toy[0]").activeSelf);

        Gather(50, 24);
        // Nine more toys finish tree 1 and ten finish tree 2, so after reload tree 3 is active and
        // carries the pointer and the map mark.
        Decorate(1, 9);
        Decorate(2, 10);
        Restart();
        Run("frames 2");
        Assert.True(Obj("ChristmasWorld/Elka[3]").activeSelf);
        Assert.Equal(Obj("ChristmasWorld/Elka[3]").transform, GC.pointer.target);
        Assert.Equal(MapPointHolder.MapPointType.Elka, C<MapaPoint>("ChristmasWorld/Elka[3]").type);
        NoExceptions();
    }

    [Fact]
    public void VehiclesSeatThePlayerDriveAndLetHimOut()
    {
        Begin();
        // Boat and car are checked the same way. Entering at the vehicle's x scales the exit
        // button to 1. Driving forward for 50 frames moves the vehicle and keeps the player on its
        // Seat. Exiting scales the button back to 0.
        foreach (var (name, z) in new[] { ("Vehicles/Boat", -30f), ("Vehicles/Car", 40f) })
        {
            var v = Obj(name);
            var x = v.transform.position.x;
            Run($"move FPSController {x} 1 {z}", "frames 2");
            Assert.Equal(1, Obj("Canvas/ButtonExitFromVehicle").transform.localScale.x);
            Run("axis Vertical 1", "frames 50", "axis Vertical 0");
            Assert.True(v.transform.position.z > z + 0.5f);
            Assert.Equal(v.transform.Find("Seat").position, Obj("FPSController").transform.position);
            Run("tap Canvas/ButtonExitFromVehicle", "frames 2");
            Assert.Equal(0, Obj("Canvas/ButtonExitFromVehicle").transform.localScale.x);
            Run("move FPSController 0 1 0", "frames 10");
            Assert.Equal(Vector3.up, Obj("FPSController").transform.position);
        }
        Run("move FPSController -60 1 40", "frames 2");
        // The airplane seats the player as soon as he reaches it, and forward input tilts it about
        // x.
        Assert.True(C<VehicleAirplane>("Vehicles/Airplane").inAirplane);
        Run("axis Vertical 1", "frames 50");
        Assert.NotEqual(0, Obj("Vehicles/Airplane").transform.eulerAngles.x, 1);
        Assert.Equal(Obj("Vehicles/Airplane/Seat").transform.position, Obj("FPSController").transform.position);
        Run("tap Canvas/ButtonExitFromVehicle", "frames 2");
        Assert.False(C<VehicleAirplane>("Vehicles/Airplane").inAirplane);
        NoExceptions();
    }

    [Fact]
    public void TheTrapKillsAnAnimalAndGoes()
    {
        Begin();
        Run("move Deer -30 1 -30", "frames 2");
        Assert.True(C<BotController>("Deer").isDead);
        Assert.Equal("Loot", Obj("Deer").tag);
        Assert.True(C<AudioSource>("sndTrap").isPlaying);
        Assert.True(Obj("Trap").transform.position.y > 1);
        Run("frames 510");
        Assert.Null(Obj("Trap"));
    }

    [Fact]
    public void TheFlowersTreeGivesMoreInFullBloomAndTheFlowerHealsWhenTheTreeGoes()
    {
        Begin();
        var flower = C<Flower>("Flower");
        int age = flower.ilife;
        Run("frames 260");
        Assert.Equal(age + 5, flower.ilife);
        // The flower's scale follows its age: x scale is ilife / 50, so an age of 50 gives scale
        // 1.
        Assert.Equal(flower.ilife / 50f, flower.transform.localScale.x, 3);
        Gather(-10, -40);
        // Early on the flower tree gives 1 wood; after Restart and 2600 frames of growth it gives
        // 3.
        Assert.Equal(1, Count(ItemType.Wood));
        Assert.Null(Obj("FlowerTree"));
        Restart();

        Run("frames 2600");
        PD.healthCurrent = 50;
        flower = C<Flower>("Flower");
        Assert.InRange(flower.ilife, 50, 150);
        Gather(-10, -40);
        Assert.Equal(3, Count(ItemType.Wood));
        // Health was set to 50 so that the flower's heal, read before the flower goes, shows in
        // full: 50 frames later health has risen by that amount.
        float heal = flower.gethealthcur;
        float health = PD.healthCurrent;
        Run("frames 50");
        Assert.Null(Obj("Flower"));
        Assert.True(heal > 0);
        Assert.Equal(health + heal, PD.healthCurrent, 0);
    }

    [Fact]
    public void XpRaisesTheLevel()
    {
        Begin();
        Run("click GameController GameController.PlayerXPAdd 20", "frames 1");
        // 20 XP passes the first level's goal of 15, reaching level 2 with a goal of 30. The extra
        // 5 XP does not raise the level again.
        Assert.Equal(2, GC.playerLVL);
        Assert.Equal("2", Get("Canvas/Game/Playing/Level", "Text.text"));
        Assert.Equal("20/30", Get("Canvas/Game/Playing/XP", "Text.text"));
        Assert.Contains("analytics: GetXP GetXP=level2", logs);
        Assert.Contains("ad: interstitial", logs);
        Run("click GameController GameController.PlayerXPAdd 5", "frames 1");
        Assert.Equal(2, GC.playerLVL);
    }

    [Fact]
    public void SmallBehaviours()
    {
        Begin();
        Run("frames 260");
        Assert.False(Obj("FarRock").activeSelf);
        Run("move FPSController 90 1 90", "frames 2");
        Assert.True(Obj("FarRock").activeSelf);
        Assert.NotNull(Obj("Snowman(Clone)"));
        Assert.False(Obj("Canvas/Game/Phrase").activeSelf);
        Assert.True(Obj("Canvas/GoogleOnly").activeSelf);
        Assert.False(Obj("Canvas/AmazonOnly").activeSelf);
        Assert.Same(Obj("Main").GetComponent<Main>(), Main.Instance);
        Run("tap Canvas/Game/Playing/BtnInventory", "frames 1");
        Assert.Equal(0, C<UnityEngine.UI.Scrollbar>("Canvas/Game/Inventory/Scrollbar").size);
        Run("tap Canvas/Game/Inventory/Close");
        GC.simpleFader.StartFade(Color.red, 1, 1);
        Run("frames 25");
        Assert.Equal(0.5f, C<UnityEngine.UI.Image>("Canvas/Game/Fader").color.a, 1);
        Assert.Equal("100", Get("Canvas/Game/Playing/Bars/Health/Value", "Text.text"));
        PD.ChangeHealth(-10);
        Assert.Equal(Time.time, C<AdsCounter>("GameController").lastHurt);
        // lastHurt records the time of the hit. The timer is then set to 359.99, and two frames
        // later no interstitial ad has been logged.
        C<AdsCounter>("GameController").lastHurtTimer = 359.99f;
        Run("frames 2");
        Assert.Equal("90", Get("Canvas/Game/Playing/Bars/Health/Value", "Text.text"));
        Assert.DoesNotContain("ad: interstitial", logs);
        NoExceptions();
    }
}
