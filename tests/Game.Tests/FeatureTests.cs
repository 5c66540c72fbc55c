/*
 * Drives the game through the host's text commands and checks scene objects, the GameManager
 * singleton and the returned text. Run takes commands such as "press <object> <method> [args]",
 * "wait <seconds>", "tap <object>" and "show <object>", and returns text that the asserts search.
 * Results are read back through Find, Get, Count and the active scene index. ToGame, Hand,
 * OrderOf, NewCake and Cakes bundle common steps and come from the HostTest base. ShopBalanceTests
 * builds its object directly and uses no host.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a feature of the game, each through the host's scenes and commands.
/// </summary>
public class FeatureTests : HostTest
{
    /// <summary>
    /// Build index of the scene that is active now; the tests treat 0 as the menu, 1 as the game
    /// and 2 as the ads test scene.
    /// </summary>
    private static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

    [Fact]
    public void MenuStartHidesLoadingWhenTheAdSdkLoadsKeepsOneLocationAndPlaysMenuMusic()
    {
        Assert.True(Find("LoadingPanel").activeSelf);
        Run("wait 0.1");
        Assert.False(Find("LoadingPanel").activeSelf);
        Assert.Contains("(playing MenuTheme", Run("show AudioManager"));
        Run("press SceneSwaper NextScene", "press GameManager Menu", "wait 0.1");
        // Going to the next scene and back to the menu must still leave exactly one tagged
        // Location clone, not one per load.
        Assert.Equal(1, Count("Location(Clone)"));
        Assert.True(Find("Location(Clone)").CompareTag("Location"));
    }

    [Fact]
    public void SceneChangesLoadTheirScenesAndTheSwaperWrapsToTheMenu()
    {
        Run("press MenuManager ToGame");
        // Trace: ToGame gives 1, ToMenu gives 0, and Restart keeps 1 so that the swapper then
        // reaches 2.
        Assert.Equal(1, Scene());
        Run("press LoadingManager ToMenu");
        Assert.Equal(0, Scene());
        Run("press SceneSwaper NextScene", "press LoadingManager ToGame", "press GameManager Menu");
        Assert.Equal(0, Scene());
        Run("press MenuManager ToGame", "press GameManager Restart", "press SceneSwaper NextScene");
        Assert.Equal(2, Scene());
        Run("press TestAds Restart");
        Assert.Equal(0, Scene());
        // From 0, three NextScene steps give 1, 2 and then wrap back to 0, so the index wraps
        // after the last of the three scenes.
        Run("press SceneSwaper NextScene", "press SceneSwaper NextScene", "press SceneSwaper NextScene");
        Assert.Equal(0, Scene());
    }

    [Fact]
    public void CheatsClearPrefsAddMoneyAndWorkTheCakeTray()
    {
        MenuManager menu = Get<MenuManager>("MenuManager");
        Run("press CheatGUI ClearPrefs");
        // The old reference uses the Object equality operator, which counts a destroyed object as
        // null, so this shows that ClearPrefs reloaded the scene; the lookup on the next line
        // finds the new MenuManager.
        Assert.True(menu == null);
        Assert.NotNull(Get<MenuManager>("MenuManager"));

        ToGame();
        Run("press CheatGUI AddMoney 100");
        // The game starts with 20 coins, so adding 100 gives 120.
        Assert.Equal(120, GameManager.Instance.Money);
        Assert.False(Find("AddCakeButton").activeSelf);
        // Fixes the client's order to the given ingredient indices so that the cake checked below
        // is known in advance.
        OrderOf(1, 2, 0);
        Run("wait 0.1");
        Assert.True(Find("AddCakeButton").activeSelf);
        Assert.False(Find("ClearTrayButton").activeSelf);

        Run("press CheatMenu AddCakeLayer");
        ShortCake cake = Cakes("CakeTray").Single();
        // With the order 1, 2, 0 fixed above, the cheat layer is expected to carry this base,
        // cream and topping.
        Assert.Equal(new[] { "BerryCake", "Sirup", "Chocolate" }, new[] { cake.TypeName, cake.GetCreamType(), cake.GetToppingType() });
        Assert.False(Find("AddCakeButton").activeSelf);
        Assert.True(Find("BakeAllButton").activeSelf);
        Run("press CheatMenu BakeAllTray");
        Assert.True(cake.isBaked && cake.isTopMost);
        Run("press CheatMenu ClearTray", "wait 0.1");
        Assert.Empty(Cakes("CakeTray"));
        Assert.False(Find("ClearTrayButton").activeSelf);
    }

    [Fact]
    public void OneAudioManagerPlaysMusicOnAndSoundsAndFollowsPositionedSounds()
    {
        // After 45 seconds the menu music must still be playing.
        Run("wait 45");
        Assert.Contains("(playing MenuTheme", Run("show AudioManager"));
        Run("press MenuManager ClickSound");
        Assert.Contains("(playing Click)", Run("show AudioManager"));

        ToGame();
        Run("press GameManager Menu", "wait 0.1");
        Assert.Equal(1, Count("AudioManager"));
        // Returning to the menu keeps the single manager, and its three children survive the scene
        // change with it.
        Assert.Equal(3, Find("AudioManager").transform.childCount);

        ToGame();
        Transform client = Find("Client").transform;
        AudioManager.Instance.PlaySound(AudioClip.Create("Step", 5000, 1, 1000, false), client);
        client.GetComponent<BotController>().FuckOffClient();
        Run("wait 1");
        // The sound is tied to the client's transform, so after the client is sent away and a
        // second passes, the first pooled sound is expected to lie between z -16 and -12.
        Assert.InRange(Find("PooledSound0").transform.position.z, -16f, -12f);
    }

    [Fact]
    public void AnalyticsStartsASessionFromTheKeyAndLogsEvents()
    {
        // Capture records the output of starting the scene, so the init line is checked as it is
        // printed at start-up.
        Assert.Contains("Flurry: Init Flurry for bakery ", Capture(Scenes.Start));
        Assert.True(LANRIDORFlurry.Instance.CheckFlurrySession());
        Assert.Contains("Flurry: Play {Play: Play}", Run("press FlurryAdapter FlurryEventNoParam Play"));
        Run("press LANRIDORFlurry pBeginTimedEvent Bake");
        // The timed event spans the 2 second wait and is reported as 2.1 seconds.
        Assert.Contains("Flurry: Bake lasted 2.1 s", Run("wait 2", "press LANRIDORFlurry pEndTimedEvent Bake"));
    }

    [Fact]
    public void TestAdsShowsTheBookFromTheFileHidesItsPanelAndRewards()
    {
        Run("press SceneSwaper NextScene", "press SceneSwaper NextScene", "wait 0.1");
        Assert.True(Find("AdsLoadingPanel").activeSelf);
        Run("wait 0.1");
        Assert.False(Find("AdsLoadingPanel").activeSelf);
        string text = Get<Text>("CharText").text;
        // With the cloud unavailable the panel text must show the data read from the file, then
        // the client line with its value in red.
        Assert.StartsWith("Загрузка данных..\n<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n", text);
        Assert.Contains("1 - Client (25) <color=red>75.5</color>\nЗагружены данные по Crosspromo и Youtube\n", text);
        Run("press TestAds Reward");
        // The reward replaces the whole text rather than appending to it.
        Assert.Equal("Reward\n", Get<Text>("CharText").text);
    }

    [Fact]
    public void ShowHideButtonsFollowTheMenusAndTestObjectsAreHidden()
    {
        Assert.False(Find("TestButton").activeSelf);
        Assert.False(Find("DebugLabel").activeSelf);
        Assert.False(Find("CloseButton").activeSelf);
        Run("press ShopMenu SetActive true");
        Assert.True(Find("CloseButton").activeSelf && Find("BackButton").activeSelf);
        Run("press ShopMenu SetActive false");
        Assert.False(Find("CloseButton").activeSelf || Find("BackButton").activeSelf);
    }

    [Fact]
    public void AClientWalksToTheCounterAndGetsThreeOffersOneIsAppliedAndTimed()
    {
        Run("press MenuManager ToGame", "wait 1");
        // One second after entering the game the client has not reached the counter yet, so no
        // order is open.
        Assert.DoesNotContain("[Open]", Run("show GameCanvas"));
        Run("wait 1.5");
        Assert.Contains("Client [Idle]", Run("show Client"));
        // Exactly three lines of the canvas must show an open order once the client stands idle at
        // the counter.
        Assert.Equal(3, Run("show GameCanvas").Split('\n').Count(l => l.Contains("[Open]") && l.Contains("Order")));
        Assert.True(Find("ApplyOrderButton").activeSelf);

        Run("press GameManager ApplyOrder 1");
        // Applying offer 1 makes it the current order; its cake has two ingredients.
        Assert.Equal(2, GameManager.Instance.CurOrder.cakeIngredients.Length);
        Assert.Contains("Order1 [Close]", Run("show Order1"));
        Assert.Equal(3, Find("Order0").transform.GetChild(1).childCount);
        Assert.True(Find("ShowOrderButton").activeSelf);
        Assert.False(Find("ApplyOrderButton").activeSelf);
        Assert.Equal("1:59", Get<Text>("OrderTimer").text);
        Run("wait 1");
        // The timer reads 1:59 right after the order is applied and counts down one second per
        // second of game time.
        Assert.Equal("1:58", Get<Text>("OrderTimer").text);
    }

    [Fact]
    public void BuyingSpawnsOrRefillsWhenMoneyAllowsElseIsDenied()
    {
        ToGame();
        Assert.Contains("Price \"5\"", Run("show DoughBuyer"));
        Run("press DoughBuyer BuyIngras");
        // Dough costs 5, so 20 becomes 15 and one dough appears on its spot.
        Assert.Equal(15, GameManager.Instance.Money);
        Assert.Equal(1, Find("DoughSpot").transform.childCount);
        Assert.Contains("(playing Apply)", Run("show AudioManager"));
        Run("press DoughBuyer BuyIngras");
        // A second dough is denied and costs nothing; the spot already holds one.
        Assert.Equal(15, GameManager.Instance.Money);
        Assert.Contains("(playing Denied)", Run("show AudioManager"));

        Run("press SauceBuyer BuyIngras");
        IngraCtrl bottle = Get<IngraCtrl>("SauceBottle");
        Assert.Equal(2, bottle.fillAmount);
        Assert.Equal("Sauce2", bottle.GetComponent<MeshFilter>().mesh.name);
        Run("press SauceBuyer BuyIngras");
        // From 15, the two sauce purchases together leave 11; the first one fills the bottle to 2
        // and switches its mesh to match.
        Assert.Equal(11, GameManager.Instance.Money);

        GameManager.Instance.Money = 1;
        Run("press NutsBuyer BuyIngras");
        Assert.Equal(1, GameManager.Instance.Money);
        // With 1 coin the nuts purchase fails: no money is taken and nothing is spawned.
        Assert.Equal(0, Find("NutsSpot").transform.childCount);
    }

    [Fact]
    public void TheHandPicksAndDropsByTheTraysRulesAndTheTargetGlows()
    {
        ToGame();
        Run("tap ServeBell");
        // Tapping the bell without an order in progress must not make it glow.
        Assert.False(Find("BellGlow").activeSelf);
        Run("press GameManager ApplyOrder 0", "tap ServeBell");
        Assert.True(Find("BellGlow").activeSelf && Find("KnifeButton").activeSelf);

        Run("press DoughBuyer BuyIngras", "tap Dough(Clone)");
        Assert.False(Find("BellGlow").activeSelf);
        Assert.True(Find("HandButton").activeSelf);
        Assert.False(Find("KnifeButton").activeSelf);
        Run("press Player HandAction");
        Assert.Equal("Hand", Find("Dough(Clone)").transform.parent.name);
        Assert.False(Find("HandButton").activeSelf);
        Run("tap CakeTray");
        // The cake tray does not take raw dough, so no hand action is offered; the pan on the next
        // step does.
        Assert.False(Find("HandButton").activeSelf);
        Run("tap Pan");
        Assert.True(Find("HandButton").activeSelf);
        Run("press Player HandAction");
        Assert.Equal("Pan", Find("Dough(Clone)").transform.parent.name);
        Run("press DoughBuyer BuyIngras");
        Hand("Dough(Clone)");
        // Hand takes the newly bought dough off its spot, leaving the spot empty.
        Assert.Equal(0, Find("DoughSpot").transform.childCount);
    }

    [Fact]
    public void ThePanCooksTheMatchingRecipeThenBurnsWhatIsLeft()
    {
        ToGame();
        Run("press DoughBuyer BuyIngras");
        Hand("Dough(Clone)");
        Hand("Pan");
        Hand("BerryJigger");
        Hand("Pan");
        // The pan timer starts at 5 seconds once dough and berry are both in, and the stage moves
        // to 3.
        Assert.Equal("5", Get<Text>("PanTimer").text);
        Assert.Equal(3, GameManager.Instance.CurrentStage);
        Run("wait 5");
        Assert.Equal("BerryCake", Get<Pan>("Pan").GetContainedItems().Single().TypeName);
        Run("wait 10");
        // Ten seconds after the cake is done, whatever is still in the pan burns, the timer canvas
        // hides and the stage moves to 4.
        Assert.Equal("BurnedCake", Get<Pan>("Pan").GetContainedItems().Single().TypeName);
        Assert.False(Find("PanCanvas").activeSelf);
        Assert.Equal(4, GameManager.Instance.CurrentStage);

        Hand("Shelf");
        Hand("BurnedCake(Clone)");
        Hand("Board");
        Run("press DoughBuyer BuyIngras");
        Hand("Dough(Clone)");
        Hand("Pan");
        Hand("BerryJigger");
        Hand("Pan");
        Hand("Shelf");
        Run("wait 5");
        Hand("BerryCake(Clone)");
        Run("wait 10");
        // Taking the cake out before the ten seconds pass leaves the pan empty and not cooking, so
        // nothing burns.
        Assert.Empty(Get<Pan>("Pan").GetContainedItems());
        Assert.Null(Get<Pan>("Pan").IsCooking());
    }

    [Fact]
    public void CreamGoesOnAnUnbakedLayerChocolateIsCutAndToppingGoesOnTheBakedTop()
    {
        ToGame();
        ShortCake cake = NewCake("NutsCake");
        Hand("MilkJigger");
        Hand("NutsCake(Clone)");
        Assert.Equal("Milk", cake.GetCreamType());
        // Cream on an unbaked layer sets the cream type and moves the stage to 6.
        Assert.Equal(6, GameManager.Instance.CurrentStage);
        Hand("Shelf");

        Run("press ChocolateBuyer BuyIngras", "tap ChocolateBar(Clone)");
        Assert.True(Find("KnifeButton").activeSelf);
        Run("press Player CookAction", "wait 0.1");
        // Cutting one chocolate bar leaves three chocolate pieces on the board.
        Assert.Equal(3, Get<Tray>("Board").GetContainedItems().Count(i => i.TypeName == "Chocolate"));

        Hand("ChocolatePiece(Clone)");
        Run("tap NutsCake(Clone)");
        // Topping is refused while the cake is unbaked or not the top layer; the next line sets
        // both flags so that the second try succeeds.
        Assert.False(Find("HandButton").activeSelf);
        cake.isBaked = cake.isTopMost = true;
        Hand("NutsCake(Clone)");
        Assert.Equal("Chocolate", cake.GetToppingType());
    }

    [Fact]
    public void TheOvenDoorOpensTakesTheTrayAndBakesItsLayersOnce()
    {
        ToGame();
        ShortCake bottom = NewCake("NutsCake"), top = NewCake("BerryCake");
        Run("tap Oven", "press Player CookAction");
        // Working the oven with no tray inside must not fill it.
        Assert.False(Get<Oven>("Oven").IsFull());
        Hand("CakeTray");
        Hand("Oven");
        Run("tap Oven", "press Player CookAction");
        Assert.True(Find("Led").activeSelf);
        Assert.Equal("15", Get<Text>("OvenTimer").text);
        // A tray inside the baking oven can't be picked up.
        Assert.False(Get<HandableTray>("CakeTray").CanPick());
        Run("wait 15");
        // Both layers bake in one run, and only the layer added last stays top-most.
        Assert.True(bottom.isBaked && top.isBaked && top.isTopMost && !bottom.isTopMost);
        Assert.False(Find("Led").activeSelf);
        Assert.Equal(7, GameManager.Instance.CurrentStage);

        Run("tap Oven", "press Player CookAction", "tap Oven", "press Player CookAction");
        // Opening and closing the door again after baking must not start a second bake, so the
        // light stays off.
        Assert.False(Find("Led").activeSelf);
    }

    [Fact]
    public void ServingGradesPaysShowsTheMoneyAndTheNextClientComes()
    {
        ToGame();
        OrderOf(2, 0, 1);
        Run("press CheatMenu AddCakeLayer", "press CheatMenu BakeAllTray");
        Hand("CakeTray");
        Hand("ClientTray");
        GameManager.Instance.HappyClient = 10;
        Assert.Contains("Mistakes: 0", Run("tap ServeBell", "press Player CookAction"));
        // From 20 coins this serve pays 60, matching the floating value, and with no mistakes the
        // happiness value stays at 10.
        Assert.Equal(80, GameManager.Instance.Money);
        Assert.Equal(10, GameManager.Instance.HappyClient);
        Assert.Contains("Value \"60\"", Run("show FloatingPoint"));
        Assert.Equal(Color.white, Find("FloatingText(Clone)").GetComponentInChildren<Text>().color);
        Assert.Contains("(playing Happy)", Run("show AudioManager"));
        Assert.Empty(Cakes("CakeTray"));
        Assert.Null(GameManager.Instance.CurOrder);

        Run("wait 2.5");
        // Two and a half seconds after serving, one new client is present, the floating text is
        // gone and an order can be applied again.
        Assert.Equal(1, Count("Client"));
        Assert.Null(Find("FloatingText(Clone)"));
        Assert.True(Find("ApplyOrderButton").activeSelf);
    }

    [Fact]
    public void GameManagerPausesShowsNoMoneyRewardsAndHelpsPerStage()
    {
        ToGame();
        Run("press GameManager Pauser true");
        Assert.Equal(0f, Time.timeScale);
        Run("press GameManager Pauser false", "press GameManager ShowNoMoney");
        Assert.True(Find("NoMoneyPanel").activeSelf);
        // Showing the no-money panel stops time again, even though the game was unpaused just
        // before.
        Assert.Equal(0f, Time.timeScale);
        Run("press GameManager RewardTypeCoins 2");
        // Reward type 2 adds 100 coins to the 20, and the money label follows.
        Assert.Equal(120, GameManager.Instance.Money);
        Assert.Equal("120", Get<Text>("MoneyText").text);
        Run("press GameManager ApplyOrder 0");
        Assert.Contains("HelpText \"Buy dough and put it in the pan\"", Run("show HelpPanel"));
        // Applying an order sets the first stage, whose help text and picture the panel must show.
        Assert.Contains("HelpPicture <Tutorial1>", Run("show HelpPanel"));
    }

    [Fact]
    public void HotDogTakesKetchupByItsRulesAndIngredientsCutCookAndChangeLooks()
    {
        ToGame();
        HotDog hotDog = Get<HotDog>("HotDog");
        Assert.False(hotDog.CanAddKetchup());
        Run("press HotDog SetSausagePlace Wiener1");
        Assert.Equal("SausageSlot1", Find("Wiener1").transform.parent.name);
        // Ketchup is refused with no sausage, allowed after one sausage, refused again once slot 1
        // holds ketchup, and allowed after a second sausage, onion and loaf.
        Assert.True(hotDog.CanAddKetchup());
        Run("press HotDog SetKetchupPlace sauce2");
        Assert.Equal(GameManager.ObjectType.sauce2, Find("KetchupSlot1").GetComponentInChildren<IngraCtrl>().IngraType);
        Assert.False(hotDog.CanAddKetchup());
        Run("press HotDog SetSausagePlace Wiener2", "press HotDog SetOnionPlace OnionRing", "press HotDog SetLongLoaf");
        Assert.True(hotDog.CanAddKetchup());
        Assert.Equal("OnionSlot1", Find("OnionRing").transform.parent.name);
        Assert.True(Find("LongLoaf").activeSelf);

        IngraCtrl sausage = Get<IngraCtrl>("Sausage");
        Run("press Sausage StartCooking");
        Assert.Equal("10", Get<Text>("SausageTimer").text);
        Run("wait 10");
        Assert.True(sausage.isCooked);
        Assert.Equal("Cooked0", sausage.GetComponent<MeshFilter>().mesh.name);
        Run("wait 10");
        Assert.True(sausage.isBurnt);
        // Ten seconds cooks the sausage and a further ten burns it, each state with its own mesh.
        Assert.Equal("Cooked1", sausage.GetComponent<MeshFilter>().mesh.name);
        Run("press Sausage CutItOff", "wait 1");
        Assert.Equal(2, Find("SausageSlices").transform.childCount);
        // Cutting removes the sausage object and leaves two slices after one second.
        Assert.Null(Find("Sausage"));

        Run("press Donut StartCooking", "wait 20");
        Assert.Equal("Burnt", Get<MeshRenderer>("Donut").sharedMaterial.name);
        Assert.Equal("texture glow", Get<MeshRenderer>("DonutGlow").sharedMaterial.name);

        Run("press Donut ChangeTopping 2", "press Donut ChangeGrits 1", "press Donut ChangeFilling 1");
        Assert.True(Find("DonutMilkTopping").activeSelf && Find("DonutGrits1").activeSelf);
        Assert.False(Find("DonutPozzy").activeSelf || Find("DonutGrits2").activeSelf);
        // Each change call shows only the chosen variant: topping 2 and grits 1 show while the
        // others hide, and filling 1 sets the mesh.
        Assert.Equal("Filling1", Get<MeshFilter>("Donut").mesh.name);
    }
}

public class ShopBalanceTests
{
    [Fact]
    public void LooksUpByNameKeepingTheFirstOfANameAndNullForUnknown()
    {
        var first = new ShopItemBalance { name = "Flour", price = 5 };
        var shop = new ShopBalance(new[] { first, new ShopItemBalance { name = "Flour", price = 9 }, new ShopItemBalance { name = "Sugar" } });
        Assert.Same(first, shop.GetItem("Flour"));
        Assert.Equal("Sugar", shop.GetItem("Sugar").name);
        // Duplicate names keep the first item given, and an unknown name gives null.
        Assert.Null(shop.GetItem("Salt"));
    }
}
