/*
 * Plays the crafting and cooking flows through the Play helpers. Each test starts a game with
 * Begin, drives the scene with Run commands and taps, and checks the recipe buttons, inventory,
 * player data and HUD. Items are handed over directly with GC.LootTheItem so that every check
 * starts from a known backpack, and Count reads back the stack sizes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraftingTests : Play
{
    [Fact]
    public void RecipesLoadAndOnlyWhatTheBackpackHoldsCanBeCrafted()
    {
        Begin();
        // Restart saves the game and starts the program again on the same save folder, so the
        // recipe list is checked on a reloaded game.
        Restart();
        Run("frames 2", "tap Canvas/Game/Playing/BtnInventory", "frames 1");
        Assert.Empty(Obj("Canvas/Game/Inventory/Recipes").GetComponentsInChildren<Button>());
        Assert.False(Obj("Canvas/Game/Inventory/RecipeDetails/BtnCraft").activeSelf);
        // The recipe list is only checked after 250 more frames, so the asserts below rely on the
        // recipes having loaded by then.
        Run("frames 250");
        var recipes = ItemsSetup.Instance.recipes;
        Assert.Equal(new[] { ItemType.Axe, ItemType.Campfire, ItemType.Wall, ItemType.Boat }, recipes.Select(r => r.result));
        Assert.Equal(ItemType.Stone, recipes[0].ingredients[1].type);
        Assert.Equal(2, recipes[0].ingredients[1].count);
        GC.LootTheItem(ItemType.Wood, 4);
        var buttons = Obj("Canvas/Game/Inventory/Recipes").GetComponentsInChildren<Button>();
        Assert.Equal("Axe", buttons[0].GetComponentInChildren<Text>().text);
        // White marks a recipe the backpack can pay for. With four wood and no stone, only the
        // third button (Wall, in the order asserted above) is white; the Axe button turns white
        // once its two stones arrive.
        Assert.Equal(new[] { false, false, true, false }, buttons.Select(b => b.GetComponent<Image>().color == Color.white));

        Host.Tap(buttons[0].gameObject);
        // Reads the first line of the show output that contains Ingredients and takes the text
        // after ': '. Each part reads have/need, so Wood 4/2 is met and Stone 0/2 is not.
        Assert.Equal("Wood 4/2 | Stone 0/2", Run("show").Split('\n').First(l => l.Contains("Ingredients")).Split(": ")[1]);
        Assert.False(Obj("Canvas/Game/Inventory/RecipeDetails/BtnCraft").activeSelf);
        GC.LootTheItem(ItemType.Stone, 2);
        Assert.True(Obj("Canvas/Game/Inventory/RecipeDetails/BtnCraft").activeSelf);
        Assert.Equal(Color.white, buttons[0].GetComponent<Image>().color);
        Run("tap Canvas/Game/Inventory/RecipeDetails/BtnCraft");
        Assert.Equal(1, Count(ItemType.Axe));
        // Crafting spends the recipe: 4 wood minus 2 leaves 2, and 2 stone minus 2 leaves 0.
        Assert.Equal(2, Count(ItemType.Wood));
        Assert.Equal(0, Count(ItemType.Stone));
        Assert.False(Obj("Canvas/Game/Inventory/RecipeDetails/BtnCraft").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AtTheFireMeatCooksAndWarmthRises()
    {
        Begin();
        GC.LootTheItem(ItemType.Meat, 2);
        Run("tap Canvas/Game/Playing/BtnCook");
        Assert.Equal(2, Count(ItemType.Meat));
        // Warmth is set to a known 50 so that standing at the fire at (0,1,20) can be seen lifting
        // it above 51 within ten frames.
        PD.warmcurrent = 50;
        Run("move FPSController 0 1 20", "frames 10");
        Assert.True(PD.warmcurrent > 51);
        Assert.True(Obj("Canvas/Game/Playing/BtnCook").activeSelf);
        // with no room for the fried meat the raw meat is kept
        PD.InventoryMaxSize = PD.InventorySize;
        Run("tap Canvas/Game/Playing/BtnCook");
        Assert.Equal(2, Count(ItemType.Meat));
        PD.InventoryMaxSize = 20;
        Run("tap Canvas/Game/Playing/BtnCook");
        Assert.Equal(1, Count(ItemType.Meat));
        Assert.Equal(1, Count(ItemType.FriedMeat));

        // a campfire built beside the fire: leaving one while at the other keeps cooking and warmth
        GC.LootTheItem(ItemType.Campfire);
        Run("move FPSController 0 1 15", "frames 2");
        Use(ItemType.Campfire);
        Run("frames 2", "tap Canvas/Game/Playing/BtnCreate", "move FPSController 0 1 19", "frames 2", "move FPSController 0 1 21", "frames 2");
        Assert.True(GC.canCook && PD.nearFire);
        Assert.True(Obj("Canvas/Game/Playing/BtnCook").activeSelf);
        // Back at the origin, away from both fires, cooking stops at once and warmth falls over
        // the next ten frames.
        Run("move FPSController 0 1 0", "frames 10");
        Assert.False(GC.canCook);
        Assert.False(Obj("Canvas/Game/Playing/BtnCook").activeSelf);
        float w = PD.warmcurrent;
        Run("frames 10");
        Assert.True(PD.warmcurrent < w);
    }

    [Fact]
    public void CraftingTabsMarkTheChosenTab()
    {
        Begin();
        Run("tap Canvas/Game/Playing/BtnInventory", "tap Canvas/Game/Inventory/Tabs/Tab[2]");
        Assert.Equal(new[] { "TabInactive", "TabInactive", "TabActive" }, Obj("Canvas/Game/Inventory/Tabs").GetComponentsInChildren<Image>().Select(i => i.sprite.name));
    }
}
