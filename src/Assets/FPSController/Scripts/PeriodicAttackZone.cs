/*
 * Damages the player repeatedly while they stay inside this trigger. Entering arms a countdown of
 * half a period, and Update applies damage each time the countdown crosses zero, then rearms a
 * full period. Leaving sets the timer negative, so Update stops counting.
 */
using UnityEngine;

public class PeriodicAttackZone : MonoBehaviour
{
	public float damage = 2;
	public float period = 0.5f;

	bool active;
	float attackTime;

	void Update ()
	{
		if (attackTime > 0) {
			attackTime -= Time.deltaTime;
			if (attackTime < 0) {
				//Apply Damage
				GameController.Instance.playerData.ChangeHealth(-damage, true, true);
				attackTime = period;
			}
		}
	}

	void OnTriggerEnter(Collider coll)
	{
		if (coll.tag == "Player") {
			attackTime = period/2;
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.tag == "Player") {
			attackTime = -1;
		}
	}
}
