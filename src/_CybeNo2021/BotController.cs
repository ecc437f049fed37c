/*
 * An enemy or animal that loses the current weapon's damage each time the player's melee trigger
 * touches it while alive; each hit also calls WeaponsStrenght.Instance.Breaking(1). Update marks
 * it dead once, when health is zero or less, and enables its LootItem.
 */
using UnityEngine;

/// <summary>
/// Животное или бот: при 0 здоровья умирает, тушу можно обыскать 
/// </summary>
public class BotController : MonoBehaviour {
    public float HealthCurrent = 100;
    public bool isDead;

    void Update() {
        if (HealthCurrent <= 0 && !isDead) {
            isDead = true;
            GetComponent<LootItem>().enabled = true;
        }
    }

    void OnTriggerEnter(Collider col) {
        WeaponController wc = GameController.Instance.weaponController;
        if (col == wc.meleeTrigger && !isDead) {
            HealthCurrent -= wc.weapons[wc.currentWeaponId].damage;
            WeaponsStrenght.Instance.Breaking(1);
        }
    }

    public void Disappear() {
        Destroy(gameObject);
    }
}
