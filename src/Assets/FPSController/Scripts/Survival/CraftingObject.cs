/*
 * A campfire trigger that, while the player is inside, turns on GameController's canCook, the
 * player's nearFire flag and the cook button.
 */
using UnityEngine;

/// <summary>
/// Костёр: рядом с ним можно готовить и греться 
/// </summary>
public class CraftingObject : MonoBehaviour
{
	public ItemType currentType = ItemType.Campfire;

	void OnTriggerEnter(Collider coll)
	{
		if (coll.CompareTag("Player"))
			SetNearFire(true);
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.CompareTag("Player"))
			SetNearFire(GameController.Instance.playerController.craftingObjects.Exists(c => c != this));
	}

	void SetNearFire(bool on)
	{
		GameController gc = GameController.Instance;
		gc.canCook = on;
		gc.playerData.nearFire = on;
		gc.CookButton.SetActive(on);
	}
}
