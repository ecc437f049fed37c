// The scenes, as Unity would load them: every object made and given its inspector values; Awake comes after.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// SetParent is called with worldPositionStays false, and then localPosition is set, so x, y
    /// and z are relative to the parent. For example Obj("Seat", boat, 0, 0.5f, 0) sits 0.5 above
    /// the boat's origin. With no parent, the local position is the world position.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// The default text is empty, and Show skips empty texts, so a label made without text stays
    /// out of Show until something fills it.
    /// </summary>
    static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent) => Obj(name, parent).AddComponent<Image>();

    /// <summary>
    /// The Button sits on the same object as its Image. Listeners are added in the order given. A
    /// child "Text" is made only for a non-null label, so the empty label of RecipeButton still
    /// makes a child with empty text.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, string label, params UnityAction[] onClick)
    {
        var g = Img(name, parent).gameObject;
        var b = g.AddComponent<Button>();
        foreach (var a in onClick) b.onClick.AddListener(a);
        if (label != null) Txt("Text", g, label);
        return g;
    }

    /// <summary>
    /// The size gives full extents along each axis. Disabled colliders are made through the last
    /// flag, as for the melee box and the floor place.
    /// </summary>
    static BoxCollider Box(GameObject g, float sx, float sy, float sz, bool trigger, bool enabled = true)
    {
        var c = g.AddComponent<BoxCollider>();
        c.size = new Vector3(sx, sy, sz);
        c.isTrigger = trigger;
        c.enabled = enabled;
        return c;
    }

    static AudioSource Snd(string name, GameObject parent) => Obj(name, parent).AddComponent<AudioSource>();

    /// <summary>
    /// Each bar gets an "Indicator" image and a "Value" text as children. A caller can clear
    /// textIndicator afterwards, as SaveBar does, and the child object remains.
    /// </summary>
    static StatBar Bar(string name, GameObject parent, bool currentAndMax = false)
    {
        var g = Img(name, parent).gameObject;
        var bar = g.AddComponent<StatBar>();
        bar.BarIndicator = Img("Indicator", g).gameObject;
        bar.textIndicator = Txt("Value", g);
        bar.isCurrentAndMax = currentAndMax;
        return bar;
    }

    /// <summary>
    /// Each clothes slot is an image with its own Button wired to the slot's Onclick, plus a
    /// "Durability" child image.
    /// </summary>
    static ArmoryItemSprite Slot(string name, GameObject parent, Slot slot)
    {
        var g = Img(name, parent).gameObject;
        var s = g.AddComponent<ArmoryItemSprite>();
        s.slot = slot;
        s.DurabilityBar = Img("Durability", g);
        g.AddComponent<Button>().onClick.AddListener(s.Onclick);
        return s;
    }

    /// <summary>
    /// The item name and the sprite name both come from the enum member's ToString, so
    /// ItemType.FriedMeat gives "FriedMeat". T must derive from ItemStats and have a parameterless
    /// constructor. The food and clothes helpers take the base fields from here and set their extra
    /// fields afterwards.
    /// </summary>
    static T Stats<T>(ItemType type, ItemUsingType use, itemsGrade grade) where T : ItemStats, new() =>
        new T { type = type, itemName = type.ToString(), usingType = use, Grade = grade, inventoryItemSprite = new Sprite { name = type.ToString() } };

    /// <summary>
    /// Makes a root object at height 1 with a 2×2×2 trigger. Its LootItem gets a single ingredient
    /// of the given type and count, and one-element startCount and P arrays. For example
    /// Resource("Tree", 10, 0, ItemType.Wood, 3) gives count 3, startCount [1] and P [50].
    /// </summary>
    static LootItem Resource(string name, float x, float z, ItemType type, int count, int start = 1, int p = 50)
    {
        var g = Obj(name, null, x, 1, z);
        Box(g, 2, 2, 2, true);
        var l = g.AddComponent<LootItem>();
        l.type = type;
        l.whatToLoot = new List<CraftingIngredient> { new CraftingIngredient { type = type, count = count } };
        l.startCount = new[] { start };
        l.P = new float[] { p };
        return l;
    }

    /// <summary>
    /// The ReferenceOnMeshFilter points at the same MeshFilter that holds the shared mesh.
    /// </summary>
    static GameObject BuildPrefab(GameObject root, string name, Mesh mesh)
    {
        var g = Obj(name, root);
        var mf = g.AddComponent<MeshFilter>();
        mf.sharedMesh = mesh;
        g.AddComponent<MeshRenderer>();
        g.AddComponent<ReferenceOnMeshFilter>().Mesh = mf;
        return g;
    }

    public static void Menu()
    {
        var menu = Obj("MenuManager").AddComponent<MenuManager>();
        // The menu scene's camera carries the MainCamera tag, just as the first-person camera does
        // in Game.
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        var canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        // "game" is the same scene name that Host registers and loads.
        Btn("Play", canvas, "Play", () => menu.LoadLevel("game"));
        Btn("GamePage", canvas, "Game page", () => menu.OpenGameURL("https://example.org"));
    }

    public static void Game()
    {
        // The items' catalogue and recipes' data
        var catalogue = Obj("ItemsSetup");
        var items = catalogue.AddComponent<ItemsSetup>();
        var campfireMesh = new Mesh { name = "CampfireMesh" };
        // The wall mesh's bounds are 2×2×0.2 and the boat's are 1×1×3; the boat prefab's trigger
        // below matches its 1×1×3 bounds. The campfire mesh keeps default bounds.
        var wallMesh = new Mesh { name = "WallMesh", bounds = new Bounds(Vector3.zero, new Vector3(2, 2, 0.2f)) };
        var boatMesh = new Mesh { name = "BoatMesh", bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 3)) };

        // Prefabs live under an inactive root
        var prefabs = Obj("Prefabs");
        // Because the root is inactive, no child is active in the hierarchy, so Host's Show and
        // Tap ignore every prefab's texts and buttons.
        prefabs.SetActive(false);
        var itemPrefab = Img("InventoryItem", prefabs).gameObject;
        var item = itemPrefab.AddComponent<InventoryItem>();
        Img("Image", itemPrefab);
        item.countText = Txt("Count", itemPrefab);
        var emptyItem = Img("EmptyItem", prefabs).gameObject;
        var journalItem = Obj("LootJournalItem", prefabs);
        // The journal row prefab gets an explicit RectTransform sized 300 by 30.
        journalItem.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 30);
        var lji = journalItem.AddComponent<LootJournalItem>();
        // The row's image sits one level deeper, under a "Frame" image.
        lji.imag = Img("Image", Img("Frame", journalItem).gameObject);
        lji.text = Txt("Text", journalItem);
        var statusPrefab = Obj("StatusItem", prefabs);
        // The StatusItem's Text is on the same object as the component itself.
        statusPrefab.AddComponent<StatusItem>().statusText = statusPrefab.AddComponent<Text>();
        var mapIcon = Img("MapIcon", prefabs).gameObject;
        var rewarded = Obj("RewardedVideo", prefabs);
        rewarded.AddComponent<GBNHZshowReward>();
        var recipeButton = Btn("RecipeButton", prefabs, "");
        var campfire = BuildPrefab(prefabs, "Campfire", campfireMesh);
        // The 4×2×4 trigger and the CraftingObject match the "Fire" placed in the world further
        // down.
        Box(campfire, 4, 2, 4, true);
        campfire.AddComponent<CraftingObject>();
        var wall = BuildPrefab(prefabs, "Wall", wallMesh);
        wall.AddComponent<SetOff>().setObject = Obj("Window", wall);
        var boat = BuildPrefab(prefabs, "Boat", boatMesh);
        Box(boat, 1, 1, 3, true);
        boat.AddComponent<Rigidbody>().useGravity = false;
        boat.AddComponent<VehicleBoat>().playerPlace = Obj("Seat", boat, 0, 0.5f, 0).transform;
        // The snowman keeps its local offset (5, 1, 5) under the inactive root and is later handed
        // to InitWorld.
        var snowman = Obj("Snowman", prefabs, 5, 1, 5);

        // The weapons follow the order Fists, Axe, Bow, FishingPole, the same order used for the
        // WeaponController's weapons further down.
        items.weapons = new[]
        {
            Stats<ItemStats>(ItemType.Fists, ItemUsingType.Equip, itemsGrade.Map),
            Stats<ItemStats>(ItemType.Axe, ItemUsingType.Equip, itemsGrade.Rare),
            Stats<ItemStats>(ItemType.Bow, ItemUsingType.Equip, itemsGrade.Rare),
            Stats<ItemStats>(ItemType.FishingPole, ItemUsingType.Equip, itemsGrade.Normal),
        };
        // The arguments go in the order health, energy, fulness, water, so FriedMeat restores 5
        // health, 10 energy, 35 fulness and no water.
        FoodStats Food(ItemType t, itemsGrade g, int health, int energy, int fulness, int water)
        {
            var f = Stats<FoodStats>(t, ItemUsingType.Eat, g);
            f.healingAmount = health; f.energyAmount = energy; f.fulnessAmount = fulness; f.waterAmount = water;
            return f;
        }
        items.foods = new[]
        {
            Food(ItemType.Meat, itemsGrade.Low, 0, 0, 10, 0),
            Food(ItemType.FriedMeat, itemsGrade.Normal, 5, 10, 35, 0),
            Food(ItemType.Fish, itemsGrade.Low, 0, 0, 15, 5),
            Food(ItemType.Bottle, itemsGrade.Low, 0, 0, 0, 30),
            Food(ItemType.HealthPack, itemsGrade.Rare, 50, 0, 0, 0),
            Food(ItemType.AntiRad, itemsGrade.Normal, 10, 0, 0, 0),
        };
        // Every piece of clothing gets DurabilityMax 10. The Jacket, for example, adds 20 health
        // and 20 warmth with resistance 0.3, and BigBag adds 10 bag slots.
        ClothesStats Cloth(ItemType t, Slot slot, itemsGrade g, int health, int warm, int bagSlots, float resistance)
        {
            var c = Stats<ClothesStats>(t, ItemUsingType.Wear, g);
            c.slot = slot; c.AddHealth = health; c.AddWarm = warm; c.BagSlotAdd = bagSlots; c.Resistance = resistance; c.DurabilityMax = 10;
            return c;
        }
        items.clothes = new[]
        {
            Cloth(ItemType.Jacket, global::Slot.body, itemsGrade.Normal, 20, 20, 0, 0.3f),
            Cloth(ItemType.SmallBag, global::Slot.bag, itemsGrade.Low, 0, 0, 5, 0),
            Cloth(ItemType.BigBag, global::Slot.bag, itemsGrade.Rare, 0, 0, 10, 0),
        };
        // Build items differ only in prefab and build mode: Campfire uses Normal, Wall uses
        // OnlyFloorCraft and Boat uses None.
        ItemStats Build(ItemType t, GameObject prefab, buildMode mode)
        {
            var s = Stats<ItemStats>(t, ItemUsingType.Build, itemsGrade.Normal);
            s.prefab = prefab; s.buildMode = mode;
            return s;
        }
        items.others = new[]
        {
            Stats<ItemStats>(ItemType.Wood, ItemUsingType.Loot, itemsGrade.Low),
            Stats<ItemStats>(ItemType.Stone, ItemUsingType.Loot, itemsGrade.Low),
            Stats<ItemStats>(ItemType.Toy, ItemUsingType.Loot, itemsGrade.Normal),
            Build(ItemType.Campfire, campfire, buildMode.Normal),
            Build(ItemType.Wall, wall, buildMode.OnlyFloorCraft),
            Build(ItemType.Boat, boat, buildMode.None),
        };
        // The recipes are an empty array rather than null.
        items.recipes = new CraftingRecipe[0];
        catalogue.AddComponent<DataLoader>();

        // Sounds the scripts find by name
        Obj("sndDie").AddComponent<AudioSource>();
        Obj("sndTrap").AddComponent<AudioSource>();
        Obj("LANRIDORFlurry").AddComponent<LANRIDORFlurry>();
        var soundManager = Obj("SoundManager").AddComponent<SoundManager>();
        // The sounds are ordered toy, elka, fireworks, and each is a child of the SoundManager.
        soundManager.sounds = new[] { Snd("soundToy", soundManager.gameObject), Snd("soundElka", soundManager.gameObject), Snd("soundFireworks", soundManager.gameObject) };

        // The HUD (its bars wake before PlayerData reads them)
        var canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var game = Obj("Game", canvas);
        var playing = Obj("Playing", game);
        var bars = Obj("Bars", playing);
        // Seven bars sit under "Bars"; SaveBar is separate, under "Playing".
        var health = Bar("Health", bars); var energy = Bar("Energy", bars); var maxEnergy = Bar("MaxEnergy", bars);
        var fulness = Bar("Fulness", bars); var water = Bar("Water", bars); var warm = Bar("Warm", bars);
        var oxygenBar = Bar("Oxygen", bars);
        // The oxygen indicator starts inactive. The same object is given to the underwater
        // camera's barOxygenObjects.
        oxygenBar.BarIndicator.SetActive(false);
        var saveBar = Bar("SaveBar", playing);
        saveBar.textIndicator = null;
        // This "DAY 1" text becomes the day/night object's dayCounter.
        var dayText = Txt("Day", playing, "DAY 1");
        var dayIndicator = Img("DayNightIndicator", playing);
        var level = Txt("Level", playing);
        level.gameObject.AddComponent<TextLevel>();
        var xp = Txt("XP", playing);
        xp.gameObject.AddComponent<TextXP>().ind = Img("XPFill", xp.gameObject);
        Txt("Scores", playing).gameObject.AddComponent<ScoresText>();
        var weaponStats = Txt("WeaponStats", playing);
        var armorStats = Txt("Armor", playing);
        var screenItemGo = Obj("ScreenItem", playing);
        var screenItem = screenItemGo.AddComponent<ScreenItem>();
        screenItem.ToolImage = Img("Tool", screenItemGo);
        screenItem.FillArea = Img("Fill", screenItemGo);
        screenItem.PercentText = Txt("Percent", screenItemGo);
        var journal = Obj("LootJournal", game).AddComponent<LootJournal>();
        journal.lootJournalItem = journalItem;
        Obj("Status", playing).AddComponent<StatusController>().statusPrefab = statusPrefab;
        var hot = Obj("HotPanel", playing).AddComponent<InventoryHotPanel>();
        var equipped = Obj("Equipped", playing).AddComponent<InventoryEquipped>();
        var btnLoot = Btn("BtnLoot", playing, "Loot");
        var btnWater = Btn("BtnCollectWater", playing, "Collect water");
        var btnCook = Btn("BtnCook", playing, "Cook");
        var btnSleep = Btn("BtnSleep", playing, "Sleep");
        var roughSleep = Btn("BtnRoughSleep", playing, "Rough sleep");
        var toyButton = Btn("BtnToy", playing, "Toy");
        var btnAttack = Btn("BtnAttack", playing, "Attack");
        var btnCreator = Btn("BtnCreate", playing, "Build");
        var btnCancel = Btn("BtnCancel", playing, "Cancel");
        var slider = Obj("Slider", playing);
        slider.AddComponent<Slider>();
        // The six context buttons start inactive; the remaining HUD buttons start visible.
        foreach (var g in new[] { btnLoot, btnWater, btnCook, btnSleep, roughSleep, toyButton }) g.SetActive(false);
        var btnInventory = Btn("BtnInventory", playing, "Inventory");
        var btnMap = Btn("BtnMap", playing, "Map");
        var btnSave = Btn("BtnSave", playing, "Save");
        var btnPause = Btn("BtnPause", playing, "Pause");
        var cooldown = Img("Cooldown", playing).gameObject;
        var cooldownArrow = Img("CooldownArrow", playing).gameObject;
        cooldown.SetActive(false); cooldownArrow.SetActive(false);
        var joy = Obj("Joystick", game);
        joy.AddComponent<Canvas>();
        var joyImage = Img("Image", joy);
        // The Fader image later also gets the Animator stored as the player data's
        // redEffectAnimator.
        var fader = Img("Fader", game).gameObject.AddComponent<SimpleFader>();
        var phrase = Txt("Phrase", game, "Where am I? It is so cold here...");
        phrase.gameObject.AddComponent<HistoryPhraseRemove>();
        var exitVehicle = Btn("ButtonExitFromVehicle", canvas, "Exit");
        // The exit button is created without listeners, and its own ButtonBoat is then added as
        // the only listener. Zero scale keeps it active but hidden from Host's Show and Tap, which
        // both treat zero x scale as invisible.
        var buttonBoat = exitVehicle.AddComponent<ButtonBoat>();
        exitVehicle.GetComponent<Button>().onClick.AddListener(buttonBoat.ExitFromVehicle);
        exitVehicle.transform.localScale = Vector3.zero;

        // The inventory: backpack, crafting, clothes, shop
        var inventory = Obj("Inventory", game);
        var backpack = Obj("Backpack", inventory).AddComponent<InventoryBackpack>();
        backpack.itemPrefab = itemPrefab;
        backpack.emptyItemPrefab = emptyItem;
        backpack.gridLayoutGroup = backpack.gameObject.AddComponent<GridLayoutGroup>();
        var tabs = Obj("Tabs", inventory).AddComponent<CraftButtonSwicth>();
        tabs.ActiveImage = new Sprite { name = "TabActive" };
        tabs.InActiveImage = new Sprite { name = "TabInactive" };
        tabs.buttons_Image = Enumerable.Range(0, 3).Select(i => Img("Tab", tabs.gameObject)).ToArray();
        // i is copied into n because a for-loop variable is shared by every iteration. Lambdas
        // capturing i would all see 3 after the loop, while with n the third tab calls OnClick(2).
        for (int i = 0; i < 3; i++) { float n = i; tabs.buttons_Image[i].gameObject.AddComponent<Button>().onClick.AddListener(() => tabs.OnClick(n)); }
        var recipes = Obj("Recipes", inventory).AddComponent<RecipesWindow>();
        recipes.recipeButtonPrefab = recipeButton;
        var details = Obj("RecipeDetails", inventory).AddComponent<RecipeDetails>();
        details.resultText = Txt("Result", details.gameObject);
        details.ingredientsText = Txt("Ingredients", details.gameObject);
        details.craftButton = Btn("BtnCraft", details.gameObject, "Craft", details.Craft);
        var clothes = Obj("Clothes", inventory);
        // Six slots are made, and each is later assigned to the matching game controller field.
        var head = Slot("Head", clothes, global::Slot.head); var body = Slot("Body", clothes, global::Slot.body);
        var hands = Slot("Hands", clothes, global::Slot.hand); var lags = Slot("Lags", clothes, global::Slot.lags);
        var steps = Slot("Steps", clothes, global::Slot.steps); var bag = Slot("Bag", clothes, global::Slot.bag);
        var shop = Obj("Shop", inventory);
        var buy = Obj("BuyWood", shop).AddComponent<BuyResource>();
        buy.imgRes = Img("Image", buy.gameObject); buy.txtRes = Txt("Name", buy.gameObject);
        buy.txtCount = Txt("Count", buy.gameObject); buy.txtCost = Txt("Cost", buy.gameObject);
        // The shop entry sells 5 wood for a cost of 10.
        buy.itemt = ItemType.Wood; buy.count = 5; buy.cost = 10;
        buy.gameObject.AddComponent<Button>().onClick.AddListener(buy.BuyR);
        var scroll = Obj("Scrollbar", inventory);
        scroll.AddComponent<Scrollbar>();
        scroll.AddComponent<ScrollSizeChange>();

        // The box panel
        var boxPanel = Obj("BoxPanel", game);
        // The box shares the backpack's item prefab but gets no empty-item prefab.
        var boxPack = Obj("Box", boxPanel).AddComponent<BoxPack>();
        boxPack.itemPrefab = itemPrefab;
        boxPack.gridLayoutGroup = boxPack.gameObject.AddComponent<GridLayoutGroup>();
        Txt("Counter", boxPanel).gameObject.AddComponent<BoxCounter>();
        Obj("Backpack", boxPanel).AddComponent<InventoryBackpackBox>();

        // The map
        var map = Obj("Map", game);
        var holder = Obj("Points", map).AddComponent<MapPointHolder>();
        holder.iconPrefab = mapIcon;
        // The sprites are in the order PlayerIcon, ElkaIcon, Invisible.
        holder.sprites = new[] { new Sprite { name = "PlayerIcon" }, new Sprite { name = "ElkaIcon" }, new Sprite { name = "Invisible" } };
        // FogOfWar sits on a root object outside the map, while its mask images are children of
        // the map. The mask sprite is sized 200 by 200.
        var fog = Obj("FogOfWar").AddComponent<FogOfWar>();
        fog.stats = holder;
        fog.maskTexture = Img("MaskTexture", map);
        fog.maskSprite = Img("Mask", map);
        fog.maskSprite.rectTransform.sizeDelta = new Vector2(200, 200);
        var part1 = Img("Part1", map).gameObject;
        // The map is deactivated after it is filled. Its Close button is added under it further
        // down.
        map.SetActive(false);

        // Screens over the game
        var lose = Obj("Lose", canvas);
        var toNewLife = Txt("ToNewLife", lose, "Watch a video for a new life");
        var tutor = Obj("Tutor", canvas);
        Txt("Text", tutor, "Gather, craft, build and keep warm");
        var win = Obj("Win", canvas);
        var pause = Obj("Pause", canvas);
        var sleeping = Txt("Sleeping", canvas, "Sleeping...").gameObject;
        var faders = Obj("Faders", canvas);
        var faderBlack1 = Img("Black1", faders); var faderBlack2 = Img("Black2", faders);
        // Both black faders start fully transparent.
        faderBlack1.color = faderBlack2.color = Color.clear;
        // The lose, tutor, win, pause and sleeping screens all start inactive.
        foreach (var g in new[] { lose, tutor, win, pause, sleeping }) g.SetActive(false);
        var google = Obj("GoogleOnly", canvas); var amazon = Obj("AmazonOnly", canvas);
        var switcher = canvas.AddComponent<AdsVersionSwitcher>();
        // Each of the two platform-specific roots is listed with the switcher as a one-element
        // array.
        switcher.showInGoogle = new[] { google }; switcher.showInAmazon = new[] { amazon };

        // The intro pages
        var intro = Obj("intro");
        var introAnimator = intro.AddComponent<Animator>();
        var skip = intro.AddComponent<IntroAndSkip>();
        skip.animator = introAnimator;
        // Both pages and the intro root start inactive. The intro's playIntro is assigned later,
        // from the camera.
        skip.objectsToSkip = new[] { Txt("Page1", intro, "A storm threw you on an arctic island.").gameObject, Txt("Page2", intro, "Survive until help comes.").gameObject };
        foreach (var p in skip.objectsToSkip) p.SetActive(false);
        intro.SetActive(false);

        // The game controller
        var gcObj = Obj("GameController");
        // PlayerData is added before GameController on the same object.
        var pd = gcObj.AddComponent<PlayerData>();
        var gc = gcObj.AddComponent<GameController>();
        gcObj.AddComponent<AdsCounter>();
        var sounds = Obj("Sounds", gcObj);
        // Eight sounds are made; the step sound is also reused as WaterFX's step sound.
        gc.soundEat = Snd("Eat", sounds); gc.soundFry = Snd("Fry", sounds); gc.soundWoodCut = Snd("WoodCut", sounds);
        gc.soundStoneCut = Snd("StoneCut", sounds); gc.soundRadiation = Snd("Radiation", sounds); gc.soundMain = Snd("Main", sounds);
        gc.soundMenu = Snd("Menu", sounds); gc.soundStep = Snd("Step", sounds);

        // The player
        var player = Obj("FPSController", null, 0, 1, 0);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        var pc = player.AddComponent<PlayerController>();
        player.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        var wc = player.AddComponent<WeaponController>();
        var cc = player.AddComponent<ClothController>();
        player.AddComponent<SwimmingController>();
        player.AddComponent<CharacterController>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        // The player's 1×2×1 box is solid, unlike the trigger boxes on resources and props.
        Box(player, 1, 2, 1, false);
        var optimizer = player.AddComponent<Optimizer>();
        // The tag "Optimize" is the one given to FarRock in the world below.
        optimizer.dist = 2500; optimizer.steps = 5; optimizer.hidedTag = "Optimize";
        pc.getHitSound = player.GetComponent<AudioSource>();
        // The camera sits 0.6 above the player's origin, so with the player at y 1 the eyes are at
        // world y 1.6.
        var cam = Obj("FirstPersonCharacter", player, 0, 0.6f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        cam.AddComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
        skip.playIntro = cam.AddComponent<PlayIntro>();
        var weapon = Obj("Weapon", cam);
        var weaponAnimator = weapon.AddComponent<Animator>();
        // An event named MeleeTriggerOff is registered on the "Attack" clip at 0.5, and the helper
        // on the same object points at the WeaponController that owns the disabled melee trigger.
        weaponAnimator.AddEvent("Attack", "MeleeTriggerOff", 0.5f);
        weapon.AddComponent<AnimationEventsHelper>().weaponController = wc;
        var strength = cam.AddComponent<WeaponsStrenght>();
        strength.screenItem = screenItem;
        var underwater = cam.AddComponent<UnderwaterCamera>();
        underwater.barOxygenObjects = new[] { oxygenBar.BarIndicator };
        underwater.fogColorUnder = new Color(0, 0.3f, 0.5f); underwater.fogColorOver = new Color(0.8f, 0.85f, 0.9f);
        underwater.seagull = Snd("Seagull", cam);
        underwater.waterBreeze = new[] { Snd("Breeze", cam) };
        underwater.splash = new AudioClip { name = "splash" };
        var waterFx = cam.AddComponent<WaterFX>();
        waterFx.tr = cam.transform;
        // The water effect sound starts at zero volume.
        waterFx.sndWaterFX = Snd("WaterFX", cam); waterFx.sndWaterFX.volume = 0;
        waterFx.sndSteps = gc.soundStep;
        waterFx.sndDamage = Snd("Damage", cam);
        // The build target is 3 units ahead of the player in local z, and the melee box is 1.5
        // ahead.
        var target = Obj("BuildTarget", player, 0, 0, 3);
        var melee = Obj("Melee", player, 0, 0, 1.5f);
        // The melee trigger is 1.5×2×2 and starts disabled.
        wc.meleeTrigger = Box(melee, 1.5f, 2, 2, true, false);
        wc.cameraAnimator = weaponAnimator;
        wc.playingPanel = playing;
        wc.BoxPanel = boxPanel;
        // The Axe gets damage 40 and DurabilityMax 3; every other weapon gets 10 and 10.
        wc.weapons = new[] { ItemType.Fists, ItemType.Axe, ItemType.Bow, ItemType.FishingPole }
            .Select(t => new Weapon { type = t, damage = t == ItemType.Axe ? 40 : 10, DurabilityMax = t == ItemType.Axe ? 3 : 10 }).ToArray();

        var creatorObj = Obj("Creator");
        creatorObj.AddComponent<MeshFilter>();
        creatorObj.AddComponent<MeshRenderer>();
        var creator = creatorObj.AddComponent<Creator>();
        creator.soundBuild = creatorObj.AddComponent<AudioSource>();
        creator.plrtr = player.transform;
        creator.target = target.transform;
        creator.On = new Material { name = "On" };
        creator.Of = new Material { name = "Of" };
        var buildSaver = Obj("BuildSaver").AddComponent<BuildSaver>();

        // The world
        var dayNight = Obj("DayNightSurvival");
        var dn = dayNight.AddComponent<DayNightSurvival>();
        dn.sun = Obj("Sun", dayNight).AddComponent<Light>();
        dn.dayCounter = dayText;
        dn.skybox = new Material { name = "Skybox" };
        dn.infoBox = Obj("Info", dayNight);
        dn.infoText = Txt("InfoText", dn.infoBox);
        // The ground around the lake; its water reaches a little above the surface, and no collider lies under it
        foreach (var (x, z, sx, sz) in new[] { (-80f, 0f, 240f, 400f), (140f, 0f, 120f, 400f), (60f, -130f, 40f, 140f), (60f, 90f, 40f, 220f) })
            Box(Obj("Ground", null, x, -0.5f, z), sx, 1, sz, false);
        // The four slabs have their tops at y 0 and leave a 40×40 hole spanning x 40 to 80 and z
        // −60 to −20, centred at (60, −40). The lake's 8.5-high trigger, centred at y −2.75, spans
        // y −7 to 1.5, so it reaches 1.5 above the ground's top.
        var lake = Obj("Lake", null, 60, -2.75f, -40);
        lake.layer = LayerMask.NameToLayer("Water");
        Box(lake, 40, 8.5f, 40, true);
        // WaterUp sits at y 0.5 above the hole, and WaterDown at y −2 starts inactive.
        var waterUp = Obj("WaterUp", null, 60, 0.5f, -40);
        var waterDown = Obj("WaterDown", null, 60, -2, -40);
        waterDown.SetActive(false);
        underwater.WaterUp = waterUp; underwater.WaterDown = waterDown;
        var wood = Resource("Tree", 10, 0, ItemType.Wood, 3);
        Resource("Rock", 10, 10, ItemType.Stone, 3);
        // At x 38 the fish spot's box spans x 37 to 39, on the ground just west of the lake's edge
        // at x 40. The spring at (36, −30) is on the ground too.
        Resource("FishSpot", 38, -40, ItemType.Fish, 1).isFinite = false;
        var spring = Resource("Spring", 36, -30, ItemType.Bottle, 1);
        spring.IsWater = true; spring.isFinite = false;
        var treasure = Resource("Treasure", 15, -10, ItemType.Fists, 1);
        // The treasure's loot type is Fists, and it also carries money 50.
        treasure.IsMoneyTresure = true; treasure.money = 50;
        var box = Obj("Chest", null, 20, 1, 0);
        Box(box, 2, 2, 2, true);
        var boxLoot = box.AddComponent<LootItem>();
        // The chest keeps its object, has MaxSize 6 and starts with empty startCount and P arrays.
        boxLoot.doDestroyObject = false; boxLoot.Grade = itemsGrade.Normal; boxLoot.MaxSize = 6;
        boxLoot.startCount = new int[0]; boxLoot.P = new float[0];
        var fire = Obj("Fire", null, 0, 1, 20);
        Box(fire, 4, 2, 4, true);
        fire.AddComponent<CraftingObject>();
        var bed = Obj("Bed", null, 0, 1, -20);
        Box(bed, 3, 2, 3, true);
        var bedSleeping = bed.AddComponent<Sleeping>();
        var floor = Obj("FloorPlace", null, -20, 1, 0);
        floor.AddComponent<CreatorMeshPlace>().meshes = new[] { wallMesh };
        floor.AddComponent<MeshRenderer>().enabled = false;
        // The floor place has a hidden renderer and a disabled collider, and it lists the wall
        // mesh.
        Box(floor, 2, 2, 2, true, false);
        var zone = Obj("DamageZone", null, -20, 1, 20);
        Box(zone, 4, 2, 4, true);
        zone.AddComponent<PeriodicAttackZone>();
        var partOfMap = Obj("PartOfMap", null, 25, 1, -10);
        Box(partOfMap, 1, 1, 1, true);
        var pom = partOfMap.AddComponent<PartOfMap>();
        // The same part1 image is given to the game controller's PMapa.
        pom.iPart = 1; pom.mapa = map; pom.partmapa = part1; pom.coin = partOfMap.AddComponent<AudioSource>();
        Obj("FarRock", null, 100, 1, 100).tag = "Optimize";
        Obj("InitWorld").AddComponent<InitWorld>().prefabs = new Object[] { snowman };

        var christmas = Obj("ChristmasWorld").AddComponent<ChristmasWorld>();
        christmas.elkas = Enumerable.Range(0, 4).Select(i =>
        {
            // The four trees stand at x 30, 40, 50 and 60 on z 30 with ident 0 to 3. Each has ten
            // inactive toys, an inactive star and an inactive firework.
            var e = Obj("Elka", christmas.gameObject, 30 + 10 * i, 1, 30);
            Box(e, 4, 2, 4, true);
            var elka = e.AddComponent<Elka>();
            elka.ident = i;
            elka.toys = Enumerable.Range(0, 10).Select(j => { var t = Obj("Toy", e); t.SetActive(false); return t; }).ToArray();
            var star = Obj("Star", e); star.SetActive(false);
            elka.afterCollectToys = new[] { star };
            var fw = Obj("Firework", e); fw.SetActive(false);
            elka.fireworks = new[] { fw };
            e.AddComponent<MapaPoint>().type = MapPointHolder.MapPointType.Invisible;
            // Each tree's gifts sit 6 units south of it, at z 24, with count 10 and startCount
            // [10].
            Resource("Gifts", 30 + 10 * i, 24, ItemType.Toy, 10, 10);
            return elka;
        }).ToArray();
        var elkaController = Obj("ElkaController").AddComponent<ElkaController>();
        var pointer = Obj("Pointer", player).AddComponent<Pointer>();
        player.AddComponent<MapaPoint>().type = MapPointHolder.MapPointType.Player;

        var vehicles = Obj("Vehicles");
        // This placed boat has a 2×1×3 trigger, unlike the prefab's 1×1×3.
        var boatObj = Obj("Boat", vehicles, 60, 1, -30);
        Box(boatObj, 2, 1, 3, true);
        boatObj.AddComponent<Rigidbody>().useGravity = false;
        boatObj.AddComponent<VehicleBoat>().playerPlace = Obj("Seat", boatObj, 0, 0.5f, 0).transform;
        // The car stands at x −40 and the airplane at x −60, both at z 40 with speed 20. Rotation
        // speed is 5 for the car and 30 for the airplane, and their rigidbodies keep gravity,
        // unlike the boats and the trap.
        foreach (var (name, x) in new[] { ("Car", -40f), ("Airplane", -60f) })
        {
            var v = Obj(name, vehicles, x, 1, 40);
            Box(v, 2, 1, 4, true);
            var rb = v.AddComponent<Rigidbody>();
            var wheel = Obj("Wheel", v, 0, -0.4f, 0).transform;
            var seat = Obj("Seat", v, 0, 0.5f, 0).transform;
            if (name == "Car") { var car = v.AddComponent<VehicleCar>(); car.speed = 20; car.speedRot = 5; car.wheel = wheel; car.playerPlace = seat; }
            else { var air = v.AddComponent<VehicleAirplane>(); air.speed = 20; air.speedRot = 30; air.wheel = wheel; air.playerPlace = seat; }
        }

        var trap = Obj("Trap", null, -30, 1, -30);
        Box(trap, 2, 1, 2, true);
        trap.AddComponent<Rigidbody>().useGravity = false;
        var trapScript = trap.AddComponent<Trap>();
        trapScript.p1 = Obj("Jaw1", trap).transform; trapScript.p2 = Obj("Jaw2", trap).transform;
        var animal = Obj("Deer", null, -30, 1, -40);
        animal.tag = "Animal";
        Box(animal, 1, 2, 2, true);
        animal.AddComponent<BotController>();
        var carcass = animal.AddComponent<LootItem>();
        carcass.type = ItemType.Meat;
        carcass.whatToLoot = new List<CraftingIngredient> { new CraftingIngredient { type = ItemType.Meat, count = 2 } };
        // The deer's LootItem starts disabled, with two meat, startCount [2] and P [0].
        carcass.startCount = new[] { 2 }; carcass.P = new float[] { 0 };
        carcass.enabled = false;

        // The flower tree is a resource with p 100 and a one-wood loot recipe. Its Flower stands
        // one unit away, at z −39, with gethealthmax 20.
        var flowerTree = Resource("FlowerTree", -10, -40, ItemType.Wood, 1, 1, 100).gameObject;
        var tree = flowerTree.AddComponent<TreeController>();
        tree.loot = new CraftingRecipe { result = ItemType.Wood, ingredients = new[] { new CraftingIngredient { type = ItemType.Wood, count = 1 } } };
        var flower = Obj("Flower", null, -10, 1, -39).AddComponent<Flower>();
        flower.treec = tree; flower.gethealthmax = 20;

        var weather = Obj("Weather");
        var rain = weather.AddComponent<Rain>();
        rain.trCamera = cam.transform;
        rain.prain = Obj("Rain", weather).AddComponent<ParticleSystem>();
        rain.prain2 = Obj("Drops", weather).AddComponent<ParticleSystem>();
        rain.aus = weather.AddComponent<AudioSource>();
        weather.AddComponent<RandomRain>();
        Obj("Snow", weather).AddComponent<WeatherController>();

        var console = Obj("Console").AddComponent<Console>();
        console.vSystems = new[] { new Console.SystemVariableListener { type = Console.SystemVariableType.FPS }, new Console.SystemVariableListener { type = Console.SystemVariableType.TimeScale } };
        // Sensitivity defaults to 1; scores use 100 and healthCurrent uses 10.
        Console.VariableListener Listen(string field, Console.VariableType type, GameObject on, string cls, float sensivity = 1) =>
            new Console.VariableListener { variableName = field, className = cls, type = type, gameObject = on, editSensivity = sensivity };
        console.vListeners = new[]
        {
            Listen("scores", Console.VariableType.Int, gcObj, "GameController", 100),
            Listen("healthCurrent", Console.VariableType.Float, gcObj, "PlayerData", 10),
            Listen("useFulness", Console.VariableType.Bool, gcObj, "PlayerData"),
            Listen("hungryText", Console.VariableType.String, gcObj, "PlayerData"),
        };
        var xpButton = new Console.ButtonAction { buttonText = "XP +100", action = new UnityEvent() };
        xpButton.action.AddListener(() => gc.PlayerXPAdd(100));
        console.vButtons = new[] { xpButton };
        // saveLogs is a non-public instance field, so it is set to true through reflection.
        typeof(Console).GetField("saveLogs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(console, true);

        // Main gets the same exit button that is also stored as the game controller's
        // buttonExitFromVehicle.
        Obj("Main").AddComponent<Main>().ButtonExitFromVehicle = exitVehicle;

        // The inspector values of the game controller and the player's data
        skip.gameController = gc;
        buy.gc = gc;
        gc.rewardedVideo = rewarded;
        gc.cooldown = cooldown; gc.cooldownArrow = cooldownArrow;
        gc.cameraAnimator = weaponAnimator;
        gc.playerController = pc; gc.weaponController = wc; gc.clothController = cc;
        gc.ScreenWin = win; gc.ScreenLose = lose; gc.ScreenGameGUI = game; gc.tutor = tutor; gc.intro = intro;
        gc.joy = joy; gc.joystickImage = joyImage;
        gc.btnCreator = btnCreator; gc.btnCreatorCancel = btnCancel; gc.Slider = slider;
        gc.btnLoot = btnLoot; gc.btnCollectWater = btnWater;
        gc.pointer = pointer; gc.CookButton = btnCook; gc.textToNewLife = toNewLife;
        gc.PMapa = new[] { part1 };
        gc.inventorypanel = inventory; gc.boxpanel = boxPanel; gc.plaingpanel = playing;
        gc.simpleFader = fader; gc.buttonExitFromVehicle = exitVehicle;
        gc.buildsaver = buildSaver; gc.fog = fog;
        // The "Inventory is full" notice is created and then hidden.
        gc.inventoryIsFullInfo = Txt("InventoryIsFull", game, "Inventory is full").gameObject;
        gc.inventoryIsFullInfo.SetActive(false);
        gc.lootJournal = journal; gc.savebar = saveBar; gc.save = Txt("SaveText", playing);
        gc.daynight = dn; gc.textSleeping = sleeping; gc.faderBlack1 = faderBlack1; gc.faderBlack2 = faderBlack2;
        gc.btnSleep = btnSleep; gc.bbed = bedSleeping;
        gc.dayNightIndicator = dayIndicator.rectTransform;
        gc.fbGridSize = 0.5f;
        gc.Head = head; gc.Body = body; gc.Lags = lags; gc.Hands = hands; gc.Steps = steps; gc.Bag = bag;
        gc.elkaController = elkaController; gc.toyButton = toyButton;
        gc.roughSleep = roughSleep;

        // The chained assignment sets all seven maxima to 100.
        pd.healthMax = pd.energyMax = pd.maxEnergyMax = pd.fulnessMax = pd.oxygenMax = pd.waterMax = pd.warmmax = 100;
        pd.underwaterCamera = underwater;
        pd.redEffectAnimator = fader.gameObject.AddComponent<Animator>();
        pd.wc = wc; pd.cc = cc;
        pd.barHealth = health; pd.barEnergy = energy; pd.barMaxEnergy = maxEnergy; pd.barFulness = fulness;
        pd.barOxygen = oxygenBar; pd.barWater = water; pd.barWarm = warm;
        pd.WeaponStats = weaponStats; pd.ArmorStats = armorStats;
        pd.maxEnergyText = "I am tired";
        // The max-energy regeneration rate is negative, −0.5 per second.
        pd.maxEnergyRegenPerSecond = -0.5f;
        pd.warmText = "I am freezing";
        pd.counterKilled = new List<int>(); pd.counterGathered = new List<int>();

        // The buttons' calls, as bound in the inspector
        void On(GameObject b, params UnityAction[] calls) { foreach (var c in calls) b.GetComponent<Button>().onClick.AddListener(c); }
        On(btnLoot, gc.WantToLootTheItem);
        On(btnWater, gc.LootTheWater);
        On(btnCook, gc.Cook);
        On(btnSleep, gc.BtnSleep);
        On(roughSleep, gc.BtnRoughSleep);
        On(toyButton, gc.SetToy);
        On(btnAttack, wc.Attack);
        On(btnCreator, creator.CreateObj);
        On(btnCancel, creator.CancelCreate);
        On(btnInventory, () => inventory.SetActive(true), () => playing.SetActive(false), () => gc.SetPause(true));
        On(btnMap, () => map.SetActive(true), () => gc.ADSCounter("map"));
        On(btnSave, gc.SaveAllItems);
        On(btnPause, () => pause.SetActive(true), () => gc.SetPause(true), () => gc.ADSCounter("pause"));
        // The pause screen is inactive, so its Resume and Menu buttons stay hidden until Pause is
        // pressed.
        On(Btn("Resume", pause, "Resume"), () => pause.SetActive(false), () => gc.SetPause(false));
        On(Btn("Menu", pause, "Menu"), gc.LoadMenu);
        On(Btn("Close", inventory, "Close"), wc.CloseInventory);
        // The box panel's Close runs poot2backpack before CloseInventory.
        On(Btn("Close", boxPanel, "Close"), gc.poot2backpack, wc.CloseInventory);
        On(Btn("Close", map, "Close"), () => map.SetActive(false));
        On(Btn("Close", tutor, "Close"), () => tutor.SetActive(false), () => gc.SetPause(false));
        On(Btn("NewLife", lose, "New life"), gc.NewLife);
        On(Btn("Replay", lose, "Replay"), gc.Replay);
        // Several objects share a name (Close, Menu, Backpack, Seat, Image), so only their parents
        // tell them apart in a path.
        On(Btn("Menu", lose, "Menu"), gc.LoadMenu);
    }
}
