/*
 * Holds the weapon list and which weapon is current, and drives melee attacks and the return from
 * inventory to play. Attack sets the camera animator's Attack trigger and enables meleeTrigger,
 * the collider BotController checks hits against. Further attacks are refused until
 * SwitchMeleeTrigger(false) runs. Start and CloseInventory hide the inventory and box panels and
 * show the play panel; CloseInventory also unpauses.
 */
using UnityEngine;

[System.Serializable]
public class Weapon
{
	public ItemType type;
	public float damage = 10;
	public float Durability;
	public float DurabilityMax = 10;
	public int bulletsInMag;
	public int bulletsMag;
	public int bulletsMagSize;
}

public class WeaponController : MonoBehaviour
{
	public Weapon[] weapons;
	public int currentWeaponId;
	public ItemType currentWeaponType;
	public Animator cameraAnimator;
	public GameObject playingPanel;
	public GameObject BoxPanel;
	public Collider meleeTrigger;

	void Start()
	{
		ShowPlayingPanel();
	}

	public void ChangeWeaponTo(ItemType type)
	{
		// The first matching weapon wins; a type not in the list leaves the current weapon
		// unchanged.
		for (int i = 0; i < weapons.Length; i++)
		{
			if (weapons[i].type == type)
			{
				currentWeaponId = i;
				currentWeaponType = type;
				return;
			}
		}
	}

	/// <summary>
	/// Кнопка атаки: удар текущим оружием, триггер выключит событие анимации 
	/// </summary>
	public void Attack()
	{
		if (meleeTrigger.enabled)
			return;
		cameraAnimator.SetTrigger("Attack");
		SwitchMeleeTrigger(true);
	}

	public void SwitchMeleeTrigger(bool on)
	{
		meleeTrigger.enabled = on;
	}

	public void CloseInventory()
	{
		ShowPlayingPanel();
		GameController.Instance.SetPause(false);
	}

	void ShowPlayingPanel()
	{
		GameController.Instance.inventorypanel.SetActive(false);
		BoxPanel.SetActive(false);
		playingPanel.SetActive(true);
	}
}
