/*
 * Base for item panels. Items are child buttons kept in a dictionary keyed by ItemType, so a panel
 * holds at most one button per type. Adding a second button of the same type replaces the entry
 * but leaves the old object in place. AddItemButton reparents the button at unit scale and makes
 * this panel its owner. RemoveItem destroys the button and drops its key, and does nothing for an
 * absent type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Основа панелей с предметами 
/// </summary>
public class InventoryPanel : MonoBehaviour, IDropHandler
{
	private static InventoryPanel _instance;
	public GridLayoutGroup gridLayoutGroup;
	public Dictionary<ItemType, InventoryItem> itemsDictionary = new Dictionary<ItemType, InventoryItem>();

	/// <summary>
	/// Finds the first InventoryPanel in the scene on first use and caches it; subclasses hide this
	/// with their own Instance.
	/// </summary>
	public static InventoryPanel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryPanel>();
			}
			return _instance;
		}
	}

	public List<InventoryItem> items
	{
		// Builds a new list on each call, so callers may change the panel while looping over the
		// result.
		get { return itemsDictionary.Values.ToList(); }
	}

	/// <summary>
	/// Положить кнопку предмета в панель 
	/// </summary>
	public void AddItemButton(InventoryItem item)
	{
		item.transform.SetParent(transform);
		item.transform.localScale = Vector3.one;
		item.parentInventory = this;
		itemsDictionary[item.type] = item;
	}

	/// <summary>
	/// Accepts drops but does nothing in the base class.
	/// </summary>
	public virtual void OnDrop(PointerEventData eventData)
	{
	}

	public virtual void AddItem(InventoryItem incomingItem)
	{
		AddItemButton(incomingItem);
	}

	public virtual void RemoveItem(InventoryItem item)
	{
		RemoveItem(item.type);
	}

	public virtual void RemoveItem(ItemType type)
	{
		if (itemsDictionary.ContainsKey(type))
		{
			Destroy(itemsDictionary[type].gameObject);
			itemsDictionary.Remove(type);
		}
	}

	public virtual bool HaveItem(ItemType type)
	{
		return itemsDictionary.ContainsKey(type);
	}
}
