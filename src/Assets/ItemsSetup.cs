/*
 * Central item-data lookup filled from the Inspector: the weapon, food, clothes and other stat
 * arrays are merged on first use into one dictionary keyed by item type. The name, sprite and
 * prefab accessors read through that dictionary, and the string helpers map text to enum values. A
 * scene-wide instance is found lazily and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemsSetup : MonoBehaviour
{
    static ItemsSetup _instance;
    public ItemStats[] weapons;
    public FoodStats[] foods;
    public ClothesStats[] clothes;
    public ItemStats[] others;
    Dictionary<ItemType, ItemStats> _itemsDictionary;

    public CraftingRecipe[] recipes;

    public static ItemsSetup Instance
    {
        get
        {
            // Unity's null check is also true for a destroyed instance, so the scene is searched
            // again; this stays null if no ItemsSetup exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemsSetup>();
            }
            return _instance;
        }
    }

    public Dictionary<ItemType, ItemStats> itemsDictionary
    {
        get
        {
            // Built once, in the order weapons, foods, others, clothes. Add throws on a repeated
            // key, so each item type may appear in only one entry across all four arrays.
            if (_itemsDictionary == null)
            {
                _itemsDictionary = new Dictionary<ItemType, ItemStats>();
                foreach (ItemStats value in weapons)
                    _itemsDictionary.Add(value.type, value);
                foreach (FoodStats value in foods)
                    _itemsDictionary.Add(value.type, value);
                foreach (ItemStats value in others)
                    _itemsDictionary.Add(value.type, value);
                foreach (ClothesStats value in clothes)
                    _itemsDictionary.Add(value.type, value);
            }
            return _itemsDictionary;
        }
    }

    public string GetName(ItemType type)
    {
        // The indexer throws for a type that is absent from every array.
        return itemsDictionary[type].itemName;
    }
    public ItemType GetType(string type)
    {
        // Matching is exact and case-sensitive; a misspelt name yields Fists.
        ItemType temp = ItemType.Fists;
        foreach (ItemType g in Enum.GetValues(typeof(ItemType)))
        {
            if (g.ToString() == type)
            {
                temp = g;
                break;
            }
        }
        return temp;
    }
    public Slot GetSlot(string type)
    {
        // An unmatched name falls back to body.
        Slot temp = Slot.body;
        foreach (Slot g in Enum.GetValues(typeof(Slot)))
        {
            if (g.ToString() == type)
            {
                temp = g;
                break;
            }
        }
        return temp;
    }
    public GameObject GetPrefab(string type)
    {
        // An unmatched name gives the Fists prefab, so Fists must be in the dictionary.
        ItemType temp = ItemType.Fists;
        foreach (ItemType g in Enum.GetValues(typeof(ItemType)))
        {
            if (g.ToString() == type)
            {
                temp = g;
                break;
            }
        }
        return itemsDictionary[temp].prefab;
    }

    public Sprite GetItemSprite(ItemType type)
    {
        return itemsDictionary[type].inventoryItemSprite;
    }
}
