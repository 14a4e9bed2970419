/*
 * Drives the game's menu from standard input in place of a screen. Main takes an optional save
 * folder, builds the menu with LoadMenu, then reads one command per line, hands its words to Run
 * and runs as many engine frames as Run returns. Any exception only prints its message, and the
 * loop goes on. Every object and data asset built is registered by name in the two shared
 * dictionaries, which click, set and show look up, so names must be unique. LoadRace, hooked to
 * scene loading, replaces the registered objects with a race car.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. It builds the menu scene in code, as the scene file would hold
/// it, builds the race scene's part when a stage is loaded, and runs a frame after each typed
/// command.
/// </summary>
public static class Program
{
    /// <summary>
    /// The scene's objects and data assets by name, for the typed commands.
    /// </summary>
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Data assets by name, filled by Asset while the menu is built; Set resolves an asset-typed
    /// field through it, so the value Stage1 gives the Desert cup stage.
    /// </summary>
    public static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

    static Program()
    {
        // Hooked in the static constructor, so it is in place before Main builds anything and a
        // stage loaded from the menu reaches LoadRace.
        SceneManager.sceneLoaded += LoadRace;
    }

    public static void Main(string[] args)
    {
        // The first argument replaces the persistent data path, so SerializationManager reads and
        // writes save.txt in that folder instead.
        if (args.Length > 0) Application.persistentDataPath = args[0];
        LoadMenu();
        // The freshly built menu gets one frame before any command is read.
        Engine.RunFrame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                // A missing word or a bad number in the command throws inside Run, and the catch
                // below prints it instead of ending the loop; no frames run for that line.
                int frames = Run(words);
                for (int i = 0; i < frames; i++) Engine.RunFrame();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Carries out one command and gives the frames to run after it.
    /// </summary>
    static int Run(string[] words)
    {
        // Words beyond those each command reads are ignored.
        switch (words[0])
        {
            case "click": Click(words[1]); return 1;
            case "set": Set(words[1], words[2], words[3]); return 1;
            // Does nothing but run the given number of frames.
            case "frames": return int.Parse(words[1]);
            case "show": Console.Write(Show(words[1])); return 1;
            // An unknown command prints the help and runs no frame.
            default: Console.WriteLine("Commands: click NAME, set NAME FIELD VALUE, frames N, show NAME"); return 0;
        }
    }

    public static T Get<T>(string name) where T : class
    {
        // Throws for a name that is not registered.
        return objects[name].GetComponent<T>();
    }

    /// <summary>
    /// Clicks the button of an active object, as a touch would.
    /// </summary>
    public static void Click(string name)
    {
        // Hidden objects, such as the buttons inside BuyPanel, cannot be clicked until something
        // activates them, as BuyPopUpSetter.SetItem does for that panel.
        if (!objects[name].activeInHierarchy) throw new InvalidOperationException(name + " is not active");
        Get<Button>(name).onClick.Invoke();
    }

    /// <summary>
    /// Sets a public field of a component, as the inspector does; an asset field takes the
    /// asset's name.
    /// </summary>
    public static void Set(string name, string field, string value)
    {
        // The first component with a public field of that name takes the value; later components
        // with the same field are left alone.
        foreach (var component in objects[name].GetComponents())
        {
            FieldInfo info = component.GetType().GetField(field);
            if (info == null) continue;
            Type type = info.FieldType;
            // Enums are parsed by member name, fields of a UnityEngine.Object type take the
            // registered asset of that name, and anything else is converted from the text. For
            // example, "set BikeSelector currentItem 1" turns "1" into the int 1.
            info.SetValue(component, type.IsEnum ? Enum.Parse(type, value) : typeof(UnityEngine.Object).IsAssignableFrom(type) ? assets[value] : Convert.ChangeType(value, type));
            return;
        }
        throw new ArgumentException(name + " has no field " + field);
    }

    /// <summary>
    /// What the screen shows under an object: active texts, active images' sprites and fills,
    /// renderers' textures, and the saved values of the game's components, as the inspector shows them.
    /// </summary>
    public static string Show(string name)
    {
        GameObject gameObject = objects[name];
        // An inactive object prints nothing, and neither does its subtree, since the recursion
        // below is never reached.
        if (!gameObject.activeInHierarchy) return string.Empty;

        string shown = string.Empty;
        foreach (var component in gameObject.GetComponents())
        {
            if (component is Text text) shown += name + ": \"" + text.text + "\"\n";
            // The fill is printed with at most two decimals, so 0.5 prints as "0.5" and 1 as "1";
            // an image with no sprite prints "none".
            if (component is Image image) shown += name + ": " + (image.sprite?.name ?? "none") + " " + image.fillAmount.ToString("0.##") + "\n";
            if (component is SkinnedMeshRenderer renderer) shown += name + ": " + string.Join(", ", renderer.sharedMaterials.Select(m => m.name + "=" + m.mainTexture?.name)) + "\n";
            // Components from the assembly holding GuiManager also print the public instance
            // properties declared on their own class, such as ClockManager.timeLeft or
            // GloryRewardManager.gloryPoints. Reading those can read the save file.
            if (component.GetType().Assembly == typeof(GuiManager).Assembly)
            {
                foreach (var property in component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    shown += name + "." + property.Name + " = " + property.GetValue(component) + "\n";
            }
        }
        // Children are found again through the registry by their names, so each child must still
        // be registered under its own name.
        foreach (var child in gameObject.transform.children) shown += Show(child.gameObject.name);
        return shown;
    }

    static GameObject New(string name, GameObject parent)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.parent = parent.transform;
        // A later object with the same name replaces the earlier one in the registry.
        objects[name] = gameObject;
        return gameObject;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        // An existing name reuses that object, which is how one name gathers several components.
        // NewButton puts an Image, a Text and a Button on one object, and the objects made earlier
        // by New for Tile and the slot skins get their buttons this way.
        return (objects.ContainsKey(name) ? objects[name] : New(name, parent)).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button NewButton(string name, GameObject parent, string text = "")
    {
        Add<Image>(name, parent);
        Label(name, parent, text);
        return Add<Button>(name, parent);
    }

    static ItemArrowSetter Selector(string name, List<ItemInfo> items, GameObject parent)
    {
        // The selector object is named after the item kind, e.g. BikeSelector, with its arrow
        // buttons BikePrevious and BikeNext as children.
        GameObject selector = New(name + "Selector", parent);
        ItemArrowSetter arrows = selector.AddComponent<ItemArrowSetter>();
        arrows.items = items;
        arrows.previousArrow = NewButton(name + "Previous", selector, "<");
        arrows.nextArrow = NewButton(name + "Next", selector, ">");
        return arrows;
    }

    static List<T> List<T>(int count, Func<int, T> make)
    {
        // Builds one value for each index from 0 to count-1, e.g. the labels StatName0 to
        // StatName2.
        return Enumerable.Range(0, count).Select(make).ToList();
    }

    static T Asset<T>(T asset) where T : UnityEngine.Object
    {
        // Registers the asset under its own name, replacing any earlier asset of that name.
        assets[asset.name] = asset;
        return asset;
    }

    static Sprite Art(string name)
    {
        return Asset(new Sprite { name = name });
    }

    static CardInfo Card(string bike, CardInfo.cardTypes type, CardInfo.Rarities rarity)
    {
        string id = bike + type;
        // The id joins the bike key and the card type, so Bike1 with SPEED gives Bike1SPEED. That
        // id is also the asset name and the suffix of the save keys CardInfo uses, such as
        // level_Bike1SPEED.
        return Asset(new CardInfo { name = id, id = id, cardName = bike + " " + type, icon = Art(id + "Icon"), price = 10, rarity = rarity, cardType = type, requiredAmount = 5 });
    }

    static ItemInfo Item(string key, bool unlocked, int speed, int brakes, int accel, CardInfo.Rarities rarity)
    {
        // The speed and brakes cards are always Common, and only the accel card takes the given
        // rarity; the list keeps the stat-bar order of speed, brakes, accel.
        var cards = new List<CardInfo> { Card(key, CardInfo.cardTypes.SPEED, CardInfo.Rarities.Common), Card(key, CardInfo.cardTypes.BRAKES, CardInfo.Rarities.Common), Card(key, CardInfo.cardTypes.ACCEL, rarity) };
        return Asset(new ItemInfo { name = key, key = key, icon = Art(key + "Icon"), unlocked = unlocked, speed = speed, brakes = brakes, accel = accel, cards = cards, skinRider = Asset(new Texture { name = key + "RiderSkin" }), skinF1 = Asset(new Texture { name = key + "F1Skin" }), renderCar = Art(key + "Render") });
    }

    /// <summary>
    /// The menu scene, as its scene file would hold it. The root is activated last, so every
    /// reference is set before Awake runs.
    /// </summary>
    public static void LoadMenu()
    {
        // Both registries are emptied first, because every load rebuilds the objects and assets
        // under the same names.
        objects.Clear();
        assets.Clear();
        // Only Bike1 starts unlocked, and only the bikes go to GuiManager.vehicles, so as built a
        // random unlocked card comes from Bike1's three cards. A Rare draw from QuickPack
        // therefore always gives Bike1ACCEL, the only Rare one.
        var bikes = new List<ItemInfo> { Item("Bike1", true, 4, 3, 5, CardInfo.Rarities.Rare), Item("Bike2", false, 6, 5, 4, CardInfo.Rarities.Epic) };
        var riders = new List<ItemInfo> { Item("Rider1", true, 0, 0, 0, CardInfo.Rarities.Common), Item("Rider2", true, 0, 0, 0, CardInfo.Rarities.Common) };
        var packs = new List<BoosterPackInfo>
        {
            Asset(new BoosterPackInfo { name = "QuickPack", id = "QuickPack", packName = "Quick pack", icon = Art("QuickPackIcon"), hours = 0, minCoins = 100, maxCoins = 200, minHardCoins = 60, maxHardCoins = 80, cards = new List<CardInfo.Rarities> { CardInfo.Rarities.Common, CardInfo.Rarities.Rare } }),
            Asset(new BoosterPackInfo { name = "BigPack", id = "BigPack", packName = "Big pack", icon = Art("BigPackIcon"), hours = 1, minCoins = 300, maxCoins = 500, minHardCoins = 5, maxHardCoins = 10, cards = new List<CardInfo.Rarities> { CardInfo.Rarities.Common, CardInfo.Rarities.Common, CardInfo.Rarities.Rare } })
        };
        var stages = new List<StageInfo>
        {
            Asset(new StageInfo { name = "Stage1", stageName = "Desert cup", icon = Art("Stage1Icon"), logo = Art("Stage1Logo"), sceneName = "Race", difficulty = StageInfo.Difficulties.Easy, rankRequired = 0, unlockedItems = new List<ItemInfo> { bikes[1] } }),
            Asset(new StageInfo { name = "Stage2", stageName = "Mountain cup", icon = Art("Stage2Icon"), logo = Art("Stage2Logo"), sceneName = "Race", difficulty = StageInfo.Difficulties.Hard, rankRequired = 5, unlockedItems = new List<ItemInfo> { bikes[1], riders[1] } })
        };

        GameObject menu = New("Menu", null);
        // The root stays inactive while the tree is built under it and is activated at the very
        // end.
        menu.SetActive(false);

        GameObject gui = New("Gui", menu);
        // Add finds the Gui object just made, so GuiManager, GloryRewardManager, StageManager and
        // ItemSetter all sit on that one object.
        GuiManager guiManager = Add<GuiManager>("Gui", menu);
        guiManager.vehicles = bikes;
        guiManager.boosterPacks = packs;
        guiManager.coinsText = Label("Coins", gui);
        guiManager.hardCoinsText = Label("HardCoins", gui);
        Add<GloryRewardManager>("Gui", menu);
        Add<StageManager>("Gui", menu).stages = stages;

        // Selectors, before ItemSetter and the rider model that read them.
        ItemArrowSetter bikeArrows = Selector("Bike", bikes, menu);
        GameObject bikeSelector = bikeArrows.gameObject;
        StatsBarSetters bars = bikeSelector.AddComponent<StatsBarSetters>();
        bars.car = bikeArrows;
        bars.statNames = List(3, i => Label("StatName" + i, bikeSelector));
        bars.statBars = List(3, i => Add<Image>("StatBar" + i, bikeSelector));
        bars.baseStatBars = List(3, i => Add<Image>("BaseStatBar" + i, bikeSelector));

        ItemArrowSetter riderArrows = Selector("Rider", riders, menu);
        GameObject riderSelector = riderArrows.gameObject;
        SkinArrowSetter skinArrows = riderSelector.AddComponent<SkinArrowSetter>();
        skinArrows.item = riderArrows;
        skinArrows.riderMat = Asset(new Material { name = "RiderMat" });
        skinArrows.render = Add<Image>("RiderRender", riderSelector);
        // The preview uses the same RiderMat asset as SkinArrowSetter, so a texture set on
        // riderMat shows up when RiderPreview is shown.
        Add<SkinnedMeshRenderer>("RiderPreview", riderSelector).sharedMaterials = new[] { skinArrows.riderMat };

        ItemSetter itemSetter = Add<ItemSetter>("Gui", menu);
        itemSetter.bikes = bikeArrows;
        itemSetter.riders = riderArrows;

        GameObject riderModel = New("RiderModel", menu);
        // These two materials are not registered as assets, so Set cannot assign them by name.
        riderModel.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material { name = "Body" }, new Material { name = "Visera" } };
        riderModel.AddComponent<SkinSetter>();

        // Shop: clock first, as ShopManager reads it in Awake.
        GameObject shop = New("Shop", menu);
        ClockManager shopClock = shop.AddComponent<ClockManager>();
        ShopManager shopManager = shop.AddComponent<ShopManager>();
        shopManager.hours = 6;
        shopManager.items = List(2, i =>
        {
            GameObject tile = New("Tile" + i, shop);
            ShopItemManager item = tile.AddComponent<ShopItemManager>();
            item.id = "Tile" + i;
            // The cast gives Tile0 Common and Tile1 Rare, the enum values 0 and 1.
            item.rarity = (CardInfo.Rarities)i;
            item.maxStock = 3;
            // The button has the tile's name, so its Image, Text and Button join the tile object
            // itself, where GetComponent finds the Button below. The shop parent passed here has
            // no effect on a reused object.
            NewButton("Tile" + i, shop);
            ShopItemSetter setter = tile.AddComponent<ShopItemSetter>();
            setter.icon = Add<Image>("Tile" + i + "Icon", tile);
            setter.cardName = Label("Tile" + i + "Name", tile);
            setter.level = Label("Tile" + i + "Level", tile);
            setter.amount = Label("Tile" + i + "Amount", tile);
            setter.bar = Add<Image>("Tile" + i + "Bar", tile);
            setter.price = Label("Tile" + i + "Price", tile);
            setter.button = tile.GetComponent<Button>();
            return item;
        });
        // ShopTimer gets its ShopTimerSetter first and its Text next, both on the same object.
        Add<ShopTimerSetter>("ShopTimer", shop).clock = shopClock;
        Label("ShopTimer", shop);

        GameObject buy = New("BuyPopUp", menu);
        BuyPopUpSetter buyPopUp = buy.AddComponent<BuyPopUpSetter>();
        // BuyPanel stays hidden until BuyPopUpSetter.SetItem shows it, while BuyPopUp itself stays
        // active and keeps its OnOpenPopUp listener.
        buyPopUp.popUp = New("BuyPanel", buy);
        buyPopUp.popUp.SetActive(false);
        buyPopUp.icon = Add<Image>("BuyIcon", buyPopUp.popUp);
        buyPopUp.cardName = Label("BuyName", buyPopUp.popUp);
        buyPopUp.level = Label("BuyLevel", buyPopUp.popUp);
        buyPopUp.amount = Label("BuyAmount", buyPopUp.popUp);
        buyPopUp.stock = Label("BuyStock", buyPopUp.popUp);
        buyPopUp.priceOne = Label("BuyPriceOne", buyPopUp.popUp);
        buyPopUp.priceAll = Label("BuyPriceAll", buyPopUp.popUp);
        buyPopUp.buyOneButton = NewButton("BuyOne", buyPopUp.popUp, "Buy one");
        buyPopUp.buyAllButton = NewButton("BuyAll", buyPopUp.popUp, "Buy all");

        // Reward slots: clock first, as SlotManager reads it in Awake.
        GameObject slots = New("Slots", menu);
        for (int i = 0; i < 2; i++)
        {
            string id = "Slot" + i;
            // The ids Slot0 and Slot1 are also object names, and ClockManager saves its start time
            // under clock_ plus the object name, so each slot keeps its own saved clock.
            GameObject slot = New(id, slots);
            slot.AddComponent<ClockManager>();
            slot.AddComponent<SlotManager>().slotId = id;
            SlotSetter setter = slot.AddComponent<SlotSetter>();
            setter.icons = new List<Image> { Add<Image>(id + "Icon", slot) };
            setter.emptySkin = New(id + "Empty", slot);
            setter.openSkin = New(id + "Claim", slot);
            setter.lockedSkin = New(id + "Locked", slot);
            setter.startSkin = New(id + "Start", slot);
            setter.workingSkin = New(id + "Working", slot);
            setter.timeText = Label(id + "Time", setter.workingSkin);
            setter.priceText = Label(id + "Price", setter.workingSkin);
            // Each button takes the name of a skin object made above, so it lands on that skin
            // object and is shown or hidden with it; its text is the skin name.
            setter.buttons = new[] { "Empty", "Claim", "Locked", "Start", "Working" }.Select(skin => NewButton(id + skin, slot, skin)).ToList();
        }

        GameObject slotPopUpObject = New("SlotPopUp", menu);
        SlotPopUpSetter slotPopUp = slotPopUpObject.AddComponent<SlotPopUpSetter>();
        slotPopUp.popUp = New("SlotPanel", slotPopUpObject);
        slotPopUp.popUp.SetActive(false);
        slotPopUp.title = Label("SlotTitle", slotPopUp.popUp);
        slotPopUp.actionButton = NewButton("SlotAction", slotPopUp.popUp);
        slotPopUp.openNowButton = NewButton("OpenNow", New("OpenNowPanel", slotPopUp.popUp), "Open now");
        // OpenNowPanel was created inline above, so it is fetched back from the registry to parent
        // the price label.
        slotPopUp.openNowPrice = Label("OpenNowPrice", objects["OpenNowPanel"]);
        slotPopUp.coinsText = Label("SlotCoins", slotPopUp.popUp);
        slotPopUp.hardCoinsText = Label("SlotHardCoins", slotPopUp.popUp);
        slotPopUp.cardsText = Label("SlotCards", slotPopUp.popUp);
        slotPopUp.timeText = Label("SlotTime", New("SlotTimePanel", slotPopUp.popUp));
        slotPopUp.arrows = List(2, i => New("Arrow" + i, slotPopUp.popUp));

        GameObject stage = New("Stage", menu);
        StageSetter stageSetter = stage.AddComponent<StageSetter>();
        stageSetter.loadingPanel = New("Loading", stage);
        Label("LoadingText", stageSetter.loadingPanel, "Loading...");
        stageSetter.loadingPanel.SetActive(false);
        stageSetter.stageName = Label("StageName", stage);
        stageSetter.stageLogo = Add<Image>("StageLogo", stage);
        stageSetter.stageIcon = Add<Image>("StageIcon", stage);
        // The scene wires the Play button to LoadStage.
        NewButton("Play", stage, "Play").onClick.AddListener(stageSetter.LoadStage);

        GameObject preview = New("StagePreview", menu);
        StageViewSetter view = preview.AddComponent<StageViewSetter>();
        // The preview shows the second stage, Mountain cup, which needs rank 5 and unlocks two
        // items for three item images.
        view.stage = stages[1];
        view.stageName = Label("PreviewName", preview);
        view.icon = Add<Image>("PreviewIcon", preview);
        view.logo = Add<Image>("PreviewLogo", preview);
        view.items = List(3, i => Add<Image>("PreviewItem" + i, preview));
        view.rankRequired = Label("PreviewRank", preview);

        GameObject rewards = New("Rewards", menu);
        GameObject rewardPanel = New("RewardPanel", rewards);
        Text rewardLabel = Label("RewardLabel", rewardPanel);
        Image rewardIcon = Add<Image>("RewardIcon", rewardPanel);
        // Hidden once its parts exist; every reward below shares this panel, label and icon.
        rewardPanel.SetActive(false);
        foreach (StatRewardSetter.stats stat in Enum.GetValues(typeof(StatRewardSetter.stats)))
        {
            string name = "Video" + stat;
            // There is one reward object for each stats value, named Video plus the value.
            // NewButton then reuses it, and the reward's label and icon are its children.
            StatRewardSetter reward = Add<StatRewardSetter>(name, rewards);
            reward.stat = stat;
            reward.button = NewButton(name, rewards);
            reward.label = Label(name + "Label", objects[name]);
            reward.icon = Add<Image>(name + "Icon", objects[name]);
            reward.rewardPanel = rewardPanel;
            reward.rewardLabel = rewardLabel;
            reward.rewardIcon = rewardIcon;
        }

        // Both hack components land on the one Hacks object; the booster is QuickPack, whose wait
        // is zero hours.
        Add<HackGetBooster>("Hacks", menu).booster = packs[0];
        Add<HackGetGloryPoints>("Hacks", menu).gloryPoints = 100;

        menu.SetActive(true);
    }

    /// <summary>
    /// The race scene's part: the player's car gets its stats as the race does at its start.
    /// </summary>
    static void LoadRace(string sceneName)
    {
        // Prints the race setup read from PlayerPrefs, so keys that were never set show as empty
        // text or zero.
        Console.WriteLine("Scene " + sceneName + ": " + string.Join(", ", new[] { "PlayerVehicle", "RaceType", "AiDifficulty", "TrackName" }.Select(key => key + "=" + PlayerPrefs.GetString(key))) + ", Opponents=" + PlayerPrefs.GetInt("Opponents") + ", Laps=" + PlayerPrefs.GetInt("Laps"));

        // Menu objects are dropped from the registry, so commands now reach only PlayerCar, while
        // the assets stay registered.
        objects.Clear();
        GameObject car = New("PlayerCar", null);
        // The car stays inactive until both components are in place and the base values below are
        // set.
        car.SetActive(false);
        RGSK.Car_Controller controller = car.AddComponent<RGSK.Car_Controller>();
        controller.boost = 1000;
        controller.brakeForce = 2000;
        controller.topSpeed = 200;
        car.AddComponent<StatsSetter>();
        car.SetActive(true);

        // SetStats is a static delegate that may be unset. The line printed after it shows the
        // car's values as they stand then, to compare with the 1000, 2000 and 200 set above.
        if (StatsSetter.SetStats != null) StatsSetter.SetStats();
        Console.WriteLine("Car: boost " + controller.boost + ", brakeForce " + controller.brakeForce + ", topSpeed " + controller.topSpeed);
    }
}
