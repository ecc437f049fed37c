/*
 * Player's main inventory panel: one InventoryItem button per item type in the inherited
 * itemsDictionary, padded with empty frames up to the player's InventoryMaxSize. Drag-and-drop and
 * AddItem do nothing; contents follow GameController.Instance.playerData, where counterGathered
 * holds the count for each ItemType index. InventorySize is decremented here whenever a type's
 * button is removed. UpdateItemsCount compares the counters with the shown items and calls
 * UpdateItemCount for each type that differs, which creates, recounts or removes buttons.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Основной инвентарь 
/// </summary>
public class InventoryBackpack : InventoryPanel 
{
	public GameObject itemPrefab;
	public GameObject emptyItemPrefab;
	private List<GameObject> emptyList = new List<GameObject>();
	private static InventoryBackpack _instance;
	
	public static InventoryBackpack Instance 
	{
		get 
		{
			if (_instance == null) 
			{
				_instance = FindObjectOfType<InventoryBackpack>();
			}
			return _instance;
		}

	}

	/// <summary>
	/// Создание пустой рамки в инвентаре 
	/// </summary>
	public void UpdateEmptyButtons()
	{
		// Rebuilds the frames from scratch: all old ones are destroyed, then max minus used frames
		// are created, e.g. max 12 with 9 types gives 3.
		int maxInv = GameController.Instance.playerData.InventoryMaxSize;
		int currentInv = itemsDictionary.Count;
		int emptyCount = maxInv - currentInv;
		int count = emptyList.Count;
		UnityEngine.Debug.LogWarning("Переписать!");
		for (int i = 0; i < count; i++)
		{
			var item = emptyList[0];
			Destroy(item);
			emptyList.RemoveAt(0);
		}
		// A negative difference creates no frames.
		for (int i = 0; i < emptyCount; i++)
		{
			var item = Instantiate(emptyItemPrefab);
			item.transform.SetParent(transform);
			item.transform.localScale = new Vector3(1,1,1);
			emptyList.Add(item);
		}
	}

	#region Работа с предметами 

	/// <summary>
	/// Отключили 
	/// </summary>
	public override void OnDrop(PointerEventData eventData) 
	{
	}

	/// <summary>
	/// Отключили 
	/// </summary>
	public override void AddItem(InventoryItem incomingItem) {
	}

	public override bool HaveItem(ItemType type) 
	{
		return itemsDictionary.ContainsKey(type);
	}

	/// <summary>
	/// Удалить предмет с рюкзака 
	/// </summary>
	public override void RemoveItem(InventoryItem item) 
	{

		if (item.parentInventory == this) 
		{
			RemoveItem(item.type);
		}
	}

	/// <summary>
	/// Удалить предмет из рюкзака по типу 
	/// </summary>
	public override void RemoveItem(ItemType type) 
	{
		if (itemsDictionary.ContainsKey(type)) 
		{
			print("removeItem " + type);
			InventoryItem item = itemsDictionary[type];
			// A stack loses one unit; only the last unit frees a cell.
			if (item.count > 1) 
			{
				item.count--;
			}
			else 
			{
				itemsDictionary.Remove(type);
				// Freeing a cell lowers the shared InventorySize before the frames are rebuilt.
				GameController.Instance.playerData.InventorySize--;
				Destroy(item.gameObject);
			}
			UpdateEmptyButtons();
		}
	}

	/// <summary>
	/// Полностью удалить предмет из рюкзака 
	/// </summary>
	/// <param name="type">Type.</param>
	public void RemoveItemFull(ItemType type) 
	{
		// Drops the whole stack and its cell but does not rebuild the empty frames.
		if (itemsDictionary.ContainsKey(type))
		{	
			InventoryItem item = itemsDictionary[type];
			GameController.Instance.playerData.InventorySize--;
			itemsDictionary.Remove(type);
			Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Создать предмет для рюкзака 
	/// </summary>
	public InventoryItem InstantiateItem(ItemType type) 
	{
		print("createItem " + type);
		InventoryItem item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
		item.type = type;
		ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
		Image itemImage = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
		itemImage.sprite = itemStats.inventoryItemSprite;
		return item;
	}

	/// <summary>
	/// Обновить список предметов 
	/// </summary>
	public void UpdateItemCount(ItemType type, int count)
	{
		// Counts of zero or below for absent types are ignored, so no empty button is created.
		if (count > 0 || itemsDictionary.ContainsKey(type))
		{
			InventoryItem item;
			if (itemsDictionary.ContainsKey(type))
			{
				item = itemsDictionary[type];
				// A count of zero or below removes the button and frees a cell; the count is still
				// assigned afterward.
				if (count <= 0)
				{
					itemsDictionary.Remove(type);
					GameController.Instance.playerData.InventorySize--;
					Destroy(item.gameObject);
				}
				item.count = count;
			}
			else
			{
					item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
					item.type = type;
					ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
					item.count = count;
					item.showCount = itemStats.showCount;
					// Unlike the box panel, the using type comes from the item's stats.
					item.usingType = itemStats.usingType;
					item.gameObject.name = itemStats.itemName + item.gameObject.name;
					Image itemImage = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
					itemImage.sprite = itemStats.inventoryItemSprite;
					item.itemStats = itemStats;
					AddItemButton(item);
					UpdateEmptyButtons();
			}
		}
	}

	/// <summary>
	/// Обновление списка предметов (в рюкзаке) 
	/// </summary>
	public void UpdateItemsCount()
	{
		// counterGathered is indexed by the integer value of ItemType, so index i means
		// (ItemType)i.
		int length = GameController.Instance.playerData.counterGathered.Count;

		List<ItemType> statisticTemp = new List<ItemType>();
		for (int i = 0; i < length; i++)
		{
			if (GameController.Instance.playerData.counterGathered[i] > 0)
			{
				statisticTemp.Add((ItemType)i);
			}
		}

		List<ItemType> invTemp = items.Select(ii => ii.type).ToList();
		// Types that have counts but no button yet.
		List<ItemType> subtr = statisticTemp.Except(invTemp).ToList();
		// Shown types whose count differs from the counter, including those now at zero.
		List<ItemType> inters = items.Where(ii => !(GameController.Instance.playerData.counterGathered[(int)ii.type] == ii.count)).Select(ii => ii.type).ToList();
		inters.AddRange(subtr);

		foreach (ItemType type in inters)
		{
			int counter = GameController.Instance.playerData.counterGathered[(int)type];
			// For example, counter 0 for a shown type removes it, and counter 5 for an unshown
			// type creates a stack of 5.
			UpdateItemCount(type, counter);
		}
	}

	#endregion
}
