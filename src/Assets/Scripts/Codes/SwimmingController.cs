/*
 * Tracks whether the player touches a trigger on the Water layer and copies that into
 * GameController's water-collecting flag and button.
 */
using UnityEngine;

public class SwimmingController : MonoBehaviour
{
	public bool inWater;

	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.layer == LayerMask.NameToLayer("Water"))
			SetInWater(true);
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.gameObject.layer == LayerMask.NameToLayer("Water"))
			SetInWater(false);
	}

	void SetInWater(bool on)
	{
		inWater = on;
		GameController.Instance.canCollectWater = on;
		GameController.Instance.btnCollectWater.SetActive(on);
	}
}
