/*
 * Serializable record for one inventory item: its class, type, grade and use type, optional loot
 * and use messages with one-time flags, bullet type, prefab, build mode, sprite and starting
 * count.
 */
using UnityEngine;

[System.Serializable]
public class ItemStats {
    public string itemName;
    public ItemClass itemClass;
    public ItemType type;
    public itemsGrade Grade;
    public ItemUsingType usingType;

    public bool hasMessageAfterLoot;
    public bool oneTimeMessageAfterLoot;
    public string messageAfterLoot;

    public bool hasMessageAfterUse;
    public bool oneTimeMessageAfterUse;
    public string messageAfterUse;

    public ItemType bullettype;

    public GameObject prefab;
    public buildMode buildMode;
    public Sprite inventoryItemSprite;
    public int countOnStart = 1;
    public bool showCount = true;
}
