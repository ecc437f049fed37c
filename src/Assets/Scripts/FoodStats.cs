/*
 * Serializable consumable stats: amounts given to health, energy, fullness, oxygen and water.
 */
using UnityEngine;

[System.Serializable]
public class FoodStats : ItemStats
{
    public int healingAmount;
    public int energyAmount;
    public int fulnessAmount;
    public int oxygenAmount;
    public int waterAmount;
}
