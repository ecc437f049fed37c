/*
 * Loot-box panel that mirrors a container's contents as one InventoryItem button per item type,
 * keyed in the inherited itemsDictionary. Drag-and-drop and AddItem do nothing, so items enter
 * only through UpdateItemCount. That method either syncs whole arrays of types and counts or
 * applies a single count change. CurrentSize counts distinct buttons; MaxSize limits new types in
 * the single-change path, where CanPoot records whether the last new type fit. Each entry it
 * creates or updates is marked ItemUsingType.Loot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

/// <summary>
/// Инвентарь рюкзака в ящике 
/// </summary>
public class BoxPack : InventoryPanel 
{
    /// <summary>
    /// Checked only by the single-type UpdateItemCount.
    /// </summary>
    public int MaxSize;
    public int CurrentSize;
    /// <summary>
    /// Set true when the single-type update adds a new type and false when the box is full; left
    /// unchanged for existing types.
    /// </summary>
    public bool CanPoot;

	public GameObject itemPrefab;
	private static BoxPack _instance;
	public LootItem loot;

	public static BoxPack Instance 
	{
		get 
		{
			if (_instance == null) 
			{
				_instance = FindObjectOfType<BoxPack>();
			}
			return _instance;
		}
	}

	#region Работа с предметами 

	/// <summary>
	/// Через ящик работу с перетаскиванием отключаю 
	/// </summary>
	public override void OnDrop(PointerEventData eventData) 
	{
	}

	public override void AddItem(InventoryItem incomingItem) 
	{
	}

	/// <summary>
	/// Удалить предмет из ящика по типу 
	/// </summary>
	public override void RemoveItem(InventoryItem item) 
	{
		// Acts only on items owned by this panel.
		if (item.parentInventory == this) 
		{
			RemoveItem(item.type);
		}
	}
	
	public override void RemoveItem(ItemType type) 
	{
		if (itemsDictionary.ContainsKey(type)) 
		{
			InventoryItem item = itemsDictionary[type];
			// A stack loses one unit; the last unit removes the entry, destroys its button and
			// frees a slot.
			if (item.count > 1) 
			{
				item.count--;
			}
			else 
			{
				itemsDictionary.Remove(type);
				Destroy(item.gameObject);
				CurrentSize--;
			}
		}
	}

	public override bool HaveItem(ItemType type) 
	{
		return itemsDictionary.ContainsKey(type);
	}

	/// <summary>
	/// Удалить предмет по типу из ящика 
	/// </summary>
	public void RemoveItem(ItemType type, bool a) 
	{
		// Unlike RemoveItem(type), this drops the whole stack regardless of its count.
		if (itemsDictionary.ContainsKey(type))
		{	
			InventoryItem item = itemsDictionary[type];
			itemsDictionary.Remove(type);
			Destroy(item.gameObject);
			CurrentSize--;
		}
	}

	/// <summary>
	/// Создать предмет для ящика 
	/// </summary>
	public InventoryItem InstantiateItem(ItemType type) 
	{
		InventoryItem item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
		item.type = type;
		ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
		// Takes the first Image on a child, skipping any Image on the root object.
		Image itemImage = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
		itemImage.sprite = itemStats.inventoryItemSprite;
		return item;
	}

	/// <summary>
	/// Обновление списка вещей, если есть новые то добавить, если надо удалить старое
	/// </summary>
	public void UpdateItemCount(ItemType[] type, int[] count) 
	{
		for (int i = 0; i < type.Length; i++)
		{
			// Fists entries are skipped.
			if (type[i] == ItemType.Fists)
			{
				continue;
			}
			InventoryItem item;
			if (itemsDictionary.ContainsKey(type[i]))
			{
				item = itemsDictionary[type[i]];
				// A count of zero or below removes the entry and destroys its object; the count is
				// still written afterward.
				if (count[i] <= 0)
				{
					itemsDictionary.Remove(type[i]);
					Destroy(item.gameObject);
					CurrentSize--;
				}
				item.count = count[i];
			}
			else
			{
					// The array path adds new types without checking MaxSize.
					CurrentSize++;
					item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
					item.type = type[i];
					ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type[i]];
					item.count = count[i];
					item.showCount = itemStats.showCount;
					item.gameObject.name = itemStats.itemName + item.gameObject.name;
					Image itemImage = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
					itemImage.sprite = itemStats.inventoryItemSprite;
					item.itemStats = itemStats;
					AddItemButton(item);
			}
			item.usingType = ItemUsingType.Loot;
		}
	}
	public void UpdateItemCount(ItemType type, int count)
	{
		// Gives the trailing usingType write a target when the box is full.
		InventoryItem item = new InventoryItem();
		if (itemsDictionary.ContainsKey(type))
		{
			item = itemsDictionary[type];
			// count is a change here: 3 in the box plus -3 gives 0, which removes the entry.
			if (item.count + count <= 0)
			{
				itemsDictionary.Remove(type);
				Destroy(item.gameObject);
				CurrentSize--;
			}
			item.count += count;
		}
		else if (CurrentSize < MaxSize)
		{
			CurrentSize++;
			CanPoot = true;
            item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
			item.type = type;
			ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
			item.count = count;
			item.showCount = itemStats.showCount;
			item.gameObject.name = itemStats.itemName + item.gameObject.name;
			// Finds the icon through the child named Image, unlike the array path.
			Image itemImage = item.transform.Find("Image").GetComponent<Image>();
			itemImage.sprite = itemStats.inventoryItemSprite;
			item.itemStats = itemStats;
			AddItemButton(item);
		}
        else
        {
            CanPoot = false;
        }
		item.usingType = ItemUsingType.Loot;
	}
	#endregion
}
