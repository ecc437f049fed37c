using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests : Play
{
    const string Create = "click Creator Creator.CreateObj";

    [Fact]
    public void APreviewFollowsTheTargetAndIsPlacedThere()
    {
        Begin();
        GC.LootTheItem(ItemType.Campfire, 2);
        Run("click GameController GameController.UseItem 16", "frames 2");
        Assert.Equal(1, Obj("Canvas/Game/Playing/BtnCreate").transform.localScale.x);
        Assert.Equal("On", Get("Creator", "MeshRenderer.material.name"));
        Assert.Equal("(0.00, 0.50, 3.00)", Get("Creator", "Transform.position"));
        C<UnityEngine.UI.Slider>("Canvas/Game/Playing/Slider").value = 2;
        Run("move FPSController 3.4 1 0", "frames 2");
        Assert.Equal("(3.00, 0.50, 3.00)", Get("Creator", "Transform.position"));
        Assert.Equal(90, Obj("Creator").transform.eulerAngles.y, 2);
        Run(Create, "frames 1");
        var fire = Obj("Campfire(Clone)");
        Assert.Equal("(3.00, 0.50, 3.00)", fire.transform.position.ToString());
        Assert.Equal(1, Count(ItemType.Campfire));
        Assert.Equal(ItemType.Campfire, GC.buildsaver.builds.Single().it);
        Assert.Equal(fire, GC.buildsaver.builds.Single().G_O);
        Assert.Equal(0, Obj("Canvas/Game/Playing/BtnCreate").transform.localScale.x);

        Run("click GameController GameController.UseItem 16", "frames 2", "click Creator Creator.CancelCreate", "frames 1");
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
        Run("click GameController GameController.UseItem 17", "frames 2");
        Assert.True(C<MeshRenderer>("FloorPlace").enabled);
        Assert.False(Obj("Prefabs").activeSelf);
        Assert.False(Obj("Wall(Clone)/Window").activeSelf);
        Run(Create, "frames 1");
        Assert.Equal(1, Count(ItemType.Wall));
        Run("move FPSController -20 1 -3", "frames 3");
        Assert.Equal(1, Obj("Canvas/Game/Playing/BtnCreate").transform.localScale.x);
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
        Run("click GameController GameController.UseItem 18", "frames 2", Create, "frames 1");
        Assert.Equal(1, Count(ItemType.Boat));
        Assert.Empty(GC.buildsaver.builds);
        Run("move FPSController 50 1 -24", "frames 2");
        Assert.Equal("Of", Get("Creator", "MeshRenderer.material.name"));
        Run(Create, "frames 1");
        Assert.Equal(0, Count(ItemType.Boat));
        Assert.Equal("(50.00, 1.00, -21.00)", GC.buildsaver.builds.Single().G_O.transform.position.ToString());
        NoExceptions();
    }
}
