using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Дерево с цветком: его добыча та, что задаёт цветок 
/// </summary>
public class TreeController : MonoBehaviour {
    public CraftingRecipe loot;

    void Awake() {
        GetComponent<LootItem>().whatToLoot = new List<CraftingIngredient>(loot.ingredients);
    }
}
