/*
 * A panel that shows only the equipped item. AddItem destroys every item already shown, then
 * parents the incoming one here at unit scale and records it by type. Unlike AddItemButton, it
 * does not set the item's parentInventory.
 */
using UnityEngine;

/// <summary>
/// Экипированный предмет 
/// </summary>
public class InventoryEquipped : InventoryPanel
{
	private static InventoryEquipped _instance;

	public static new InventoryEquipped Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryEquipped>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Показать новый предмет вместо прежнего 
	/// </summary>
	public override void AddItem(InventoryItem incomingItem)
	{
		foreach (InventoryItem item in itemsDictionary.Values)
		{
			Destroy(item.gameObject);
		}
		itemsDictionary.Clear();
		incomingItem.transform.SetParent(transform);
		incomingItem.transform.localScale = Vector3.one;
		itemsDictionary[incomingItem.type] = incomingItem;
	}
}
