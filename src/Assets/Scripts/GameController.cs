/*
 * Central scene controller for a survival game. It holds the player's progress, moves items
 * between world loot, a container view and the backpack, and saves state to PlayerPrefs plus a
 * fog-of-war image file. Start calls LoadAllItems, which rebuilds the inventory through
 * LootTheItem and re-wears saved clothes before scaling health; SaveAllItems writes the same keys
 * back. Every item add goes through LootTheItem(ItemType, ...), which sets the shared canloot flag
 * that Cook, CraftItem and the parameterless LootTheItem read afterwards to decide whether to
 * consume ingredients or drop a loot collider. Pausing and timed work both change Time.timeScale,
 * so timers that must keep running use real or unscaled time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// RequireComponent makes Unity add a PlayerData whenever this component is added, including
/// through the AddComponent path in Instance, so the GetComponent in Awake finds one.
/// </summary>
[RequireComponent(typeof(PlayerData))]
public class GameController : MonoBehaviour {
    /// <summary>
    /// Cached singleton, filled lazily by Instance. Instance searches the scene first and creates a
    /// new GameObject only when it finds none.
    /// </summary>
    private static GameController _instance;

    public GameObject rewardedVideo = null;


    /// <summary>
    /// pickCooldown is the real-time duration in seconds that WantToLootTheItem passes to
    /// WorkAnimation before the loot is taken.
    /// </summary>
    [Header("Кулдаун крафта и сбора")]
    public float pickCooldown = 1.5f;
    public float craftCooldown = 2f;
    public GameObject cooldown = null;
    public GameObject cooldownArrow = null;
    /// <summary>
    /// Set by WorkAnimation before it slows time and cleared just before its callback runs.
    /// </summary>
    public bool isCooldown = false;

    [Header("Аниматоры")]
    public Animator cameraAnimator = null;


    [Header("Звуки")]
    public AudioSource soundEat = null;//звук еды, питья
    public AudioSource soundFry = null; //звук готовки
    public AudioSource soundWoodCut = null;//звук рубки
    public AudioSource soundStoneCut = null;//звук рубки
    public AudioSource soundRadiation = null;//звук радиации
    public AudioSource soundMain = null;//музычка
    public AudioSource soundMenu = null;//музычка и звук
    public AudioSource soundStep = null;//звуки шагов

    [Header("Список ботов")]
    public List<Collider> botsInRange = new List<Collider>();

    /// <summary>
    /// Colliders of loot the player is near, kept without duplicates by ProcessLoot. Entries
    /// compare equal to null once their objects are destroyed, so readers filter with l != null.
    /// </summary>
    [Header("Список объектов")]
    public List<Collider> lootsInRange = new List<Collider>();

    [Header("Параметры игрока")]
    public bool isClimb = false;
    public int scores = 0;
    public int playerXP = 0;
    public int playerLVL = 0;
    /// <summary>
    /// Total XP at which the next level is reached; PlayerXPAdd never subtracts XP, so this is a
    /// cumulative threshold. It is computed as (int)(L*sqrt(L))*15: level 1 gives 15, level 2 gives
    /// (int)2.83*15 = 30, and level 3 gives (int)5.20*15 = 75.
    /// </summary>
    public int playerXPtogetLVL = 15;
    /// <summary>
    /// Threshold of the previous level, using the same formula with L-1; level 1 gives 0 and level
    /// 2 gives 15.
    /// </summary>
    public int playerXPtogetLVLprev = 1;

    public int scoresToNewLife=0;
    public bool canCollectWater = false;
    /// <summary>
    /// Seconds before the collect-water button may reappear. LootTheWater sets it to 2, and Update
    /// counts it down in scaled time.
    /// </summary>
    public float waterLootTimer = 0f;
    public PlayerController playerController=null;
    public WeaponController weaponController=null;
    public ClothController clothController=null;
    public PlayerData playerData=null;

    [HideInInspector]
    public Transform pltr;

    [Header("Параметры ботов")]
    public int botMax = 30;
    public int botNum = 0;
    public int botCounter = 0;

    public GameObject deathParticlePrefab = null;

    [Header("GUI")]
    public GameObject ScreenWin = null;
    public GameObject ScreenLose = null;
    public GameObject ScreenGameGUI = null;
    public GameObject tutor = null;
    public GameObject intro = null;
    public GameObject joy = null;
    public Image joystickImage = null;

    public GameObject btnCreator = null;
    public GameObject btnCreatorCancel = null;
    public GameObject Slider = null;

    public GameObject btnLoot = null;
    public GameObject btnCollectWater = null;

    public Pointer pointer;

    bool tutorOpened = false;


    public GameObject CookButton = null;
    public bool canCook = false;


    public Text textToNewLife = null;
    public GameObject[] PMapa = null;

    public GameObject inventorypanel = null;
    public GameObject boxpanel = null;
    public GameObject plaingpanel = null;
    public SimpleFader simpleFader = null;
    public GameObject buttonExitFromVehicle = null;


    [Header("Крафт объектов")]
    public Creator creator;
    public BuildSaver buildsaver;
    public HealthBarResources healthBarForResources;
    private Transform creatorTr;

    [Header("Карта")]
    public FogOfWar fog;

    [Header("Сообщения")]
    public GameObject inventoryIsFullInfo;

    public LootJournal lootJournal;
    public StatBar savebar;
    public Text save;

    [Header("Сон День Ночь")]
    public DayNightSurvival daynight;
    public GameObject textSleeping;
    public Image faderBlack1;
    public Image faderBlack2;

    public GameObject btnSleep;
    public Sleeping bbed;

    public int Day = 1;
    public RectTransform dayNightIndicator = null;

    public float fbGridSize = 10f;

    [Header("Одежда")]
    public ArmoryItemSprite Head;
    public ArmoryItemSprite Body;
    public ArmoryItemSprite Lags;
    public ArmoryItemSprite Hands;
    public ArmoryItemSprite Steps;
    public ArmoryItemSprite Bag;

    [Header("Mission")]
    public bool isNearElka = false;
    public Elka nearElka = null;
    public ElkaController elkaController;
    public GameObject toyButton;

    private int pauseCounter;
    private int mapCounter;
    private bool doMakeBots;
    private GameObject go;
    private float ktk;
    private float ktk2;
    /// <summary>
    /// Holds the result of the downward raycast in CreateItem. CreateObject reads its point to
    /// place the new object, so the raycast must run first.
    /// </summary>
    private RaycastHit hitInfo;
    private LootItem chest;

    public void BtnSleep(){ bbed.Sleeeep(); }

    /// <summary>
    /// Runs two coroutines side by side for the same 3 seconds. WorkAnimation slows game time and
    /// shows the cooldown dial, FastTimeSpend advances the day clock, and OnRoughWakeUp runs when
    /// the dial ends.
    /// </summary>
    public void BtnRoughSleep(){

        StartCoroutine(WorkAnimation(OnRoughWakeUp, 3f));
        StartCoroutine(FastTimeSpend(3f, 0.3f));
    }
    /// <summary>
    /// Advances the day-night clock in 20 equal steps instead of one jump. It waits in real seconds
    /// because WorkAnimation sets timeScale to 0.01 at the same moment. For example, seconds 3 and
    /// timeSpend 0.3 add 0.015 every 0.15 real seconds.
    /// </summary>
    public IEnumerator FastTimeSpend(float seconds, float timeSpend) {
        for (int i = 0; i < 20; i++){ 
            daynight.AddTime(timeSpend / 20f);
            daynight.UpdateTime();
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(seconds / 20f));
        }
    }

    /// <summary>
    /// Passes half of maxEnergyMax to ChangeMaxEnergy and energyMax to ChangeEnergy, then hides the
    /// rough-sleep button; Update re-evaluates that button every frame.
    /// </summary>
    public void OnRoughWakeUp(){
        GameController.Instance.playerData.ChangeMaxEnergy(GameController.Instance.playerData.maxEnergyMax * 0.5f);
        GameController.Instance.playerData.ChangeEnergy(GameController.Instance.playerData.energyMax);
        roughSleep.SetActive(false);
    }


    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();

                if (_instance == null)
                {
                    var go = new GameObject("GameController");
                    _instance = go.AddComponent<GameController>();
                }
            }

            return _instance;
        }
    }
    
    

    /// <summary>
    /// Adds XP and raises the level as many times as the new total allows. The ad counter is told
    /// once per call, before the loop, even when several levels are gained. Example at level 1 with
    /// 14 XP: adding 20 gives 34, which passes 15 (level 2, next threshold 30) and 30 (level 3,
    /// next 75), then stops.
    /// </summary>
    public void PlayerXPAdd(int x){playerXP +=x;
        
        if(playerXP>=playerXPtogetLVL)
            AdsCounter.Instance.ADSCounter("levelUp");

        while(playerXP>=playerXPtogetLVL){
            playerLVL++;
            playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL))*15;
            playerXPtogetLVLprev = (int)((playerLVL-1) * Mathf.Sqrt(playerLVL-1))*15;
            // The analytics object is looked up by name on each level; if no object with that name
            // is in the scene, this line throws.
            GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventNameKeyVal("GetXP", "GetXP","level" + playerLVL.ToString());

            // Ends the timed events for levels 1 to 19 and begins one for the new level, so the
            // event of the level just left is closed first. LoadAllItems repeats this after
            // loading.
            for (int i = 1; i < 20; i++) Analytics.MonoSingleton<Analytics.Flurry>.Instance.EndLogEvent("Timed-Event Level " + i.ToString());
            Analytics.MonoSingleton<Analytics.Flurry>.Instance.BeginLogEvent("Timed-Event Level " + playerLVL.ToString());

        }
    }


    /// <summary>
    /// Restores the state written by SaveAllItems, and the order matters. Items are added through
    /// LootTheItem with hidden set, so no journal lines appear. Saved clothes are re-worn before
    /// health is scaled by healthMax. InventorySize is recomputed from the backpack dictionary near
    /// the end.
    /// </summary>
    public void LoadAllItems(){
        playerXP = PlayerPrefs.GetInt("playerXP", 0);
        // Missing keys fall back to first-run defaults: day 1, level 1, zero XP and scores, and
        // full stats.
        Day = PlayerPrefs.HasKey("Day") ? PlayerPrefs.GetInt("Day") : 1;
        daynight.dayCounter.text = "DAY " + Day;

        playerLVL = PlayerPrefs.GetInt("playerLVL", 1);
        for (int i = 1; i < 20; i++) Analytics.MonoSingleton<Analytics.Flurry>.Instance.EndLogEvent("Timed-Event Level " + i.ToString());
        Analytics.MonoSingleton<Analytics.Flurry>.Instance.BeginLogEvent("Timed-Event Level " + playerLVL.ToString());

        // The thresholds are recomputed from the loaded level rather than stored; see
        // playerXPtogetLVL.
        playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 15;
        playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 15;

        scores = PlayerPrefs.GetInt("scores", 0);
        // Without a saved time of day, the clock starts at the component's offsetDayInGrad value.
        float dt = PlayerPrefs.HasKey("daytime") ? PlayerPrefs.GetFloat("daytime") : GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().offsetDayInGrad;
        GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime = dt;

        //инвентарь
        playerData.InventoryMaxSize = PlayerPrefs.GetInt("InventoryMaxSize", 20);
        // Every ItemType is loaded, including types that were never saved; LoadItem reads 0 for
        // those, and LootTheItem returns early on a zero count.
        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
            LoadItem(it, true);
        // Durabilities are keyed by array index, so they line up only while the weapons array
        // keeps the same order between save and load. Weapons without a saved value start at
        // DurabilityMax.
        for (int i = 0; i < weaponController.weapons.Length; i++)
            weaponController.weapons[i].Durability = PlayerPrefs.GetFloat("WeaponDurability"+i, weaponController.weapons[i].DurabilityMax);

        int j = 0;
        // Cloth durability is keyed by position in clothes.Values, so it relies on the dictionary
        // enumerating in the same order as when SaveAllItems ran.
        foreach (Cloth cloth in clothController.clothes.Values) {
            cloth.Durability = PlayerPrefs.GetFloat("ClothDurability" + j, cloth.Stats.DurabilityMax);
            j++;
        }

        playerData.lastHealth = playerData.healthCurrent;
        playerData.maxEnergyCurrent = PlayerPrefs.GetInt("MaxEnergy", 100);
        playerData.energyCurrent = PlayerPrefs.GetInt("Energy", 100);
        playerData.fulnessCurrent = PlayerPrefs.GetInt("Fullnes", 100);
        playerData.warmcurrent = PlayerPrefs.GetInt("Warm", 100);

        // The transform is restored only if all six keys exist. The saved values are whole
        // numbers, and Y gets +1 here and +1 again on the next line, so the player reappears two
        // units above the truncated saved height.
        if (PlayerPrefs.HasKey("PPX") && PlayerPrefs.HasKey("PPY") && PlayerPrefs.HasKey("PPZ") &&
            PlayerPrefs.HasKey("PRX") && PlayerPrefs.HasKey("PRY") && PlayerPrefs.HasKey("PRZ"))
        {
            Vector3 newPos = new Vector3(PlayerPrefs.GetInt("PPX"), PlayerPrefs.GetInt("PPY") + 1, PlayerPrefs.GetInt("PPZ"));
            Vector3 newRot = new Vector3(PlayerPrefs.GetInt("PRX"), PlayerPrefs.GetInt("PRY"), PlayerPrefs.GetInt("PRZ"));
            GameObject.Find("FPSController").transform.position = newPos + new Vector3(0, 1, 0);
            GameObject.Find("FPSController").transform.rotation = Quaternion.Euler(newRot);
        }

        // The items above were loaded against the stored maximum, and the maximum is set to 20
        // here. Next, each slot with a saved type name is re-worn through LoadWear, which does not
        // take items from the backpack.
        playerData.InventoryMaxSize = 20;

        //одетый таск
        foreach (Slot slot in Enum.GetValues(typeof(Slot)))
            if (PlayerPrefs.HasKey(slot.ToString()))
                LoadWear(ItemsSetup.Instance.GetType(PlayerPrefs.GetString(slot.ToString())));

        // Health is stored as a percentage of healthMax, so it is rescaled only after worn items
        // have had ChangeMaxStats applied. Example: 30 saved with healthMax 150 gives 45.
        float health = PlayerPrefs.GetInt("Health", 100) * 0.01f;
        health *= playerData.healthMax;
        playerData.healthCurrent = health;

        // InventorySize counts distinct item types in the backpack, not units, and is taken from
        // the dictionary after all the LootTheItem calls above.
        playerData.InventorySize = InventoryBackpack.Instance.itemsDictionary.Count;

        // LoadTextureFromFile returns null when no fog file exists yet, and that null is passed
        // straight to LoadMask.
        fog.LoadMask(Instance.LoadTextureFromFile("fogOfWar"));
    }





    /// <summary>
    /// Writes the keys that LoadAllItems reads. Position and rotation are cast to int, so their
    /// fractions are lost.
    /// </summary>
    public void SaveAllItems(){
        Vector3 pos = GameObject.Find("FPSController").transform.position;
        PlayerPrefs.SetInt("PPX", (int)pos.x);
        PlayerPrefs.SetInt("PPY", (int)pos.y);
        PlayerPrefs.SetInt("PPZ", (int)pos.z);
        Vector3 prot = GameObject.Find("FPSController").transform.rotation.eulerAngles;
        PlayerPrefs.SetInt("PRX", (int)prot.x);
        PlayerPrefs.SetInt("PRY", (int)prot.y);
        PlayerPrefs.SetInt("PRZ", (int)prot.z);
       
        PlayerPrefs.SetInt("Day", Day);
        PlayerPrefs.SetInt("scores", scores);
        PlayerPrefs.SetInt("playerXP", playerXP);
        PlayerPrefs.SetInt("playerLVL", playerLVL);
        PlayerPrefs.SetFloat("daytime", GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime);
        
        // Health is saved as an integer percentage of healthMax: 45 of 150 gives 4500 / 150 = 30.
        // Truncation can drop up to one percent per save.
        float health = playerData.healthCurrent*100;
        health /= playerData.healthMax;
        PlayerPrefs.SetInt("Health", (int)health);
        PlayerPrefs.SetInt("Energy", (int)playerData.energyCurrent);
        PlayerPrefs.SetInt("MaxEnergy", (int)playerData.maxEnergyCurrent);
        PlayerPrefs.SetInt("Fullnes", (int)playerData.fulnessCurrent);
        PlayerPrefs.SetInt("Warm", (int)playerData.warmcurrent);




        //инвентарь
        PlayerPrefs.SetInt("InventoryMaxSize", playerData.InventoryMaxSize);
        for (int i = 0; i < weaponController.weapons.Length; i++)
            PlayerPrefs.SetFloat("WeaponDurability" + i, weaponController.weapons[i].Durability);

        int j = 0;
        foreach (Cloth cloth in clothController.clothes.Values) {
            PlayerPrefs.SetFloat("ClothDurability" + j, cloth.Durability);
            j++;
        }

            // Every type is written, with 0 for types not held, so a later load does not pick up
            // counts left from an older save.
            foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
                SaveItem(it);


        // For each slot, either the worn item's type name is stored or the key is removed, so a
        // load re-wears exactly what was worn at save time.
        foreach (Slot slot in Enum.GetValues(typeof(Slot)))
        {
            if (clothController.weared.ContainsKey(slot))
                PlayerPrefs.SetString(slot.ToString(), clothController.weared[slot].Stats.type.ToString());
            else PlayerPrefs.DeleteKey(slot.ToString());
        }




        //карта
        Instance.SaveTextureToFile(fog.mask, "fogOfWar");
    }


    public IEnumerator offsave(){
        yield return new WaitForSeconds(4f);
    }

    /// <summary>
    /// Keys are "item" plus the enum's integer value, so renumbering ItemType would map saved
    /// counts onto different items.
    /// </summary>
    void SaveItem(ItemType it) {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(it) && InventoryBackpack.Instance.itemsDictionary[it].count > 0)
            PlayerPrefs.SetInt("item" + ((int)it).ToString(), InventoryBackpack.Instance.itemsDictionary[it].count);
        else
            PlayerPrefs.SetInt("item" + ((int)it).ToString(), 0);
    }

    /// <summary>
    /// hidden is forwarded to LootTheItem to keep journal messages off during loading.
    /// </summary>
    void LoadItem(ItemType it, bool hidden) {
        int count = PlayerPrefs.HasKey("item" + ((int)it).ToString()) ? PlayerPrefs.GetInt("item" + ((int)it).ToString(), 0) : 0;
        LootTheItem(it, count, hidden);
    }

    public void NewLife() {
        GameObject go = Instantiate(rewardedVideo);
        go.GetComponent<GBNHZshowReward>().rewardType = 1;
    }

    /// <summary>
    /// Restores full health and undoes the death state: the joystick is shown, the time scale
    /// returns to 1, the controller is reactivated and the lose screen is hidden.
    /// </summary>
    public void RecurrectPlayer(){
        playerController.playerData.healthCurrent = playerController.playerData.healthMax;
        playerController.playerData.lastHealth = playerController.playerData.healthMax;
        ShowJOY();
        Time.timeScale = 1;
        playerController.isActive = true;
        ScreenLose.SetActive(false);
        Debug.Log("RELOAD");
        LANRIDORFlurry.Instance.pSetEventNameKeyVal("UseTotemOfRes", "UseTotemOfRes", "resume");

    }


    public void AddEnergy(int x){
        playerData.energyCurrent += x;
    }


    /// <summary>
    /// Needs Meat in the backpack and canCook. FriedMeat is added first, and Meat is consumed only
    /// if that add succeeded, as reported through canloot. With a full inventory, the meat is kept.
    /// </summary>
    public void Cook() {
        bool hasItem = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Meat);
        if (hasItem && canCook) {
            LootTheItem(ItemType.FriedMeat);
            if (canloot)
                ConsumeItem(ItemType.Meat);
            weaponController.CloseInventory();
            soundFry.Play();
 
        }
    }

    /// <summary>
    /// Adds the result first. Only if canloot shows that the add succeeded, it consumes each
    /// ingredient one unit at a time, count times; 2 Wood and 1 Stone make three ConsumeItem calls.
    /// Ingredient availability is not checked here, and ConsumeItem returns false for a missing
    /// unit.
    /// </summary>
    public void CraftItem(CraftingRecipe craftingRecipe){
        LANRIDORFlurry.Instance.pSetEventKeyVal("Craft Item", craftingRecipe.result.ToString());
        LootTheItem(craftingRecipe.result);

            if(canloot)
            foreach (CraftingIngredient crafting_ingradient in craftingRecipe.ingredients)
                for (int i = 0; i < crafting_ingradient.count; i++){
                    ConsumeItem(crafting_ingradient.type);
                }
                
    }

    /// <summary>
    /// The int parameter lets a UI event call this method; the value is cast directly to ItemType.
    /// </summary>
    public void UseItem(int type) {
        CreateItem((ItemType)type);
    }

    /// <summary>
    /// Instantiates the prefab one step in front of the player at the raycast hit and hands it to
    /// creator. The isBuild argument is replaced by whether go is null. Build objects are then
    /// moved to y = -1000, and with type &gt;= 0 the build buttons and slider are shown by scaling
    /// them back to 1.
    /// </summary>
    GameObject CreateObject(ItemType it, GameObject go, Quaternion q, Vector3 voffset, bool isBuild = false, int type = -1) {
        if (go != null) {
            isBuild = true;
            go = Instantiate(go, hitInfo.point + playerController.transform.forward, go.transform.rotation);
            creator.objtype = it;
            creator.UpdateObj2(go, ItemsSetup.Instance.itemsDictionary[it].buildMode);
        } else {
            isBuild = false;
        }

        go.transform.rotation = q;

        if (isBuild == true) {
            go.transform.position = new Vector3(0f, -1000f, 0f);
            if (type >= 0) {
                creator.obj = go;
                btnCreator.transform.localScale = new Vector3(1, 1, 1);
                btnCreatorCancel.transform.localScale = new Vector3(1, 1, 1);
                Slider.transform.localScale = new Vector3(1, 1, 1);
                creator.objtype = it;
                }
        } else {
            ConsumeItem(it);
        }

        weaponController.CloseInventory();

        return go;
    }

    /// <summary>
    /// Acts only when a ray straight down from the player hits something, because CreateObject
    /// places the object at that hit point. This method always passes build mode with type 1.
    /// </summary>
    public void CreateItem(ItemType type) {
        ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];

        if (Physics.Raycast(playerController.transform.position, Vector3.down, out hitInfo))
        {
            CreateObject(itemStats.type, itemStats.prefab, itemStats.prefab.transform.rotation, new Vector3(0f, 0f, 0f), true, 1);
        }
    }

    /// <summary>
    /// Called when the player enters or leaves a tree's range. The toy button is shown only on
    /// entering, while the player holds a Toy and the tree has fewer than 10 toys; otherwise the
    /// nearby tree is cleared.
    /// </summary>
    public void ProcessElka(Elka _nearElka, bool isEnter){
        bool hasItem = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Toy);
        bool canSet = (_nearElka.currentToy < 10);
        if (hasItem && canSet) {
            nearElka = _nearElka;
            isNearElka = isEnter;
            toyButton.SetActive(isEnter);
        }else{
            nearElka = null;
            isNearElka = false;
            toyButton.SetActive(false);
        }
    }

    /// <summary>
    /// After a toy is hung, ProcessElka runs again for the same tree so the button hides once the
    /// toys run out or the tree reaches 10.
    /// </summary>
    public void SetToy(){
        bool hasItem = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Toy);
        if (nearElka && hasItem)
        {
            nearElka.PushToy(true);
            ConsumeItem(ItemType.Toy);
            ProcessElka(nearElka, true);
            elkaController.UpdateTarget();
        }
    }
	
    /// <summary>
    /// Keeps lootsInRange free of duplicates and shows the loot button while at least one non-null
    /// entry remains. Destroyed Unity objects compare equal to null, so they do not count.
    /// </summary>
    public void ProcessLoot(Collider other, bool isEnter) {
        if (isEnter) {
            if (!lootsInRange.Contains(other)) lootsInRange.Add(other);
        } else {
            if (lootsInRange.Contains(other)) lootsInRange.Remove(other);
        }
        btnLoot.SetActive(lootsInRange.Count(l => l != null) > 0);
    }


    /// <summary>
    /// Works only while the player is in water. It adds a Bottle, hides the button and starts a
    /// 2-second timer; Update shows the button again when the timer runs out, if canCollectWater is
    /// still true.
    /// </summary>
    public void LootTheWater() {
        bool swimming = playerController.fps.GetComponent<SwimmingController>().inWater;
        if (swimming) {
            btnCollectWater.SetActive(false);
            LootTheItem(ItemType.Bottle);
            waterLootTimer = 2f;
            MonoBehaviour.print("loot");
        }
    }

    /// <summary>
    /// The loot is taken only after the pickCooldown work animation finishes.
    /// </summary>
    public void WantToLootTheItem(){
        StartCoroutine(WorkAnimation(LootTheItem, pickCooldown));
    }

    /// <summary>
    /// Shows a countdown dial while game time runs at 1% speed, and times itself with
    /// realtimeSinceStartup so the slowdown does not stretch it. The arrow turns from 360 degrees
    /// down to 0: with workTime 1.5 and 0.75 s left, it points at 180. Afterwards timeScale is set
    /// to 1 and onEnd runs, even if the game was paused before.
    /// </summary>
    public IEnumerator WorkAnimation(UnityEngine.Events.UnityAction onEnd, float workTime){
        cooldown.SetActive(true);
        cooldownArrow.SetActive(true);
        isCooldown = true;
        Time.timeScale = 0.01F;
        float pauseEndTime = Time.realtimeSinceStartup + workTime;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            float time = pauseEndTime - Time.realtimeSinceStartup;
            cooldownArrow.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, time / workTime * 360f);
            yield return 0;
        }
        cooldown.SetActive(false);
        cooldownArrow.SetActive(false);
        isCooldown = false;
        Time.timeScale = 1f;
        onEnd();
    }

    /// <summary>
    /// Takes from the first non-null loot in range, which can be one of three kinds. A money
    /// treasure adds to scores. A destroyable source is harvested straight into the backpack.
    /// Anything else opens the container panel and pauses the game. Afterwards, when canloot is set
    /// and the loot is finite or has no LootItem, its collider is dropped from the range list.
    /// </summary>
    public void LootTheItem() {
        {
            bool canLootAll = true;
            if (lootsInRange.Count(l => l != null) > 0) {
                var collider = lootsInRange.FirstOrDefault(l => l != null);
                var loot = collider.GetComponent<LootItem>();
                if (loot != null) {
                    if (!loot.IsMoneyTresure) {
                        if (loot.doDestroyObject) {
                            weaponController.playingPanel.SetActive(true);
                            // A fish is caught with a 20% chance per attempt.
                            if (loot.type == ItemType.Fish) {
                                if (UnityEngine.Random.Range(0, 100) < 20)
                                    LootTheItem(loot);
                            } else {
                                if (loot.IsWater) {
                                    LootTheItem(ItemType.Bottle);

                                } else {
                                    int i = 0;
                                    int ii = 0;
                                    // i indexes whatToLoot and advances only when an ingredient is
                                    // skipped; after a take, the loop continues at the same i once
                                    // TakeItem(i) has run. ii advances on every pass and indexes
                                    // startCount and P. Each ingredient yields its startCount plus
                                    // one roll per extra unit up to its count: startCount 1, count
                                    // 3 and P 50 give two 50% rolls, so 1 to 3 items.
                                    while (i < loot.whatToLoot.Count) {
                                        int count = loot.startCount[ii];

                                        CraftingIngredient ingredient = loot.whatToLoot[i];

                                        // A new item type is refused when every type slot is used,
                                        // but types already held still stack. The skip is recorded
                                        // in canLootAll for the message below.
                                        if (playerData.InventorySize == playerData.InventoryMaxSize && !InventoryBackpack.Instance.itemsDictionary.ContainsKey(ingredient.type))
                                        {
                                            canLootAll = false;

                                            ++i;
                                        } else {
                                            for (int j = loot.startCount[ii] + 1; j <= ingredient.count; j++) {
                                                if (UnityEngine.Random.Range(0, 100) < loot.P[ii])
                                                    count++;
                                            }

                                            LootTheItem(ingredient.type, count);
                                            LANRIDORFlurry.Instance.pSetEventKeyVal("Harvest Item", ingredient.type.ToString());
                                            loot.TakeItem(i);
                                        }
                                        ii++;
                                    }
                                }
                            }
                            // Harvesting resumes a paused game. The loot button stays visible for
                            // water sources and after partial harvests.
                            if (playerData.gameState == GameState.Pause)
                                SetPause(false);
                            if (canLootAll && !loot.IsWater)
                                btnLoot.SetActive(false);
                            if (!canLootAll)
                                LootJournal.Instance.AddText("Inventory is full", null);
                        } else {
                            // Containers are browsed in a separate panel: the game pauses and the
                            // loot's contents are copied into the box view.
                            SetPause(true);
                            weaponController.BoxPanel.SetActive(true);
                            weaponController.playingPanel.SetActive(false);
                            Loot2backpack(loot);
                            btnLoot.SetActive(false);
                        }
                    }else {
                        // A money treasure sets canloot directly because no LootTheItem call
                        // happens for it.
                        scores += loot.money;
                        canloot = true;
                    }
                }
                // canloot holds whatever the last add left in it, which is from an earlier call if
                // nothing was added this time.
                if (canloot) {
                    if (loot == null || loot.isFinite)
                        if (lootsInRange.Contains(collider)) lootsInRange.Remove(collider);

                    if (lootsInRange.Count <= 0)
                        btnLoot.SetActive(false);
                }
            } else {
                // No live loot remains, so leftover null entries are cleared.
                btnLoot.SetActive(false);
                lootsInRange.Clear();
            }
        }
    }

    public void LootTheItem(LootItem item, int count = 1, bool hidden = false) {
        LootTheItem(item.type, count, hidden);
    }
    /// <summary>
    /// Adds items. A held type just gains count; a new type is accepted only while InventorySize is
    /// below InventoryMaxSize and then takes a slot. canloot records the outcome for callers.
    /// Example: with 20 of 20 slots used, a new type sets canloot false and changes nothing, while
    /// an existing type still stacks. hidden only suppresses the journal line.
    /// </summary>
    public void LootTheItem(ItemType type, int count = 1, bool hidden = false) {
        if (count <= 0) return;
        InventoryBackpack.Instance.gridLayoutGroup.enabled = true;

        int newCount = count;
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type)) {
            newCount = InventoryBackpack.Instance.itemsDictionary[type].count + count;
            canloot = true;
        } else {
            if (playerData.InventorySize < playerData.InventoryMaxSize) {
                Instance.playerData.InventorySize++;
                Instance.canloot = true;
            } else {
                lootJournal.AddText("Max Size inv", null);
                Instance.canloot = false;

                newCount = 0;
            }
        }

        if (canloot) {
            InventoryBackpack.Instance.UpdateItemCount(type, newCount);
            InventoryHotPanel.Instance.UpdateItemCount(type, newCount);
            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();

            if(!hidden)
               lootJournal.AddText(ItemsSetup.Instance.itemsDictionary[type].itemName + " +" + count, ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite);
        }
    }

    /// <summary>
    /// Copies the container's capacity and contents into the box view. whatToLoot is split into
    /// parallel type and count arrays for BoxPack.UpdateItemCount.
    /// </summary>
    public void Loot2backpack(LootItem item) {
        BoxPack.Instance.loot = item;
        BoxPack.Instance.MaxSize = item.MaxSize;
        BoxPack.Instance.CurrentSize = item.CurrenSize;
        
        InventoryBackpackBox.Instance.GatherAllitem();
        ItemType[] type = new ItemType[item.whatToLoot.Count];
        int[] count = new int[item.whatToLoot.Count];

        for (int i = 0; i < item.whatToLoot.Count; i++) {
            type[i] = item.whatToLoot[i].type;
            count[i] = item.whatToLoot[i].count;
        }
        Loot2backpack(type, count);
    }

    public void Loot2backpack(ItemType[] type, int[] count){
        BoxPack.Instance.gridLayoutGroup.enabled = true;
        
        BoxPack.Instance.UpdateItemCount(type, count);
    }

    /// <summary>
    /// Writes whatever is left in the box view back into the loot object, then empties both box
    /// views. Types are read in enum order, so the loot's list is rebuilt in that order.
    /// </summary>
    public void poot2backpack(){
        List<ItemType> type  = new List<ItemType>();
        List<int> count = new List<int>();
        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
            if (BoxPack.Instance.itemsDictionary.ContainsKey(it)) {
                type.Add(it);
                count.Add(BoxPack.Instance.itemsDictionary[it].count);
            }
        poot2backpack(type, count);
        foreach (ItemType iit in ItemsSetup.Instance.itemsDictionary.Keys)
            BoxPack.Instance.RemoveItem(iit, true);
        foreach (ItemType iit in ItemsSetup.Instance.itemsDictionary.Keys)
            InventoryBackpackBox.Instance.RemoveItem(iit, true);
    }

    /// <summary>
    /// Replaces the loot's list instead of merging into it; an empty result destroys the loot
    /// through SelfDistruction.
    /// </summary>
    public void poot2backpack(List<ItemType> type, List<int> count){
        BoxPack.Instance.loot.whatToLoot = new List<CraftingIngredient>();
        for (int i = 0; i < type.Count; i++) {
            BoxPack.Instance.loot.whatToLoot.Add(new CraftingIngredient());
            BoxPack.Instance.loot.whatToLoot[i].type = type[i];
            BoxPack.Instance.loot.whatToLoot[i].count = count[i];
        }
        if (BoxPack.Instance.loot.whatToLoot.Count == 0) {
            BoxPack.Instance.loot.SelfDistruction();
        }
    }

    public void UpdateItems(){
    }

    /// <summary>
    /// Removes one unit of a held type and refreshes the hot panel, passing the count minus one,
    /// and the recipe views. Returns false without changes when the type is missing or at zero, and
    /// callers use that result as "the item was available".
    /// </summary>
    public bool ConsumeItem(ItemType type){
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type) && InventoryBackpack.Instance.itemsDictionary[type].count > 0) {
            int c = InventoryBackpack.Instance.itemsDictionary[type].count;
            c--;
            InventoryBackpack.Instance.RemoveItem(type);
            InventoryHotPanel.Instance.UpdateItemCount(type, c);
            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decrements the per-type gathered counter, indexed by the enum's integer value; returns false
    /// when the counter is already zero.
    /// </summary>
    public bool ConsumeItem(LootItem item) {
        if (playerData.counterGathered[(int)item.type] > 0) {
            playerData.counterGathered[(int)item.type]--;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies the backpack entry into the equipped inventory and switches the weapon. The type must
    /// already be in the backpack dictionary or the lookup throws; Start loots Fists for new
    /// players before equipping them.
    /// </summary>
    public void Equip(ItemType type){

        WeaponsStrenght.Instance.screenItem.ToolImage.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;


        InventoryItem orig = InventoryBackpack.Instance.itemsDictionary[type];
        InventoryItem newInv = Instantiate(orig);

        newInv.parentInventory = InventoryBackpack.Instance;
        InventoryEquipped.Instance.AddItem(newInv);
        
        weaponController.ChangeWeaponTo(type);

    }

    /// <summary>
    /// Only FoodStats items can be eaten, and their effects apply only if a unit was actually
    /// consumed. AntiRad also adds 25 to warmcurrent, capped at 100.
    /// </summary>
    public void Eat(ItemType type){
        ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];

        if (itemStats is FoodStats){
            FoodStats food = itemStats as FoodStats;
            if (ConsumeItem(type))
            {
                playerData.ChangeStats(food.healingAmount, food.energyAmount, food.fulnessAmount, food.oxygenAmount, food.waterAmount);
                soundEat.Play();
                if (type == ItemType.AntiRad) { playerData.warmcurrent = Mathf.Min(100f, playerData.warmcurrent + 25f); }
            }
        }
    }


    /// <summary>
    /// Picks the UI slot matching the clothing's slot and shows its sprite and type. Slots not
    /// listed in the switch fall back to Head.
    /// </summary>
    public void UpdateWear(ClothesStats clothes) {

        ArmoryItemSprite SlotButton = Head;
        switch (clothes.slot) { 
            case Slot.head:
                SlotButton = Head;
                break;

            case Slot.body:
                SlotButton = Body;
                break;

            case Slot.hand:
                SlotButton = Hands;
                break;

            case Slot.lags:
                SlotButton = Lags;
                break;

            case Slot.steps:
                SlotButton = Steps;
                break;

            case Slot.bag:
                SlotButton = Bag;
                break;
        }
            SlotButton.SlotImage.sprite = clothes.inventoryItemSprite;
            SlotButton.Type = clothes.type;
        SlotButton.UpdateSprites();
    }

    /// <summary>
    /// Non-bag clothes are worn only into an empty slot, and only if a unit can be taken from the
    /// backpack. A bag can replace a worn bag that adds fewer slots: the old bag's bonuses are
    /// subtracted first, and the block below then wears the new bag if the slot is no longer in
    /// weared.
    /// </summary>
    public void Wear(ItemType type){
        ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];

        if (itemStats is ClothesStats){
            
            ClothesStats clothes = itemStats as ClothesStats;

            //ссумка
            if (clothController.weared.ContainsKey(clothes.slot) && clothes.slot == Slot.bag) {
                Cloth oldbag = clothController.weared[Slot.bag];
                if (oldbag.Stats.BagSlotAdd < clothes.BagSlotAdd) {
                    ConsumeItem(oldbag.Stats.type);
                    clothController.RemoveCloth(clothes); //убрали шмотку
                    playerData.ChangeMaxStats(-oldbag.Stats.AddHealth, -oldbag.Stats.AddEnergy, -oldbag.Stats.AddWarm, -oldbag.Stats.WarmCoaf, -oldbag.Stats.BagSlotAdd);
                    InventoryBackpack.Instance.UpdateEmptyButtons();//обнолвение кнопок инвентаря

                    UpdateWear(clothes);
                }
            }
            //ccумка

            if (!clothController.weared.ContainsKey(clothes.slot) && ConsumeItem(type)) { //not one have or ==null
                clothController.WearCloth(clothes); //одели шмотку
                UpdateWear(clothes);
                playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.BagSlotAdd);
                InventoryBackpack.Instance.UpdateEmptyButtons();//обнолвение кнопок инвентаря
            }
        }
    }

    /// <summary>
    /// Works like Wear but does not take the item from the backpack, for clothes restored from a
    /// save; an occupied slot is left as it is.
    /// </summary>
    public void LoadWear(ItemType type) {
        ItemStats itemStats = ItemsSetup.Instance.itemsDictionary[type];
        if (itemStats is ClothesStats) {
            ClothesStats clothes = itemStats as ClothesStats;

            if (!clothController.weared.ContainsKey(clothes.slot)) {
                clothController.WearCloth(clothes); //одели шмотку
                UpdateWear(clothes);
                playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.BagSlotAdd);
                InventoryBackpack.Instance.UpdateEmptyButtons();//обнолвение кнопок инвентаря
            }
        }
    }

    /// <summary>
    /// With on true, the game GUI is shown and the game is paused. With on false, the GUI is
    /// hidden, the intro is shown, time resumes and the joystick's first child image becomes
    /// transparent.
    /// </summary>
    public void SwitchIntro(bool on) {
        SetPause(on);
        ScreenGameGUI.SetActive(on);
        intro.SetActive(!on);

        Color color = Color.white;
        if (!on)
            color.a = 0f;

        joy.transform.GetChild(0).GetComponent<Image>().color = color;
    }

    /// <summary>
    /// Shows the tutorial once; the "tutor" key records that it was seen, and Replay sets it again
    /// so a restart skips it.
    /// </summary>
    public void OpenTutor() {
        tutorOpened = PlayerPrefs.HasKey("tutor");
        if (tutorOpened) {
            //просмотрено
            SetPause(false);
        } else {
            tutor.SetActive(true);
            SetPause(true);

            tutorOpened = true;
            PlayerPrefs.SetString("tutor", "true");
        }
    }

    public void HideJOY() {
        joy.GetComponent<Canvas>().enabled = false;
        joystickImage.enabled = false;
    }

    public void ShowJOY() {
        joy.GetComponent<Canvas>().enabled = true;
        joystickImage.enabled = true;
    }

    /// <summary>
    /// Setting tutor_ makes Start stop treating the player as new.
    /// </summary>
    public void LoadMission(){
        SwitchIntro(false);

        PlayerPrefs.SetInt("tutor_",1);
    }

    /// <summary>
    /// Saves money and counts menu exits before loading the menu scene. timeScale is reset because
    /// a pause may have left it at 0.
    /// </summary>
    public void LoadMenu(){
        PlayerPrefs.SetInt("money", playerController.money);
        PlayerPrefs.SetInt("ADS_EXITTOMENU", PlayerPrefs.GetInt("ADS_EXITTOMENU", 0) + 1);
        Application.LoadLevel("menu");
        Time.timeScale = 1;
    }

    /// <summary>
    /// Wipes all PlayerPrefs and the fog file, then writes the tutorial flags back so a restart
    /// skips the tutorial. The scene is not reloaded here; replayPending makes Update reload it
    /// about 0.7 real seconds later.
    /// </summary>
    public void Replay(){
        PlayerPrefs.DeleteAll();
        PlayerPrefs.DeleteKey("PPX");
        PlayerPrefs.DeleteKey("PPY");
        PlayerPrefs.DeleteKey("PPZ");
        PlayerPrefs.DeleteKey("PRX");
        PlayerPrefs.DeleteKey("PRY");
        PlayerPrefs.DeleteKey("PRZ");
        PlayerPrefs.DeleteKey("L1PX");
        PlayerPrefs.DeleteKey("L1PY");
        PlayerPrefs.DeleteKey("L1PZ");
        PlayerPrefs.DeleteKey("L1RX");
        PlayerPrefs.DeleteKey("L1RY");
        PlayerPrefs.DeleteKey("L1RZ");
        PlayerPrefs.DeleteKey("L2PX");
        PlayerPrefs.DeleteKey("L2PY");
        PlayerPrefs.DeleteKey("L2PZ");
        PlayerPrefs.DeleteKey("L2RX");
        PlayerPrefs.DeleteKey("L2RY");
        PlayerPrefs.DeleteKey("L2RZ");
        PlayerPrefs.DeleteKey("L3PX");
        PlayerPrefs.DeleteKey("L3PY");
        PlayerPrefs.DeleteKey("L3PZ");
        PlayerPrefs.DeleteKey("L3RX");
        PlayerPrefs.DeleteKey("L3RY");
        PlayerPrefs.DeleteKey("L3RZ");
        PlayerPrefs.DeleteKey("L4PX");
        PlayerPrefs.DeleteKey("L4PY");
        PlayerPrefs.DeleteKey("L4PZ");
        PlayerPrefs.DeleteKey("L4RX");
        PlayerPrefs.DeleteKey("L4RY");
        PlayerPrefs.DeleteKey("L4RZ");
        PlayerPrefs.DeleteKey("L5PX");
        PlayerPrefs.DeleteKey("L5PY");
        PlayerPrefs.DeleteKey("L5PZ");
        PlayerPrefs.DeleteKey("L5RX");
        PlayerPrefs.DeleteKey("L5RY");
        PlayerPrefs.DeleteKey("L5RZ");
        PlayerPrefs.DeleteKey("Day");
        PlayerPrefs.DeleteKey("scores");
        PlayerPrefs.DeleteKey("playerXP");
        PlayerPrefs.DeleteKey("playerLVL");
        PlayerPrefs.DeleteKey("Health");
        PlayerPrefs.DeleteKey("Energy");
        PlayerPrefs.DeleteKey("Fullnes");
        PlayerPrefs.DeleteKey("Warm");

        fog.CreateNewMask();
        DeleteFileAt("fogOfWar");

        foreach (ItemType it in Enum.GetValues(typeof(ItemType)))
            ClearItem(it);

        foreach (Slot slot in clothController.weared.Keys)
            PlayerPrefs.DeleteKey(slot.ToString());

        PlayerPrefs.SetString("tutor", "true");
        PlayerPrefs.SetInt("t", 1);
        replayPending = true;
    }

    void ClearItem(ItemType it){
        PlayerPrefs.DeleteKey("item" + ((int)it).ToString());
    }

    /// <summary>
    /// Counted in unscaled time in Update, so the reload happens even while the game is paused.
    /// </summary>
    float replayTimer = 0f;
    bool replayPending = false;

    /// <summary>
    /// Switches time scale, game state, joystick and music together. Step volume is multiplied by
    /// 0.1 on pause and 10 on resume, so calls must alternate; two pauses in a row would leave it
    /// at one hundredth.
    /// </summary>
    public void SetPause(bool on){
        if (on){
            Time.timeScale=0;
            playerData.gameState = GameState.Pause;
            HideJOY();
            soundMenu.Play();
            soundMain.Stop();
            soundStep.volume*=0.1f;
        }else{
            Time.timeScale = 1f;
            playerData.gameState = GameState.Play;
            ShowJOY();
            soundMenu.Stop();
            soundMain.Play();
            soundStep.volume*=10f;
        }
    }


    /// <summary>
    /// Keeps a per-type count in PlayerPrefs: every 10th map count and every 3rd pause count shows
    /// an ad. For example, a pause count of 30 triggers one and 31 does not.
    /// </summary>
    public void ADSCounter(string type) {
        int count = PlayerPrefs.GetInt("ads_" + type,0) + 1;
        if(type == "map" && count != 0 && count % 10 == 0)
            GBNHZshow.Instance.ShowNow();
        else
        if (type == "pause" && count != 0 && count % 3 == 0)
            GBNHZshow.Instance.ShowNow();
        MonoBehaviour.print(type + " " + count);
        PlayerPrefs.SetInt("ads_" + type, count);
    }

    /// <summary>
    /// Bots may be spawned while doMakeBots is set and fewer than botMax exist.
    /// </summary>
    public bool CanMakeBot(){
        return doMakeBots && botNum < botMax;
    }


    public void DeleteFileAt(string filename) {
        System.IO.File.Delete(Application.persistentDataPath + "/" + filename);
    }

    /// <summary>
    /// Returns null when the file does not exist; otherwise returns a texture that LoadImage sizes
    /// from the stored PNG bytes.
    /// </summary>
    public Texture2D LoadTextureFromFile(string filename) {
        Texture2D texture = new Texture2D(1, 1);
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + filename)) {
            byte[] imgData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + filename);
            texture.LoadImage(imgData);
        } else
            texture = null;
        return texture;
    }

    public void SaveTextureToFile(Texture2D texture, string filename) {
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + filename, texture.EncodeToPNG());
    }

    /// <summary>
    /// Map pieces are numbered from 1 in the keys but from 0 in PMapa, so a saved "Mapa1" hides
    /// PMapa[0].
    /// </summary>
    void LoadPartsOfMap(){
        for (int i = 0; i < PMapa.Length;i++ )
            if (PlayerPrefs.HasKey("Mapa" + (i + 1).ToString()))
                PMapa[i].SetActive(false);
    }

    /// <summary>
    /// Caches references needed before Start. playerController must already be assigned in the
    /// Inspector, and objects named FPSController and Creator must exist in the scene.
    /// </summary>
    private void Awake() {
        playerData = GetComponent<PlayerData>();
        playerController.playerData = playerData;
        pltr = GameObject.Find("FPSController").GetComponent<Transform>();
        creator = GameObject.Find("Creator").GetComponent<Creator>();
        creatorTr = GameObject.Find("Creator").GetComponent<Transform>();
    }

    /// <summary>
    /// A player is new when tutor_ is 0. New players get Fists before the Fists are equipped, then
    /// their state is saved at once and the intro mission starts. Every player gets Fists equipped.
    /// </summary>
    void Start()
    {
        bool isNewbie = false;
        LoadAllItems();
        
        LoadPartsOfMap();
        if (PlayerPrefs.GetInt("tutor_", 0) == 0)
            isNewbie = true;

        if (isNewbie)
            LootTheItem(ItemType.Fists, 1, true);
        Equip(ItemType.Fists);
        if (isNewbie) {
            SaveAllItems();
            HideJOY();
            LoadMission();
        }
    }


    /// <summary>
    /// Rotates the indicator by the clock's stime: stime 90 gives 90 degrees and stime 0 gives 180.
    /// </summary>
    void DayNightIndicatorControl()
    {
        dayNightIndicator.rotation = Quaternion.Euler(0, 0, 180 - daynight.stime);
    }

    private void FixedUpdate() {

        playerData.UpdateStats();
        if (Input.GetKeyDown(KeyCode.P)) scores += 1000000;
        DayNightIndicatorControl();
    }

    /// <summary>
    /// A negative value means the timer is off. TimerStart stores the start time, and Update then
    /// prints the elapsed seconds every frame.
    /// </summary>
    float timer = -1f;
    public void TimerStart() {
        timer = Time.time;
    }

    public void GimmeMoney(int money) {
        scores += money;
    }

    /// <summary>
    /// Result of the latest LootTheItem add, true when the item fit. Cook, CraftItem and the
    /// parameterless LootTheItem read it right after adding.
    /// </summary>
    public bool canloot = false;
    public GameObject roughSleep = null;
    void Update() {

        if (timer > 0f)
            MonoBehaviour.print(Time.time - timer);
        if (replayPending){
            replayTimer+=Time.unscaledDeltaTime;
            if (replayTimer>0.7f){
                Application.LoadLevel("game");
                Time.timeScale = 1;
                replayPending = false;
            }
        }

        if (waterLootTimer > 0f) {
            waterLootTimer -= Time.deltaTime;
            if (waterLootTimer <= 0f && canCollectWater)
                btnCollectWater.SetActive(true);
        }

        // The rough-sleep button is shown when max energy is below a quarter of its ceiling (under
        // 25 when maxEnergyMax is 100), the player is not in water, and more than 15 seconds have
        // passed since the last hit.
        roughSleep.SetActive(playerData.maxEnergyCurrent < playerData.maxEnergyMax * 0.25f && !playerController.fps.GetComponent<SwimmingController>().inWater && Time.time - playerData.lastHit > 15f);
    }
}
