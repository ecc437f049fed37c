/*
 * Covers gathering, chests, the shop and using backpack items. Tests walk the player to fixed
 * world positions with move or Gather, and tap the Loot, shop and item buttons. They then compare
 * Count, LootJournal messages, panel states and Time.timeScale. Several steps wait a set number of
 * frames for the gathering cooldown to finish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests : Play
{
    const string Loot = "tap Canvas/Game/Playing/BtnLoot";

    [Fact]
    public void GatheringTakesTheCooldownAndEmptiesTheResource()
    {
        Begin();
        Run("move FPSController 10 1 0", "frames 2");
        Assert.True(Obj("Canvas/Game/Playing/BtnLoot").activeSelf);
        Run(Loot, "frames 10");
        Assert.True(Obj("Canvas/Game/Playing/Cooldown").activeSelf);
        // Ten frames in, the cooldown is showing and nothing has been added yet. The wood only
        // arrives during the later 70 frames.
        Assert.Equal(0, Count(ItemType.Wood));
        Run("frames 70");
        Assert.InRange(Count(ItemType.Wood), 1, 3);
        Assert.Contains(LootJournal.Instance.messages, m => m.text == "Wood +" + Count(ItemType.Wood));
        Assert.Null(Obj("Tree"));
        Assert.False(Obj("Canvas/Game/Playing/BtnLoot").activeSelf);
        Assert.Equal(1, Time.timeScale);
        NoExceptions();
    }

    [Fact]
    public void FullBackpackKeepsTheResourceAndSaysSo()
    {
        Begin();
        PD.InventoryMaxSize = PD.InventorySize;
        Run("move FPSController 10 1 0", "frames 2", Loot, "frames 80");
        Assert.Equal(0, Count(ItemType.Wood));
        Assert.NotNull(Obj("Tree"));
        Assert.Contains(LootJournal.Instance.messages, m => m.text == "Inventory is full");
    }

    [Fact]
    public void FishWaterAndMoneyResources()
    {
        Begin();
        int tries = 0;
        Gather(38, -40);
        Assert.False(Obj("Canvas/Game/Playing/BtnLoot").activeSelf);
        while (Count(ItemType.Fish) == 0 && tries++ < 50) Gather(38, -40);
        Assert.InRange(tries, 1, 49);
        Gather(36, -30);
        Assert.Equal(1, Count(ItemType.Bottle));
        Gather(15, -10);
        Assert.Equal(50, GC.scores);
    }

    [Fact]
    public void BoxLootIsTakenAndTheRestStaysInTheBox()
    {
        Begin();
        var chest = C<LootItem>("Chest");
        Assert.NotEmpty(chest.whatToLoot);
        // Chest contents exclude Map-grade items, and each type appears only once. That makes
        // kinds both the number of entries and the first figure of the panel counter.
        Assert.All(chest.whatToLoot, i => Assert.NotEqual(itemsGrade.Map, ItemsSetup.Instance.itemsDictionary[i.type].Grade));
        int kinds = chest.whatToLoot.Count;
        Assert.Equal(kinds, chest.whatToLoot.Select(i => i.type).Distinct().Count());
        // the chest drew Bottle twice: its entry holds the sum
        int bottles = chest.whatToLoot.Single(i => i.type == ItemType.Bottle).count;
        Run("move FPSController 20 1 0", "frames 2", Loot, "frames 80");
        // Opening the chest sets timeScale to 0 while the box panel is up; closing the panel
        // restores 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obj("Canvas/Game/BoxPanel").activeSelf);
        Assert.Equal(kinds + " / 6", Get("Canvas/Game/BoxPanel/Counter", "Text.text"));
        var first = BoxPack.Instance.itemsDictionary[ItemType.Bottle];
        Assert.Equal(bottles, first.count);
        Host.Tap(first.gameObject);
        Run("frames 1");
        // Taking the Bottle stack moves its whole count into the backpack, and
        // InventoryBackpackBox also reports the type as held.
        Assert.Equal(bottles, Count(ItemType.Bottle));
        Assert.True(InventoryBackpackBox.Instance.HaveItem(first.type));
        Run("tap Canvas/Game/BoxPanel/Close", "frames 1");
        Assert.False(Obj("Canvas/Game/BoxPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(kinds - 1, chest.whatToLoot.Count);
        Assert.DoesNotContain(chest.whatToLoot, i => i.type == first.type);
        // If Bottle was the only kind, the emptied chest is destroyed after 80 frames.
        if (kinds == 1) { Run("frames 80"); Assert.Null(Obj("Chest")); }
        NoExceptions();
    }

    [Fact]
    public void BuyingNeedsScoresAndRoom()
    {
        Begin();
        Run("tap Canvas/Game/Playing/BtnInventory", "tap Canvas/Game/Inventory/Shop/BuyWood");
        Assert.Equal(0, Count(ItemType.Wood));
        GC.scores = 25;
        Run("tap Canvas/Game/Inventory/Shop/BuyWood");
        Assert.Equal(5, Count(ItemType.Wood));
        // Wood costs 10 scores for 5, so 25 scores become 15.
        Assert.Equal(15, GC.scores);
        PD.InventoryMaxSize = PD.InventorySize;
        Run("tap Canvas/Game/Inventory/Shop/BuyWood");
        // A backpack set to full still accepts more wood into the existing stack, taking it from 5
        // to 10.
        Assert.Equal(10, Count(ItemType.Wood));
        GC.scores = 25;
        // The same button is pointed at Stone, a type the full backpack does not hold. The
        // purchase is refused with the full-inventory message.
        C<BuyResource>("Canvas/Game/Inventory/Shop/BuyWood").itemt = ItemType.Stone;
        Run("tap Canvas/Game/Inventory/Shop/BuyWood");
        Assert.Equal(0, Count(ItemType.Stone));
        Assert.Contains(LootJournal.Instance.messages, m => m.text == "Your inventory is full");
    }

    [Fact]
    public void TappingABackpackItemUsesItAndTheHotPanelFollowsTheCounts()
    {
        Begin();
        GC.LootTheItem(ItemType.Meat, 2);
        Assert.Equal(2, InventoryHotPanel.Instance.itemsDictionary[ItemType.Meat].count);
        Host.Tap(InventoryHotPanel.Instance.itemsDictionary[ItemType.Meat].gameObject);
        Assert.Equal(1, Count(ItemType.Meat));
        // Tapping the hot panel item uses one meat, and the panel's count follows the backpack.
        Assert.Equal(1, InventoryHotPanel.Instance.itemsDictionary[ItemType.Meat].count);
        GC.LootTheItem(ItemType.Wood, 3);
        Use(ItemType.Meat);
        Run("frames 1");
        Assert.False(InventoryHotPanel.Instance.HaveItem(ItemType.Meat));
        Assert.False(InventoryBackpack.Instance.HaveItem(ItemType.Meat));
        Assert.Equal("3", InventoryBackpack.Instance.itemsDictionary[ItemType.Wood].countText.text);
        NoExceptions();
    }
}
