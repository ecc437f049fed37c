/*
 * Serializable stat block for wearable items: bonuses while worn, resistance, maximum durability
 * and the equipment slot.
 */
using UnityEngine;

[System.Serializable]
public class ClothesStats : ItemStats
{
    [Header("Параметры одежды")]
    public int AddHealth;
    public int AddEnergy;
    public int AddWarm;
    public int BagSlotAdd;
    public float WarmCoaf;
    /// <summary>
    /// Сопротивление 
    /// </summary>
    public float Resistance;
    /// <summary>
    /// Долговечность 
    /// </summary>
    public float DurabilityMax;
    public Slot slot;
}
