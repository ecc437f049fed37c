/// <summary>
/// Быстрая панель: копии предметов рюкзака 
/// </summary>
public class InventoryHotPanel : InventoryPanel
{
	private static InventoryHotPanel _instance;

	public static new InventoryHotPanel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryHotPanel>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Syncs one entry with a backpack count: zero or less removes it, and an existing entry takes
	/// the new count. A missing entry is copied from the backpack only if the backpack holds that
	/// type; otherwise nothing happens.
	/// </summary>
	public void UpdateItemCount(ItemType type, int count)
	{
		if (count <= 0)
		{
			RemoveItem(type);
		}
		else if (itemsDictionary.ContainsKey(type))
		{
			itemsDictionary[type].count = count;
		}
		else if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = Instantiate(InventoryBackpack.Instance.itemsDictionary[type]);
			item.count = count;
			AddItemButton(item);
		}
	}
}
