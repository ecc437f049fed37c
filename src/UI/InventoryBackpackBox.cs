/// <summary>
/// Рюкзак рядом с открытым ящиком 
/// </summary>
public class InventoryBackpackBox : InventoryPanel
{
	private static InventoryBackpackBox _instance;

	public static new InventoryBackpackBox Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryBackpackBox>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Собрать все предметы рюкзака 
	/// </summary>
	public void GatherAllitem()
	{
		// Loops over a copied list of types, so removing entries from itemsDictionary during the
		// loop is allowed.
		foreach (ItemType type in items.ConvertAll(i => i.type))
		{
			RemoveItem(type, true);
		}
		// Then fills the panel with copies of every backpack item, so it mirrors the backpack.
		foreach (InventoryItem item in InventoryBackpack.Instance.items)
		{
			AddItemButton(Instantiate(item));
		}
	}

	public void RemoveItem(ItemType type, bool full)
	{
		RemoveItem(type);
	}
}
