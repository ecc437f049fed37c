/*
 * Equipment-slot icon that shows a worn clothing item's durability and lets the player take it
 * off. A Type of Fists marks an empty slot, and the sprite captured in Awake is restored when the
 * slot empties. UpdateSprites runs on enable and after unequipping, checking the cloth
 * controller's worn-slot dictionary and durability values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ArmoryItemSprite : MonoBehaviour
{
    public Sprite TempSprite;
    public Image SlotImage;
    public Image DurabilityBar;
    public ItemType Type;
    public Slot slot;

    private void OnEnable()
    {
        UpdateSprites();
    }

    private void Awake()
    {
        SlotImage = GetComponent<Image>();
        TempSprite = SlotImage.sprite;
    }

    public void UpdateSprites()
    {
        // If the cloth controller no longer lists anything in this slot, the icon resets to empty
        // before the durability step.
        if (Type != ItemType.Fists && !GameController.Instance.clothController.weared.ContainsKey(slot))
        {
            print(Type.ToString() + " " + slot.ToString() + " not found. Remove");
            Type = ItemType.Fists;
            SlotImage.sprite = TempSprite;
        }

        if (Type != ItemType.Fists)
        {
            DurabilityBar.gameObject.SetActive(true);
            // Fill is current durability over the stat's maximum, e.g. 30 of 120 gives 0.25.
            DurabilityBar.fillAmount = GameController.Instance.clothController.clothes[Type].Durability / GameController.Instance.clothController.clothes[Type].Stats.DurabilityMax;
        }
        else DurabilityBar.gameObject.SetActive(false);
    }

    public void Onclick()
    {
        ItemStats cloth = ItemsSetup.Instance.itemsDictionary[Type];
        ClothesStats c = cloth as ClothesStats;

        // Bags cannot be taken off through this slot.
        if (c != null && c.slot == Slot.bag)
        {
            print("рюкзак снять нельзя");
            return;
        }

        // The item goes back into the inventory, so a free cell is required; otherwise the click
        // does nothing.
        if (Type != ItemType.Fists && GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize)
        {
            print("unwear by interface " + Type.ToString());
            SlotImage.sprite = TempSprite;
            GameController.Instance.clothController.RemoveCloth(c);
            GameController.Instance.LootTheItem(Type, 1, true);
            // The cloth's bonuses are passed negated to remove its maximum-stat additions.
            GameController.Instance.playerData.ChangeMaxStats(-c.AddHealth, -c.AddEnergy, -c.AddWarm, -c.WarmCoaf, -c.BagSlotAdd);
            Type = ItemType.Fists;
            UpdateSprites();
        }
    }
}
