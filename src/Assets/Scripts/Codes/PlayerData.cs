/*
 * Keeps the player's survival stats: health, energy and its cap, fullness, oxygen, water and
 * warmth. It drains or refills them per tick and mirrors them onto UI bars. UpdateStats applies
 * one tick of every enabled rate and deals health damage for exhausted stats. It then runs the
 * Update methods, which clamp each value to its range and refresh bars and journal reminders. The
 * Change methods apply one-off deltas and route health through ChangeHealth, which applies
 * clothing resistance and leaves death to PlayerController via UpdateHealth. Awake must run first,
 * because it fills every stat and finds the PlayerController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerData : MonoBehaviour
{
	/// <summary>
	/// Seconds between repeated low-health journal messages after the first one.
	/// </summary>
	private const float LOW_HEALTH_INFO_TIME = 15.0f;

    [Header("Stats")]
    public float healthMax;
    public float healthCurrent;
	public int travelLevel;
	/// <summary>
	/// Health after the last ChangeHealth that moved it, so later logic acts only on real changes.
	/// </summary>
	public float lastHealth;

	public UnderwaterCamera underwaterCamera;

    public float energyMax;
    public float energyCurrent;
    private float energyRegenStore;
    public float maxEnergyMax;
    public float maxEnergyCurrent;
    public string maxEnergyText;
    private float maxEnergyRegenStore;
    private float maxEnergyTimer;
    public float fulnessMax;
    public float fulnessCurrent;
    private float fulnessRegenStore;
    public float hungryTimer;
    public float oxygenMax;
    public float oxygenCurrent;
    private float oxygenUnderRegenStore;
    private float oxygenOverRegenStore;
    public float waterMax;
    public float waterCurrent;
    private float waterRegenStore;

    public Animator redEffectAnimator;

    public WeaponController wc;
    public ClothController cc;
    public int numberofweapon;
    public ItemType typeofitem;

    public int Score;
    public GameState gameState;
    public RecipeList recList;

    [Header("References/bar")]
    public StatBar barHealth;
    public StatBar barEnergy;
    public StatBar barMaxEnergy;
    public StatBar barFulness;
    public StatBar barOxygen;
    public StatBar barWater;
    public StatBar barWarm;

    [Header("References/text")]
    public Text WeaponStats;
    public Text ArmorStats;

    [Header("Counters")]
    public List<int> counterKilled;
    public List<int> counterGathered;
	public float lastHit;
    private PlayerController playerController;

    [Header("Energy")]
    public bool useEnergy = true;
    public float energyRegenPerSecond = 2.0f;

    [Header("MaxEnergy")]
    public bool useMaxEnergy = true;
    public float maxEnergyRegenPerSecond = 2.0f;

    [Header("Fulness")]
	public bool useFulness = true;
	public float fulnessRegenPerSecond = -0.2f;
    public float hungryModifier = 0.3f;
    public string hungryText = "I am hungry";
    public float hungryTime = 20.0f;

    [Header("Oxygen")]
	public bool useOxygen = true;
	public float oxygenUnderRegenPerSecond = -3f;
	public float oxygenOverRegenPerSecond = 11f;

	[Header("Water")]
	public bool useWater = true;
	public float waterRegenPerSecond = -0.2f;

    [Header("Inventory")]
    public int InventoryMaxSize = 15;
    public int InventorySize;

    [Header("Warm")]
    public bool useWarm = true;
    public bool nearFire = false;
    public float WarmResistance = 3f ;
    public bool warmHypothermia;
    public float warmmax;
    public float warmcurrent;
    /// <summary>
    /// Recomputed on every read of WarmRegenPerSecond, so anything written here is overwritten.
    /// </summary>
    public float _WarmRegenPerSecond;
    /// <summary>
    /// Cold drain scales inversely with resistance: WarmResistance 3 gives -0.5/3, about -0.17 per
    /// second. Being near fire replaces it with +10.
    /// </summary>
    public float WarmRegenPerSecond
    {
        get
        {
            _WarmRegenPerSecond = - 0.5f / WarmResistance;
            if(nearFire)
            {
                _WarmRegenPerSecond = 10;
            }
            return _WarmRegenPerSecond;
        }   
    }
    private float WarmRegenStore;
    /// <summary>
    /// Unlike the other modifiers this step is not cached, so changes to nearFire or WarmResistance
    /// take effect on the next tick.
    /// </summary>
    private float WarmRegenModifier
    {
        get
        {
            WarmRegenStore = WarmRegenPerSecond * Time.fixedDeltaTime;
            return WarmRegenStore;
        }
    }

    public float warmModifier = 0.2f;
    public string warmText = "I am ...";
    public float warmTime = 20.0f;
    public float warmTimer;

    /// <summary>
    /// A value of -1 means no low-health reminder is pending. ChangeHealth arms it and UpdateStats
    /// counts it down.
    /// </summary>
    private float healthInfoTimer = -1.0f;
	
    /// <summary>
    /// Converts the per-second rate into a per-call step using the fixed time step: 2 per second
    /// with fixedDeltaTime 0.02 adds 0.04 per call. The step is cached on first use, so later edits
    /// to the rate are ignored. A zero rate is recomputed every time and stays zero.
    /// </summary>
    private float energyRegenModifier
    {
        get
        {
            if (energyRegenStore == 0)
            {
                energyRegenStore = energyRegenPerSecond * Time.fixedDeltaTime;
            }
            return energyRegenStore;
        }
    }

    private float maxEnergyRegenModifier
    {
        get
        {
            if (maxEnergyRegenStore == 0)
            {
                maxEnergyRegenStore = maxEnergyRegenPerSecond * Time.fixedDeltaTime;
            }
            return maxEnergyRegenStore;
        }
    }

    private float fulnessRegenModifier
    {
        get
        {
            if (fulnessRegenStore == 0)
            {
                fulnessRegenStore = fulnessRegenPerSecond * Time.fixedDeltaTime;
            }
            return fulnessRegenStore;
        }
    }

    private float oxygenUnderRegenModifier
    {
        get
        {
            if (oxygenUnderRegenStore == 0)
            {
                oxygenUnderRegenStore = oxygenUnderRegenPerSecond * Time.fixedDeltaTime;
            }
            return oxygenUnderRegenStore;
        }
    }
    private float oxygenOverRegenModifier
    {
        get
        {
            if (oxygenOverRegenStore == 0)
            {
                oxygenOverRegenStore = oxygenOverRegenPerSecond * Time.fixedDeltaTime;
            }
            return oxygenOverRegenStore;
        }
    }
    private float waterRegenModifier
    {
        get
        {
            if (waterRegenStore == 0)
            {
                waterRegenStore = waterRegenPerSecond * Time.fixedDeltaTime;
            }
            return waterRegenStore;
        }
    }

    /// <summary>
    /// Every stat starts full. The water bar is optional, and the warmth bar is touched only when
    /// warmth is used.
    /// </summary>
    private void Awake()
    {
      
		healthCurrent = healthMax;
		lastHealth = healthCurrent;
        energyCurrent = energyMax;
        maxEnergyCurrent = maxEnergyMax;
        fulnessCurrent = fulnessMax;
        oxygenCurrent = oxygenMax;
        waterCurrent = waterMax;
        warmcurrent = warmmax;

        barHealth.SetMax((int)healthMax);
        barHealth.SetCurrent((int)healthCurrent);

        barEnergy.SetMax((int)energyMax);
        barEnergy.SetCurrent((int)energyCurrent);
        barMaxEnergy.SetMax((int)maxEnergyMax);
        barMaxEnergy.SetCurrent((int)maxEnergyCurrent);
        barFulness.SetMax((int)fulnessMax);
        barFulness.SetCurrent((int)fulnessCurrent);
        barOxygen.SetMax((int)oxygenMax);
        barOxygen.SetCurrent((int)oxygenCurrent);
        if (useWarm)
        {
            barWarm.SetMax((int)warmmax);
            barWarm.SetCurrent((int)warmcurrent);
        }
        if (barWater != null)
        {
            barWater.SetMax((int)waterMax);
            barWater.SetCurrent((int)waterCurrent);
        }

        playerController = Object.FindObjectOfType<PlayerController>();
    }

    /// <summary>
    /// Advances every stat by one step. Health is clamped and checked for death even while paused.
    /// The Update calls at the end also run while paused, so bars and text stay current.
    /// </summary>
    public void UpdateStats()
    {
        UpdateHealth();

        if (gameState != GameState.Pause)
        {
            if (useEnergy)
            {
                energyCurrent += energyRegenModifier;
            }
            if (useMaxEnergy)
            {
                // Current energy is capped by the current cap before the cap itself moves this
                // tick.
                energyCurrent = Mathf.Min(maxEnergyCurrent, energyCurrent);
                // The cap step is added once, and a second time while the player moves, so moving
                // doubles whatever the configured rate does.
                maxEnergyCurrent += maxEnergyRegenModifier;
                if(GameController.Instance.playerController.fps.isMoving)
                {
                    maxEnergyCurrent += maxEnergyRegenModifier;
                }
                if (maxEnergyCurrent <= 0)
                {
                    GameController.Instance.playerController.fps.isTired = true;
                    // At an empty cap the player is marked tired and loses 0.04 health per tick
                    // before resistance. withAnimation false skips the camera hit, but the red
                    // flash still triggers because withEffect defaults to true.
                    ChangeHealth(-40 * 0.001f, false);
                }
                else
                {
                    GameController.Instance.playerController.fps.isTired = false;
                }
            }
            if (useFulness)
            {
                fulnessCurrent += fulnessRegenModifier;
                // UpdateFulness clamps fullness back to 0, so while starving each tick dips below
                // zero again and deals this damage again.
                if (fulnessCurrent < 0)
                {
                    ChangeHealth(-40 * 0.001f, false);
                }
            }
            if (useWarm)
            {
                // Leaving hypothermia is detected only from exactly 0, the value the clamp in
                // UpdateWarm leaves after a cold tick, and only when this tick's step is positive.
                if (warmcurrent == 0 && (warmcurrent + WarmRegenModifier > 0))
                {
                    warmHypothermia = false;
                    playerController.fps.m_IsWalking = false;
                    StatusController.Instance.RemoveStatus("Hypothermia");
                }
                warmcurrent += WarmRegenModifier;
                if (warmcurrent < 0)
                {
                    warmHypothermia = true;
                    playerController.fps.m_IsWalking = true;
                    // Hypothermia damage uses frame time rather than the fixed step:
                    // Time.deltaTime divided by DayNightSurvival's GetDayTime() value, times 100.
                    ChangeHealth(-Time.deltaTime/ DayNightSurvival.Instance.GetDayTime() * 100f, false);
                    StatusController.Instance.AddStatus("Hypothermia");
                }
            }
            if (useOxygen)
            {
                if (underwaterCamera.isUnder)
                {
                    oxygenCurrent += oxygenUnderRegenModifier;
                }
                else
                {
                    oxygenCurrent += oxygenOverRegenModifier;
                }
                if (oxygenCurrent < 0)
                {
                    // The negative oxygen value itself is the damage. Under water at -3 per second
                    // with a 0.02 step, each tick after oxygen reaches 0 deals 0.06 before
                    // resistance.
                    ChangeHealth(oxygenCurrent, false);
                }
            }
            if (useWater)
            {
                waterCurrent += waterRegenModifier;
                if (waterCurrent < 0)
                {
                    ChangeHealth(waterCurrent, false);
                }
            }
            // ChangeHealth arms the timer at 0.1 seconds, so the first reminder appears almost at
            // once. It then repeats every LOW_HEALTH_INFO_TIME seconds until healing brings health
            // to 20 or more.
            if (healthInfoTimer > 0.0f)
            {
                healthInfoTimer -= Time.deltaTime;
                if (healthInfoTimer <= 0.0f)
                {
                    healthInfoTimer = LOW_HEALTH_INFO_TIME;
                    LootJournal.Instance.AddText("I should die soon", null);
                }
            }
        }
        UpdateEnergy();
        UpdateMaxEnergy();
        UpdateFulness();
        UpdateOxygen();
        UpdateWater();
        if (useWarm)
        {
            UpdateWarm();
        }
        UpdateWeaponBullet();
        UpdateArmor();
    }

	public void UpdateHealth()
	{
		healthCurrent = Mathf.Clamp(healthCurrent, 0, healthMax);
		barHealth.SetMax((int)healthMax);
		barHealth.SetCurrent((int)healthCurrent);

		// Time.timeScale is 0 after Win or Lose, and Death clears isActive, so Death does not
		// repeat while the end screen is up.
		if (healthCurrent <= 0 && Time.timeScale > 0 && playerController.isActive)
		{
			playerController.Death();
		}
	}

	public void UpdateEnergy()
	{
		energyCurrent = Mathf.Clamp(energyCurrent, 0, energyMax);
		barEnergy.SetCurrent((int)energyCurrent);
	}

    public void UpdateMaxEnergy()
    {
        maxEnergyCurrent = Mathf.Clamp(maxEnergyCurrent, 0, maxEnergyMax);
        barMaxEnergy.SetCurrent((int)maxEnergyCurrent);
        // Below 1 the cap reminder repeats on the hungryTime period, sharing the hunger setting.
        if (maxEnergyCurrent < 1)
        {
            maxEnergyTimer -= Time.fixedDeltaTime;
            if (maxEnergyTimer <= 0)
            {
                LootJournal.Instance.AddText(maxEnergyText,null);
                maxEnergyTimer = hungryTime;
            }
        }
    }

    public void UpdateFulness()
    {
        fulnessCurrent = Mathf.Clamp(fulnessCurrent, 0, fulnessMax);
        // Hunger reminders start below hungryModifier times the maximum, so 0.3 of 100 is 30. They
        // repeat every hungryTime seconds of fixed-step countdown.
        if (fulnessCurrent < hungryModifier * fulnessMax)
        {
            hungryTimer -= Time.fixedDeltaTime;
            if (hungryTimer <= 0 )
            {
                LootJournal.Instance.AddText(hungryText,null);
                hungryTimer = hungryTime;
            }
        }
        barFulness.SetCurrent((int)fulnessCurrent);
    }

    public void UpdateWarm()
    {
        warmcurrent = Mathf.Clamp(warmcurrent, 0, warmmax);
        if (warmcurrent < warmModifier * warmmax)
        {
            warmTimer -= Time.fixedDeltaTime;
            if (warmTimer <= 0)
            {
                LootJournal.Instance.AddText(warmText, null);
                warmTimer = warmTime;
            }
        }
        barWarm.SetCurrent((int)warmcurrent);
    }

    public void UpdateOxygen()
    {
        oxygenCurrent = Mathf.Clamp(oxygenCurrent, 0, oxygenMax);
        barOxygen.SetCurrent((int)oxygenCurrent);
    }

    public void UpdateWater()
    {
        waterCurrent = Mathf.Clamp(waterCurrent, 0, waterMax);
        if (barWater != null)
            barWater.SetCurrent((int)waterCurrent);
    }

    public void TestChangeHealth(float amount)
    {
        ChangeHealth(amount);
    }

    public void TestChangeFulness(float amount)
    {
        ChangeFulness(amount);
    }

    /// <summary>
    /// Damage is scaled by one minus the clothing resistance, floored at zero: -20 with resistance
    /// 0.25 becomes -15, and resistance 1 or more blocks it. Healing is not scaled, and an amount
    /// of 0 only refreshes health and lastHit.
    /// </summary>
    public void ChangeHealth(float amount, bool withAnimation = true, bool withEffect = true)
    {
        lastHit = Time.time;
        healthCurrent += amount < 0 ? amount * Mathf.Max(0f, 1.0f - cc.GetFullResistance()) : amount;
        if (amount < 0)
        {
            // The flash uses the unclamped value, and UpdateHealth clamps it right after.
            redEffectAnimator.SetFloat("Health", healthCurrent/healthMax);
            if (withEffect)
                redEffectAnimator.SetTrigger("Attack");
            if (withAnimation)
                GameController.Instance.weaponController.cameraAnimator.SetTrigger("GetHit");
            cc.Hit();
        }
        else if (amount > 0)
        {
            redEffectAnimator.SetFloat("Health", healthCurrent / healthMax);
            if (withEffect)
                redEffectAnimator.SetTrigger("Heal");
        }
        UpdateHealth();
		// Reminder state and the ad counter react only to an actual change, so fully blocked
		// damage or healing at full health is ignored here.
		if (lastHealth != healthCurrent)
		{
			if (amount > 0)
			{
				if (healthCurrent >= 20)
					healthInfoTimer = -1.0f;
			}
			else if (healthCurrent < 20 && healthInfoTimer == -1.0f)
			{
					// Dropping below 20 arms the reminder only if none is pending. Healing leaves
					// it armed unless health reaches 20.
					healthInfoTimer = 0.1f;
			}
			lastHealth = healthCurrent;
			if (withAnimation)
				AdsCounter.Instance.ADSCounter("hurt");
		}
	}

	public void ChangeEnergy(float amount)
    {
        if (useEnergy)
        {
            energyCurrent += amount;
            if (useMaxEnergy)
            {
                // Energy may not exceed the current cap, and UpdateEnergy then clamps it to
                // 0..energyMax.
                energyCurrent = Mathf.Min(energyCurrent, maxEnergyCurrent);
            }
            UpdateEnergy();
        }
    }

    public void ChangeMaxEnergy(float amount)
    {
        if (useMaxEnergy)
        {
            maxEnergyCurrent += amount;
            UpdateMaxEnergy();
        }
    }

    public void UpdateWeaponBullet()
    {
        // Shows weapon numberofweapon as bullets in magazine over spare magazines times magazine
        // size.
        int x = wc.weapons[numberofweapon].bulletsInMag;
        int y = wc.weapons[numberofweapon].bulletsMag * wc.weapons[numberofweapon].bulletsMagSize;

        WeaponStats.text = x.ToString() + " / " + y.ToString();
    }
    public void UpdateArmor()
    {
        // Resistance is shown as a floored percentage, so 0.257 becomes 25%.
        ArmorStats.text = Mathf.FloorToInt(cc.GetFullResistance() * 100).ToString() + "%";
    }

    public void ChangeFulness(float amount)
    {
        if (useFulness)
        {
            fulnessCurrent += amount;
            // Health takes the whole amount, not just the part below zero: fullness 2 with amount
            // -5 gives -3, which is clamped to 0, plus ChangeHealth(-5).
            if (fulnessCurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            UpdateFulness();
        }
    }

    public void ChangeWarm(float amount)
    {
        if (useWarm)
        {
            warmcurrent += amount;
            if (warmcurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            UpdateWarm();
        }
    }

    public void ChangeOxygen(float amount)
    {
        if (useOxygen)
        {
            oxygenCurrent += amount;
            if (oxygenCurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            UpdateOxygen();
        }
    }

    public void ChangeWater(float amount)
    {
        if (useWater)
        {
            waterCurrent += amount;
            if (waterCurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            UpdateWater();
        }
    }

    public void ChangeStats(float health, float energy, float fulness, float oxygen, float water)
    {
        // Health changes first, and the later calls can add more damage when they push a stat
        // below zero.
        ChangeHealth(health);
        ChangeEnergy(energy);
        ChangeFulness(fulness);
        ChangeOxygen(oxygen);
        ChangeWater(water);
    }

    public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, int AddSlot)
    {
        // Current values keep their fraction of the maximum, so 50 of 100 with +20 becomes 60 of
        // 120. Warmth keeps its absolute value when warmmax grows.
        float temp = healthCurrent / healthMax;
        healthMax += health;
        healthCurrent = Mathf.Lerp(0, healthMax, temp);

        
        temp = energyCurrent / energyMax;
        energyMax += energy;
        energyCurrent = Mathf.Lerp(0, energyMax, temp);


        warmmax += warm;
        // Higher resistance slows cold drain: raising it from 3 to 4 moves the rate from about
        // -0.17 to -0.125 per second.
        WarmResistance += warmCoaf;
        InventoryMaxSize += AddSlot;
        UpdateHealth();
        UpdateEnergy();
        UpdateMaxEnergy();
        UpdateFulness();
        UpdateOxygen();
        UpdateWater();
        if (useWarm)
        {
            UpdateWarm();
        }
        UpdateWeaponBullet();
        UpdateArmor();
    }
}
