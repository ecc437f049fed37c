/*
 * Shop entry that shows a resource's sprite, name, cost and pack size. A purchase spends scores to
 * add count units through LootTheItem. It needs enough scores and either a free inventory cell or
 * an existing stack of the same type; otherwise the journal reports a full inventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyResource : MonoBehaviour 
{
	public GameController gc;
	public Image imgRes;
	public Text txtRes;
	public Text txtCount;
	public Text txtCost;

	public ItemType itemt;
	public int count;
	public int cost;
	public string txt;
	public Sprite sp;

	void Awake()
	{
		imgRes.sprite = sp;
		txtRes.text = ItemsSetup.Instance.GetName(itemt);
		txtCost.text = cost.ToString();
		txtCount.text = "x" + count.ToString();
	}

	public void BuyR()
	{
		// With too few scores, nothing happens and no message is shown.
		if (gc.scores >= cost)
		{
			bool hasRoom = false;
			if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize)
			{
				hasRoom = true;
			}
			else
			{
				// A full inventory can still take the purchase if it would join an existing stack.
				if (InventoryBackpack.Instance.HaveItem(itemt))
				{
					hasRoom = true;
				}
			}
			if(hasRoom)
			{
				gc.LootTheItem(itemt, count, false);
				gc.scores -= cost;
				LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", itemt.ToString());
			}
			else
			{
				LootJournal.Instance.AddText("Your inventory is full");
			}
		}
	}
}
