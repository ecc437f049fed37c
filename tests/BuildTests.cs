/*
 * Drives building through the game scene with scripted host commands. Each test calls Begin,
 * grants items with GC.LootTheItem and selects one with Use. It then moves FPSController, taps
 * buttons and advances frames through Run. The result is checked through the Creator preview's
 * material name and position, the create button's x scale, Count and GC.buildsaver.builds. Every
 * test ends with NoExceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests : Play
{
    const string Create = "tap Canvas/Game/Playing/BtnCreate";

    /// <summary>
    /// The tests read this scale as 1 where placing is allowed and as 0 where it is not.
    /// </summary>
    float BuildButton => Obj("Canvas/Game/Playing/BtnCreate").transform.localScale.x;

    [Fact]
    public void APreviewFollowsTheTargetTurnsAndIsPlacedThere()
    {
        Begin();
        // Two campfires are granted so that one is left after placing; the second half selects
        // that one and cancels.
        GC.LootTheItem(ItemType.Campfire, 2);
        Use(ItemType.Campfire);
        Run("frames 2");
        Assert.Equal(1, BuildButton);
        Assert.Equal("On", Get("Creator", "MeshRenderer.material.name"));
        Assert.Equal("(0.00, 0.50, 3.00)", Get("Creator", "Transform.position"));
        // Slider value 2 is expected to turn the preview to a yaw of 90 degrees, and moving the
        // player to x 3.4 is expected to put the preview at x 3.00.
        Run("click Canvas/Game/Playing/Slider Slider.set_value 2", "move FPSController 3.4 1 0", "frames 2");
        Assert.Equal("(3.00, 0.50, 3.00)", Get("Creator", "Transform.position"));
        Assert.Equal(90, Obj("Creator").transform.eulerAngles.y, 2);
        Run(Create, "frames 1");
        var fire = Obj("Campfire(Clone)");
        Assert.Equal("(3.00, 0.50, 3.00)", fire.transform.position.ToString());
        Assert.Equal(90, fire.transform.eulerAngles.y, 2);
        Assert.Equal(1, Count(ItemType.Campfire));
        Assert.Equal(ItemType.Campfire, GC.buildsaver.builds.Single().it);
        Assert.Equal(fire, GC.buildsaver.builds.Single().G_O);
        Assert.Equal(0, BuildButton);

        Use(ItemType.Campfire);
        Run("frames 2", "tap Canvas/Game/Playing/BtnCancel", "frames 1");
        // After the cancel, only the placed campfire exists, the item is not used up and no second
        // build record appears.
        Assert.Single(Object.FindObjectsOfType<CraftingObject>(), c => c.name == "Campfire(Clone)");
        Assert.Equal(1, Count(ItemType.Campfire));
        Assert.Single(GC.buildsaver.builds);
        NoExceptions();
    }

    [Fact]
    public void AFloorOnlyItemIsPlacedOnlyOnAFloorPlace()
    {
        Begin();
        GC.LootTheItem(ItemType.Wall);
        Use(ItemType.Wall);
        Run("frames 2");
        // FloorPlace stays shown only while a wall is selected, and the Window child of
        // Wall(Clone) is inactive before placing and active after.
        Assert.True(C<MeshRenderer>("FloorPlace").enabled);
        Assert.False(Obj("Prefabs").activeSelf);
        Assert.False(Obj("Wall(Clone)/Window").activeSelf);
        Assert.Equal(0, BuildButton);
        // From the player position (-20, 1, -3), the wall is expected at (-20, 1, 0).
        Run("move FPSController -20 1 -3", "frames 3");
        Assert.Equal(1, BuildButton);
        Run(Create, "frames 1");
        Assert.Equal(0, Count(ItemType.Wall));
        Assert.Equal("(-20.00, 1.00, 0.00)", Obj("Wall(Clone)").transform.position.ToString());
        Assert.True(Obj("Wall(Clone)/Window").activeSelf);
        Assert.False(C<MeshRenderer>("FloorPlace").enabled);
        NoExceptions();
    }

    [Fact]
    public void ABoatIsPlacedOnlyOnWater()
    {
        Begin();
        GC.LootTheItem(ItemType.Boat);
        Use(ItemType.Boat);
        Run("frames 2");
        Assert.Equal("Of", Get("Creator", "MeshRenderer.material.name"));
        Assert.Equal(0, BuildButton);
        // At z -24 the boat may be placed and at z -10 it may not; placed from z -24, it is
        // expected at z -21.
        Run("move FPSController 50 1 -24", "frames 2");
        Assert.Equal("On", Get("Creator", "MeshRenderer.material.name"));
        Assert.Equal(1, BuildButton);
        Run("move FPSController 50 1 -10", "frames 2");
        Assert.Equal("Of", Get("Creator", "MeshRenderer.material.name"));
        Assert.Equal(0, BuildButton);
        Run("move FPSController 50 1 -24", "frames 2", Create, "frames 1");
        Assert.Equal(0, Count(ItemType.Boat));
        Assert.Equal("(50.00, 1.00, -21.00)", GC.buildsaver.builds.Single().G_O.transform.position.ToString());
        NoExceptions();
    }

    [Fact]
    public void BuildsStandAgainAfterARestartUntilAReplay()
    {
        Begin();
        GC.LootTheItem(ItemType.Campfire);
        GC.LootTheItem(ItemType.Wall);
        Use(ItemType.Campfire);
        Run("frames 2", "click Canvas/Game/Playing/Slider Slider.set_value 2", "frames 2", Create, "frames 1");
        Use(ItemType.Wall);
        Run("move FPSController -20 1 -3", "frames 3", Create, "frames 1");
        // After Restart, both builds are expected back in placing order with their positions and
        // the campfire's yaw, until Replay empties the list.
        Restart();
        Run("frames 2");
        Assert.Equal(new[] { ItemType.Campfire, ItemType.Wall }, GC.buildsaver.builds.Select(b => b.it));
        Assert.Equal("(0.00, 0.50, 3.00)", Obj("Campfire(Clone)").transform.position.ToString());
        Assert.Equal(90, Obj("Campfire(Clone)").transform.eulerAngles.y, 2);
        Assert.Equal("(-20.00, 1.00, 0.00)", Obj("Wall(Clone)").transform.position.ToString());
        Run("move FPSController 0 1 3", "frames 2");
        Assert.True(Obj("Canvas/Game/Playing/BtnCook").activeSelf);

        Run("click GameController GameController.Replay", "frames 40");
        Assert.Empty(GC.buildsaver.builds);
        Assert.Null(Obj("Campfire(Clone)"));
        NoExceptions();
    }
}
