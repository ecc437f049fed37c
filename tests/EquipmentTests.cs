/*
 * Checks equipment. A tool equipped from the backpack wears down with each hit until it breaks
 * back to fists. Worn clothes and bags change health, armour and backpack size until they are
 * taken off. Items are handed over with GC.LootTheItem, equipped through Use or slot taps, and
 * read back from the controllers and HUD texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipmentTests : Play
{
    const string Swing = "tap Canvas/Game/Playing/BtnAttack";

    [Fact]
    public void AToolWearsByAttacksUntilItBreaksAndTheCarcassCanBeLooted()
    {
        Begin();
        GC.LootTheItem(ItemType.Axe);
        Use(ItemType.Axe);
        Run("tap Canvas/Game/Inventory/Close", "frames 1");
        Assert.Equal("Axe", Get("FPSController", "WeaponController.currentWeaponType"));
        Assert.Equal(ItemType.Axe, InventoryEquipped.Instance.items.Single().type);
        Assert.Equal("100%", Get("Canvas/Game/Playing/ScreenItem/Percent", "Text.text"));
        Assert.Equal("Axe", C<ScreenItem>("Canvas/Game/Playing/ScreenItem").ToolImage.sprite.name);

        // a tap during the swing is refused; the swing's animation event ends it
        Run("move FPSController -30 1 -42", "frames 2", Swing, "frames 2", Swing, "frames 50");
        // Two taps during one swing count as a single hit: the deer reads 60 health and the axe
        // 66.6%, one third used, so three hits break it.
        Assert.Equal(60, C<BotController>("Deer").HealthCurrent);
        Assert.StartsWith("66.6", Get("Canvas/Game/Playing/ScreenItem/Percent", "Text.text"));
        Assert.Contains("Attack", GC.weaponController.cameraAnimator.triggers);
        Run(Swing, "frames 50", Swing, "frames 50");
        // Two more swings, three hits in all, kill the deer; 60 frames later the axe is gone, the
        // weapon is back to Fists and the journal reports the break.
        Assert.True(C<BotController>("Deer").isDead);
        Run("frames 60");
        Assert.Equal("Fists", Get("FPSController", "WeaponController.currentWeaponType"));
        Assert.Equal(0, Count(ItemType.Axe));
        Assert.Contains(LootJournal.Instance.messages, m => m.text == "Axe is broken");
        Assert.Equal("Loot", Obj("Deer").tag);

        // Standing 1.5 closer brings the carcass within the Loot button's reach. After 80 frames
        // it has yielded two meat and the deer object is gone.
        Run("move FPSController -30 1 -40.5", "frames 2", "tap Canvas/Game/Playing/BtnLoot", "frames 80");
        Assert.Equal(2, Count(ItemType.Meat));
        Assert.Null(Obj("Deer"));
        NoExceptions();
    }

    [Fact]
    public void WearingClothesAndBagsChangesStatsAndTheyComeOff()
    {
        Begin();
        GC.LootTheItem(ItemType.Jacket);
        GC.LootTheItem(ItemType.SmallBag);
        GC.LootTheItem(ItemType.BigBag);
        int max = PD.InventoryMaxSize;
        Use(ItemType.Jacket);
        Assert.Equal(120, PD.healthMax);
        Assert.Equal("Jacket", GC.Body.SlotImage.sprite.name);
        Assert.Equal(0, Count(ItemType.Jacket));

        Run("tap Canvas/Game/Inventory/Clothes/Head"); // an empty slot
        Run("tap Canvas/Game/Inventory/Backpack/SmallBagInventoryItem(Clone)");
        // Each bag adds to the base size read before. SmallBag gives +5, then BigBag takes the bag
        // slot and gives +10 in total rather than +15.
        Assert.Equal(max + 5, PD.InventoryMaxSize);
        Run("tap Canvas/Game/Inventory/Backpack/BigBagInventoryItem(Clone)");
        Assert.Equal(max + 10, PD.InventoryMaxSize);
        Assert.Equal(ItemType.BigBag, GC.clothController.weared[global::Slot.bag].Stats.type);
        Run("tap Canvas/Game/Inventory/Clothes/Bag");
        Assert.True(GC.clothController.weared.ContainsKey(global::Slot.bag));
        Run("tap Canvas/Game/Inventory/Close", "frames 2");
        Assert.Equal("30%", Get("Canvas/Game/Playing/Armor", "Text.text"));

        PD.ChangeHealth(-10);
        // With the jacket's 30% armour, 10 damage costs about 7 health, so 120 becomes 112 to 113.
        // It also uses one point of durability, leaving 9.
        Assert.InRange(PD.healthCurrent, 112, 113);
        Assert.Equal(9, GC.clothController.clothes[ItemType.Jacket].Durability);
        // the armour takes from damage, not from healing
        float hurt = PD.healthCurrent;
        GC.LootTheItem(ItemType.FriedMeat);
        Use(ItemType.FriedMeat);
        Assert.Equal(hurt + 5, PD.healthCurrent, 3);
        Run("tap Canvas/Game/Inventory/Close");
        GC.clothController.clothes[ItemType.Jacket].Durability = 0;
        Run("frames 2");
        Assert.Equal("0%", Get("Canvas/Game/Playing/Armor", "Text.text"));

        Run("tap Canvas/Game/Playing/BtnInventory", "tap Canvas/Game/Inventory/Clothes/Body");
        // Tapping the body slot takes the jacket off. It returns to the backpack and health max
        // goes back to 100.
        Assert.Equal(1, Count(ItemType.Jacket));
        Assert.Equal(100, PD.healthMax);
        Assert.False(GC.clothController.weared.ContainsKey(global::Slot.body));
        NoExceptions();
    }
}
