/*
 * Xunit tests that play the menu through the start, Program: Get and objects find scene objects by
 * name, Click presses a button, Set writes a Hacks field, and assets holds cards by id. Engine,
 * the save path, coins and cards are static and shared, so the tests run one at a time. Each click
 * and hack is followed by a frame, so Update, due Invoke calls and scene loads have run before the
 * next assertion.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the start's menu scene from an empty save folder and drives it by frames and
/// clicks, as a player would.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a folder of its own, and the
    /// Guid keeps one test's save files away from another's.
    /// </summary>
    readonly string save = Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid());

    public MenuTests()
    {
        // Engine's behaviour and Invoke lists are static, so the previous test's scene is disabled
        // and destroyed first.
        Engine.UnloadScene();
        // Set before LoadMenu, so every read the menu makes as it wakes goes to the empty folder.
        Application.persistentDataPath = save;
        Program.LoadMenu();
        Engine.RunFrame();
    }

    /// <summary>
    /// Quits and starts again on the same save, so saved values are read back from the file.
    /// </summary>
    void Restart()
    {
        Engine.UnloadScene();
        Application.persistentDataPath = save + "-elsewhere";
        SerializationManager.ReadFileInt("coins", 0);
        Application.persistentDataPath = save;
        // The reload reads the original folder, so only what was written to its files, such as
        // stock, coins and slot state, reaches the new scene.
        Program.LoadMenu();
        Engine.RunFrame();
    }

    /// <summary>
    /// Card returns the shared asset, so a change made through it reaches the panels that listen to
    /// that card.
    /// </summary>
    static string Text(string name) => Program.Get<Text>(name).text;
    static Image Image(string name) => Program.Get<Image>(name);
    static ShopItemManager Tile(int i) => Program.Get<ShopItemManager>("Tile" + i);
    static SlotManager Slot(int i) => Program.Get<SlotManager>("Slot" + i);
    static CardInfo Card(string id) => (CardInfo)Program.assets[id];

    static void Click(params string[] names)
    {
        foreach (var name in names)
        {
            Program.Click(name);
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// The booster goes to the first empty slot during the frame.
    /// </summary>
    static void FillSlot(string pack)
    {
        Program.Set("Hacks", "booster", pack);
        Program.Set("Hacks", "getBooster", "true");
        Engine.RunFrame();
    }

    /// <summary>
    /// Zeroing the total time ends the wait within one frame instead of the real duration.
    /// </summary>
    static void RunOutClock(string name)
    {
        Program.Get<ClockManager>(name).totalTime = TimeSpan.Zero;
        Engine.RunFrame();
    }

    [Fact]
    public void ShopIsStockedOnFirstLaunchOnlyAndRestockedWhenItsClockRunsOut()
    {
        // On a new save, tile i holds a Bike1 card of rarity i, with three in stock and a stored
        // all-stock price of 60, which is 10 + 20 + 30 for prices rising by 10 a card.
        for (int i = 0; i < 2; i++)
        {
            CardInfo card = GuiManager.GetCardById(Tile(i).cardId);
            Assert.Equal((CardInfo.Rarities)i, card.rarity);
            Assert.StartsWith("Bike1", card.id);
            Assert.Equal(3, Tile(i).currentStock);
            Assert.Equal(60, Tile(i).currentPriceStock);
        }

        // An empty stock that outlasts the restart shows that the shop is stocked only on first
        // launch.
        Tile(0).currentStock = 0;
        Restart();
        Assert.Equal(0, Tile(0).currentStock);

        RunOutClock("Shop");
        Assert.Equal(3, Tile(0).currentStock);

        // A restock while the slot is disabled leaves it subscribed once, and only while enabled.
        int changes = 0;
        Program.objects["Tile0"].SetActive(false);
        RunOutClock("Shop");
        Program.objects["Tile0"].SetActive(true);
        Tile(0).OnChangeProperties += () => changes++;
        // Counted once while enabled; a second subscription made by the restock would make it 2.
        GuiManager.GetCardById(Tile(0).cardId).amount++;
        Program.objects["Tile0"].SetActive(false);
        // Made while disabled, so it must not be counted.
        GuiManager.GetCardById(Tile(0).cardId).amount++;
        Assert.Equal(1, changes);
    }

    [Fact]
    public void ShopTileShowsItsCardAndRedrawsWhenTheCardChanges()
    {
        CardInfo card = GuiManager.GetCardById(Tile(0).cardId);
        Assert.Equal(card.cardName, Text("Tile0Name"));
        Assert.Equal("1", Text("Tile0Level"));
        Assert.Equal("0/5", Text("Tile0Amount"));
        Assert.Equal("10", Text("Tile0Price"));

        // 3 of 5 gives the text 3/5 and a bar filled to 0.6, redrawn at once.
        card.amount = 3;
        Assert.Equal("3/5", Text("Tile0Amount"));
        Assert.Equal(0.6f, Image("Tile0Bar").fillAmount, 3);
    }

    [Fact]
    public void BuyingOneCardChargesItsPriceAndRaisesTheNext()
    {
        GuiManager.coins = 100;
        CardInfo card = GuiManager.GetCardById(Tile(0).cardId);
        // From 100 coins the first card costs 10, leaving 90; the next costs 20, and the remaining
        // two cost 20 + 30 = 50.
        Click("Tile0", "BuyOne");

        Assert.Equal(90, GuiManager.coins);
        Assert.Equal("90", Text("Coins"));
        Assert.Equal(1, card.amount);
        Assert.Equal("x2", Text("BuyStock"));
        Assert.Equal("20", Text("BuyPriceOne"));
        Assert.Equal("50", Text("BuyPriceAll"));
    }

    [Fact]
    public void BuyingAllTheStockChargesTheStoredRemainingTotal()
    {
        GuiManager.coins = 100;
        CardInfo card = GuiManager.GetCardById(Tile(1).cardId);
        // One card at 10, then the other two at 50, spend 60 of the 100 coins.
        Click("Tile1", "BuyOne", "BuyAll");

        Assert.Equal(40, GuiManager.coins);
        Assert.Equal(3, card.amount);
        Assert.Equal(0, Tile(1).currentStock);
    }

    [Fact]
    public void BuyingIsRefusedWhenCoinsAreShortOrStockIsOut()
    {
        GuiManager.coins = 59;
        // 59 coins are one short of the all-stock price of 60.
        Click("Tile0", "BuyAll");
        Assert.Equal(59, GuiManager.coins);
        Assert.Equal(3, Tile(0).currentStock);

        GuiManager.coins = 1000;
        Tile(0).currentStock = 0;
        Click("BuyOne", "BuyAll");
        Assert.Equal(1000, GuiManager.coins);
    }

    [Fact]
    public void ShopTimerCountsDownToTheRestock()
    {
        // The wait is six hours; after the first frame the text shows the whole units left, just
        // under that.
        Assert.Equal("New items will appear in 5h 59m 59secs", Text("ShopTimer"));
    }

    [Fact]
    public void RewardSlotStartsCountsDownAndOpensItsPack()
    {
        FillSlot("BigPack");
        Assert.Equal(SlotManager.slotStates.Start, Slot(0).slotState);
        // BigPack waits an hour: the slot shows 0h 59m, opening now costs 60 hard coins, and the
        // notification is set for 3601 seconds.
        Click("Slot0Start", "SlotAction");

        Assert.Equal(SlotManager.slotStates.Working, Slot(0).slotState);
        Assert.Equal("0h 59m", Text("Slot0Time"));
        Assert.Equal("60", Text("Slot0Price"));
        Assert.Equal("0h 59m 59secs", Text("SlotTime"));
        Assert.Equal(3601, NotificationsManager.scheduled["Slot0"]);

        RunOutClock("Slot0");
        Assert.Equal(SlotManager.slotStates.Claim, Slot(0).slotState);
        // Claiming pays 300 to 500 coins, 5 to 10 hard coins and three cards in all, and it
        // cancels the notification.
        Click("Slot0Claim", "SlotAction");

        Assert.Equal(SlotManager.slotStates.Empty, Slot(0).slotState);
        Assert.InRange(GuiManager.coins, 300, 500);
        Assert.InRange(GuiManager.hardCoins, 5, 10);
        Assert.Equal(3, Program.assets.Values.OfType<CardInfo>().Sum(c => c.amount));
        Assert.False(NotificationsManager.scheduled.ContainsKey("Slot0"));
    }

    [Fact]
    public void OpenNowCostsTheRemainingMinutesAndIsRefusedWhenHardCoinsAreShort()
    {
        FillSlot("BigPack");
        Click("Slot0Start", "SlotAction");

        // 59 is one short of the 60 price, so the slot keeps working.
        GuiManager.hardCoins = 59;
        Click("Slot0Working", "OpenNow");
        Assert.Equal(SlotManager.slotStates.Working, Slot(0).slotState);

        GuiManager.hardCoins = 60;
        // With exactly 60 the pack opens: the 60 are spent, then the pack's 5 to 10 hard coins are
        // added.
        Click("OpenNow");
        Assert.Equal(SlotManager.slotStates.Empty, Slot(0).slotState);
        Assert.InRange(GuiManager.hardCoins, 5, 10);
    }

    [Fact]
    public void HackGetBoosterFillsTheFirstEmptySlot()
    {
        FillSlot("QuickPack");
        FillSlot("BigPack");
        Assert.Equal("QuickPack", Slot(0).boosterPackInfoId);
        Assert.Equal("BigPack", Slot(1).boosterPackInfoId);
    }

    [Fact]
    public void SecondFilledSlotIsLockedWhileOneWorksAndCanStartOnceItIsDone()
    {
        FillSlot("BigPack");
        FillSlot("QuickPack");
        // Only one slot works at a time; the other waits Locked until the first reaches Claim.
        Click("Slot0Start", "SlotAction");
        Assert.Equal(SlotManager.slotStates.Locked, Slot(1).slotState);

        RunOutClock("Slot0");
        Assert.Equal(SlotManager.slotStates.Claim, Slot(0).slotState);
        Assert.Equal(SlotManager.slotStates.Start, Slot(1).slotState);
    }

    [Fact]
    public void HackGetGloryPointsAddsItsPoints()
    {
        Program.Set("Hacks", "getPoints", "true");
        Engine.RunFrame();
        Engine.RunFrame();
        Assert.Equal(100, GloryRewardManager.instance.gloryPoints);
    }

    [Fact]
    public void StagePanelShowsTheStageAndPlayStoresTheRaceSettings()
    {
        Assert.Equal("Desert cup", Text("StageName"));
        Assert.Equal("Stage1Logo", Image("StageLogo").sprite.name);

        GameObject loading = Program.objects["Loading"];
        // Play shows the loading screen, stores the vehicle, the stage difficulty by enum name and
        // 5 laps, and then asks for the Race scene.
        Click("Play");
        Assert.True(loading.activeSelf);
        Assert.Equal("Bike1", PlayerPrefs.GetString("PlayerVehicle"));
        Assert.Equal("Easy", PlayerPrefs.GetString("AiDifficulty"));
        Assert.Equal(5, PlayerPrefs.GetInt("Laps"));
        Assert.Equal("Race", SceneManager.requestedScene);
    }

    [Fact]
    public void StagePreviewShowsItsUnlocksAndHidesSpareSlots()
    {
        // The preview shows the stage after the current one; its unlock fills the first item slot,
        // and the unused one is hidden.
        Assert.Equal("Mountain cup", Text("PreviewName"));
        Assert.Equal("Stage2Icon", Image("PreviewIcon").sprite.name);
        Assert.Equal("Rider2Icon", Image("PreviewItem1").sprite.name);
        Assert.True(Program.objects["PreviewItem1"].activeSelf);
        Assert.False(Program.objects["PreviewItem2"].activeSelf);
        Assert.Equal("5+", Text("PreviewRank"));
    }

    [Fact]
    public void RiderArrowWrapsRoundAndSetsTheSharedMaterialAndRender()
    {
        // Previous wraps from the first rider to Rider2, whose skin is set on the shared material.
        Click("RiderPrevious");
        Assert.Equal("Rider2RiderSkin", Program.Get<SkinnedMeshRenderer>("RiderPreview").sharedMaterials[0].mainTexture.name);
        Assert.Equal("Rider2Render", Image("RiderRender").sprite.name);
        Assert.Equal("Rider2", ItemSetter.GetSelectedRider().key);
    }

    [Fact]
    public void SkinSetterSkinsEveryMaterialButTheVisor()
    {
        // The second material, the visor, keeps no texture.
        Material[] materials = Program.Get<SkinnedMeshRenderer>("RiderModel").sharedMaterials;
        Assert.Equal("Rider1F1Skin", materials[0].mainTexture.name);
        Assert.Null(materials[1].mainTexture);
    }

    [Fact]
    public void StatBarsShowBaseAndUpgradedValuesAndFollowTheSelectedBike()
    {
        Assert.Equal("SPEED:", Text("StatName0"));
        Card("Bike1SPEED").level = 3;
        // The expected values step by 0.1 a level over the base 0.4: 0.6 at level 3 and 0.8 at
        // level 5.
        Assert.Equal(0.6f, Image("StatBar0").fillAmount, 3);
        Assert.Equal(0.4f, Image("BaseStatBar0").fillAmount, 3);

        // A disabled panel stops following card levels and resumes once enabled.
        Program.objects["BikeSelector"].SetActive(false);
        Card("Bike1SPEED").level = 4;
        // Level 4 came while the panel was disabled, so the bar still shows level 3.
        Assert.Equal(0.6f, Image("StatBar0").fillAmount, 3);
        Program.objects["BikeSelector"].SetActive(true);
        Card("Bike1SPEED").level = 5;
        Assert.Equal(0.8f, Image("StatBar0").fillAmount, 3);

        Click("BikeNext");
        Card("Bike2ACCEL").level = 5;
        Assert.Equal(0.4f, Image("StatBar2").fillAmount, 3);
        Assert.Equal(0.5f, Image("StatBar1").fillAmount, 3);
    }

    [Fact]
    public void RewardedVideoGrantsOnlyItsOwnStatAndShowsThePanel()
    {
        Click("VideoBRAKES");
        Assert.True(StatRewardSetter.maxBrakes);
        Assert.False(StatRewardSetter.maxAccel || StatRewardSetter.maxSpeed);
        Assert.True(Program.objects["RewardPanel"].activeSelf);
        Assert.Equal("BRAKES", Text("RewardLabel"));
        Assert.Equal("Brakes", Image("RewardIcon").sprite.name);
        Assert.Equal("Accel", Image("VideoACCELIcon").sprite.name);
    }

    [Fact]
    public void RaceAddsCardBonusesAndLevelTenFiguresForMaxFlags()
    {
        Card("Bike1ACCEL").level = 3;
        // Speed comes from the video's max flag and accel from the level 3 card; Play loads the
        // race, where the player car takes these figures.
        Click("VideoSPEED", "Play");

        var car = Program.Get<RGSK.Car_Controller>("PlayerCar");
        Assert.Equal(1300, car.boost);
        Assert.Equal(2200, car.brakeForce);
        Assert.Equal(300, car.topSpeed);
    }

    [Fact]
    public void ClockRaisesOnceEachRunOutAndSavedValuesSurviveARestart()
    {
        var clock = Program.Get<ClockManager>("Slot1");
        int finished = 0;
        clock.OnFinishWait += () => finished++;
        for (int i = 0; i < 2; i++)
        {
            // Two restarts, with two frames each, raise OnFinishWait once for each run-out.
            clock.RestartTime();
            Engine.RunFrame();
            Engine.RunFrame();
        }
        Assert.Equal(2, finished);

        FillSlot("BigPack");
        Click("Slot0Start", "SlotAction");
        GuiManager.coins = 7;
        // Coins and the working slot come back from the save, with 59 minutes to an hour left.
        Restart();
        Assert.Equal(7, GuiManager.coins);
        Assert.Equal(SlotManager.slotStates.Working, Slot(0).slotState);
        Assert.InRange(Program.Get<ClockManager>("Slot0").timeLeft, TimeSpan.FromMinutes(59), TimeSpan.FromHours(1));
    }
}
