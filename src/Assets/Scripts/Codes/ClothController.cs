/*
 * Tracks the durability of each clothing item and what is worn in each slot. Awake makes one Cloth
 * per ClothesStats in ItemsSetup, at full durability. WearCloth puts that same Cloth object into
 * the item's slot, replacing whatever was there. RemoveCloth empties the slot by slot alone. Hit
 * wears each worn piece down by one, stopping at zero. GetFullResistance sums the resistance of
 * pieces that still have durability and clamps the sum to 0..1.
 */
using System.Collections.Generic;
using UnityEngine;

public enum Slot
{
	head,
	body,
	hand,
	lags,
	steps,
	bag
}

[System.Serializable]
public class Cloth
{
	public float Durability;
	public ClothesStats Stats;
}

public class ClothController : MonoBehaviour
{
	public Dictionary<ItemType, Cloth> clothes = new Dictionary<ItemType, Cloth>();
	public Dictionary<Slot, Cloth> weared = new Dictionary<Slot, Cloth>();

	void Awake()
	{
		foreach (ClothesStats stats in ItemsSetup.Instance.clothes)
		{
			Cloth cloth = new Cloth();
			cloth.Stats = stats;
			cloth.Durability = stats.DurabilityMax;
			clothes[stats.type] = cloth;
		}
	}

	public void WearCloth(ClothesStats stats)
	{
		weared[stats.slot] = clothes[stats.type];
	}

	public void RemoveCloth(ClothesStats stats)
	{
		weared.Remove(stats.slot);
	}

	/// <summary>
	/// Сопротивление всей надетой одежды, от 0 до 1 
	/// </summary>
	public float GetFullResistance()
	{
		float resistance = 0;
		foreach (Cloth cloth in weared.Values)
		{
			if (cloth.Durability > 0)
				resistance += cloth.Stats.Resistance;
		}
		// For example, pieces with 0.4 and 0.8 give 1, not 1.2.
		return Mathf.Clamp01(resistance);
	}

	/// <summary>
	/// Каждый удар изнашивает надетую одежду 
	/// </summary>
	public void Hit()
	{
		foreach (Cloth cloth in weared.Values)
		{
			cloth.Durability = Mathf.Max(0, cloth.Durability - 1);
		}
	}
}
