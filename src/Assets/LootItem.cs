/*
 * Holds a lootable object's contents as a list of item types with counts. Start may fill the list
 * by grade-based random draws from the shared item dictionary, and it tags the object so the
 * player's trigger handling picks it up. Taking items shrinks the list until the object is
 * removed. A periodic SlowUpdate runs the looting cooldown and the object's end of life.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum itemsGrade
{
    Map,
    Low,
    Normal,
    Rare
}

public class LootItem : MonoBehaviour
{
    public ItemType type = ItemType.HealthPack;
    public List<CraftingIngredient> whatToLoot = new List<CraftingIngredient>();
    public bool isFinite = true;
    public bool isEventTrigger = false;
	public itemsGrade Grade;
    private float refreshingTimer;

	public bool own = false;

	public int CurrenSize=0;
	public bool IsWater=false;
	public bool IsMoneyTresure=false;
	public bool IsMimic=false;
	public int RandomK=60;

	public int money = 1;

	public int lootsCount = 1;

	public int[] startCount;
	public float[] P;

	public bool canLoot = true;

    public bool doDestroyObject = true;
    public bool hasRefreshingPeriod = true;
    public float refreshingPeriod = 5.0f;
	
	private struct Chance
	{
		public float LowK;
		public int countLSlot;
		public int countLObjmin;
		public int countLObjmax;


		public float NormalK;
		public int countNSlot;
		public int countNObjmin;
		public int countNObjmax;

		public float Rare;
		public int countRSlot;
		public int countRObjmin;
		public int countRObjmax;


	}

	private Chance chance;

	public int MaxSize=5;

	 /// <summary>
	 /// Loads the roll settings for the object's grade, and Start calls it before any GenLoot. In
	 /// the Low case rare rolls get no slots and a -1 threshold, so no rare items appear.
	 /// </summary>
	 public void SetGradeK()
	{
		chance = new Chance ();

		switch (Grade) {
		
		case itemsGrade.Map:

			chance.countLSlot = 1;
			chance.countLObjmin = 2;
			chance.countLObjmax = 8;

			chance.countNSlot = 1;
			chance.countNObjmin = 1;
			chance.countNObjmax = 2;

			chance.countRSlot = 1;
			chance.countRObjmin =1;
			chance.countRObjmax = 2;

			chance.LowK = 50;
			chance.NormalK = 15;
			chance.Rare=5;
			break;

		case itemsGrade.Low:

			chance.countLSlot = 2;
			chance.countLObjmin = 2;
			chance.countLObjmax = 8;

			chance.countNSlot = 1;
			chance.countNObjmin = 1;
			chance.countNObjmax = 2;

			chance.countRSlot = 0;
			chance.countRObjmin =0;
			chance.countRObjmax = 0;

			chance.LowK = 100;
			chance.NormalK = 25;
			chance.Rare=-1;
			break;

		case itemsGrade.Normal:

			chance.countLSlot = 2;
			chance.countLObjmin = 2;
			chance.countLObjmax = 8;

			chance.countNSlot = 1;
			chance.countNObjmin = 1;
			chance.countNObjmax = 2;

			chance.countRSlot = 1;
			chance.countRObjmin =1;
			chance.countRObjmax = 2;

			chance.LowK = 100;
			chance.NormalK = 75;
			chance.Rare=10;
			break;

		case itemsGrade.Rare:

			chance.countLSlot = 2;
			chance.countLObjmin = 2;
			chance.countLObjmax = 8;

			chance.countNSlot = 2;
			chance.countNObjmin = 1;
			chance.countNObjmax = 2;

			chance.countRSlot = 1;
			chance.countRObjmin =1;
			chance.countRObjmax = 2;

			chance.LowK = 100;
			chance.NormalK = 75;
			chance.Rare=50;
			break;
		}

	}

	/// <summary>
	/// Rolls countSlot slots. Random.Range(0, 100) gives 0 to 99, so threshold K passes K+1 values
	/// in 100: 50 gives 51% and 100 always passes. Each hit picks a random item of the given grade,
	/// so the dictionary needs at least one. Its count is added to an existing entry of that type,
	/// or it is appended as a new entry.
	/// </summary>
	public void GenLoot(float K, int min, int max, itemsGrade Grade, int countSlot)
	{
		for (int i = 0; i < countSlot; i++) {
			if (Random.Range (0, 100) <= K) {
		
				CraftingIngredient ingredient = new CraftingIngredient ();
				List<ItemType> candidates = new List<ItemType> ();

					foreach (var item in ItemsSetup.Instance.itemsDictionary.Keys) {
				
					var stats = ItemsSetup.Instance.itemsDictionary[item];
					if (stats.Grade == Grade) {
							
							candidates.Add (item);
						}
				}
				type = candidates [Random.Range (0, candidates.Count)];
				ingredient.type = type;
				// The int Random.Range excludes its upper bound, so min 2 and max 8 yield 2 to 8.
				ingredient.count = Random.Range (min, max + 1);
				CraftingIngredient drawn = whatToLoot.Find (w => w.type == type);
				if (drawn != null)
					drawn.count += ingredient.count;
				else
					whatToLoot.Add (ingredient);
			}
		}
	}
    void Start ()
	{
		SetGradeK ();

		// Only persistent, non-owned containers roll their contents.
		if (!doDestroyObject&&!own) {
			GenLoot (chance.LowK, chance.countLObjmin, chance.countLObjmax, itemsGrade.Low, chance.countLSlot);
			GenLoot (chance.NormalK, chance.countNObjmin, chance.countNObjmax, itemsGrade.Normal, chance.countNSlot);
			GenLoot (chance.Rare, chance.countRObjmin, chance.countRObjmax, itemsGrade.Rare, chance.countRSlot);

		}
		refreshingTimer = refreshingPeriod;
		if (lootsCount > 1 && hasRefreshingPeriod)
		{
			InvokeRepeating("SlowUpdate", slowRepeatRate, slowRepeatRate);
		}
		// PlayerController's trigger handlers recognise loot by this tag.
		gameObject.tag = "Loot";
		// whatToLoot, startCount and P are meant to have equal lengths, and only destroyable
		// objects report a mismatch.
		if (whatToLoot.Count!=startCount.Length||whatToLoot.Count !=P.Length)
		{
			if (doDestroyObject)
			{
				Debug.LogError(name + " неправильно настроен. хули тут баг?");
			}
		}
	}

    /// <summary>
    /// Removes entry i and shifts later ones down. An emptied destroyable object goes at once,
    /// through BotController.Disappear if present, while a persistent one fades out via
    /// LateDisappear.
    /// </summary>
    public void TakeItem(int i)
    {
        whatToLoot.RemoveAt(i);
        if (whatToLoot.Count <= 0 && doDestroyObject) 
        {
            if (GetComponent<BotController>())
                GetComponent<BotController>().Disappear();
            else
                Destroy(gameObject);
        }
        if (whatToLoot.Count == 0 && !doDestroyObject)
        {
            StartCoroutine(LateDisappear());
        }
    }

    public void SelfDistruction()
    {
        StartCoroutine(LateDisappear());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the 1.5 second delay stalls while Time.timeScale is 0.
    /// </summary>
    private IEnumerator LateDisappear()
    {
        if (GameController.Instance.deathParticlePrefab)
        {
            Instantiate(GameController.Instance.deathParticlePrefab, transform.position, Quaternion.identity);
        }
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }

	public float slowRepeatRate = 1.0f;
    private void SlowUpdate()
    {
        // With no uses left, an infinite destroyable object is removed, while a persistent one
        // only disables this component.
        if (lootsCount <= 0)
        {
            if (doDestroyObject)
            {
                if (!isFinite)
                {
                    if (GetComponent<BotController>())
                        GetComponent<BotController>().Disappear();
                    else
                        Destroy(gameObject);
                }
            }
            else
            {
                enabled = false;
            }
        }
        // Each call subtracts one interval. With refreshingPeriod 5 and slowRepeatRate 1, looting
        // is re-enabled on the fifth call and the timer refills.
        if (!canLoot)
        {
            refreshingTimer -= slowRepeatRate;
            if (refreshingTimer <= 0)
            {
                canLoot = true;
                refreshingTimer = refreshingPeriod;
            }
        }
    }
}
