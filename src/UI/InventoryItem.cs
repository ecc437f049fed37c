/*
 * An item button that acts on click according to its usingType, sending the item to
 * GameController's loot, eat, wear, equip or build handler. Each frame it shows its count only
 * when the count is above one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Кнопка предмета в панели; нажатие использует предмет 
/// </summary>
public class InventoryItem : MonoBehaviour, IPointerClickHandler
{
	public ItemType type;
	public int count;
	public bool showCount = true;
	public ItemUsingType usingType;
	public ItemStats itemStats;
	public InventoryPanel parentInventory;
	public Text countText;

	void Update()
	{
		countText.text = showCount && count > 1 ? count.ToString() : "";
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		GameController gc = GameController.Instance;
		switch (usingType)
		{
			case ItemUsingType.Loot:
				// Looting works only from a box. The item leaves BoxPack only if GameController
				// reports canloot after LootTheItem, and then the panel beside the box is rebuilt.
				if (parentInventory is BoxPack)
				{
					gc.LootTheItem(type, count);
					if (gc.canloot)
					{
						BoxPack.Instance.RemoveItem(type, true);
						InventoryBackpackBox.Instance.GatherAllitem();
					}
				}
				break;
			case ItemUsingType.Eat:
				gc.Eat(type);
				break;
			case ItemUsingType.Wear:
				gc.Wear(type);
				break;
			case ItemUsingType.Equip:
				gc.Equip(type);
				break;
			case ItemUsingType.Build:
				// Build items pass the enum's integer value.
				gc.UseItem((int)type);
				break;
		}
	}
}
