/*
 * Tracks the durability of the current weapon through GameController.Instance.weaponController.
 * Breaking subtracts damage. Once durability reaches zero, a one-second countdown in Update ends
 * in BreakWeapon. BreakWeapon restores durability to its maximum, equips fists, consumes the item
 * and logs it to LootJournal. Each frame, Update also refreshes the screen item's percent text and
 * fill bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsStrenght : MonoBehaviour {
		
		private static WeaponsStrenght _instance;
		public static WeaponsStrenght Instance {
				get {
						if(_instance == null) {
								_instance = FindObjectOfType<WeaponsStrenght>();
						}
			
						return _instance;
				}
		}

		public WeaponController WC;
		public ScreenItem screenItem;
		/// <summary>
		/// Set when durability reaches zero. While it is true, Breaking ignores further hits, so
		/// the break is handled once.
		/// </summary>
		private bool broken;
		/// <summary>
		/// Seconds left before the broken weapon is removed; it starts at 1 when the weapon breaks.
		/// </summary>
		private float t;
		private ItemType itcurrent;
		public float strenght = 10;
		public float strenghtMax = 10;

		public void Start(){
				if(WC == null) {
						WC = GetComponentInParent<WeaponController>();
				}
		}

		public void Breaking(int damage){
				// Fists are never damaged.
				if(!broken && GameController.Instance.weaponController.currentWeaponType != ItemType.Fists){
						GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability -= damage;
						if(GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability <= 0){
								broken = true;
								t = 1;
						}
				}
		}
		public void UpdateScreenImage(){
				if(GameController.Instance.weaponController.currentWeaponType != ItemType.Fists && 
				   GameController.Instance.weaponController.currentWeaponType != ItemType.Bow && 
				   GameController.Instance.weaponController.currentWeaponType != ItemType.FishingPole){
						screenItem.PercentText.text = (100*(GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability/GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax)).ToString() + "%";
						// The bar fill is durability divided by its maximum; the text above shows
						// that ratio times 100.
						screenItem.FillArea.fillAmount = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability/GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax;
				} else {
						// Fists, bow and fishing pole show no percent and a full bar.
						screenItem.PercentText.text = "";
						screenItem.FillArea.fillAmount = 1;
				}
		}
		private void BreakWeapon(ItemType it){ 
				// This runs before Equip, so currentWeaponId still points at the broken weapon's
				// slot when its durability is restored.
				GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax;
				GameController.Instance.Equip(ItemType.Fists);
				GameController.Instance.ConsumeItem(it);
				LootJournal.Instance.AddText(it + " is broken", ItemsSetup.Instance.itemsDictionary[it].inventoryItemSprite);
				// Clearing the flag stops Update from calling this again.
				broken = false;
		}

		public void Update(){
				UpdateScreenImage();
				if(broken){
						t -= Time.deltaTime;
						if(t < 0){
								// Uses whichever weapon type is current when the countdown ends.
								BreakWeapon(GameController.Instance.weaponController.currentWeaponType);
						}

				}
		}
}
