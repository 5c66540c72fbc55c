/*
 * Builds the three scenes and the prefabs the game scripts ask for, in code, so the host can run
 * without scene files. Start registers each scene builder with Engine, fills the static prefab
 * fields in MakePrefabs and then loads scene 0. The builders read those fields, so MakePrefabs has
 * to run before any builder is called. Each builder makes objects through Obj, Ui, Prefab and Box,
 * and Add and SetFields wire component fields by name through Engine.SetField. Names chosen here
 * matter: Commands looks objects up by name, and type-name strings link the cakes, fillings,
 * recipes and trays to one another.
 */
using System.Linq;
using MivoNor;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the scenes in build order (0 Menu, 1 Game, 2 TestAds), built in code with their
/// fields wired as the scripts read them, and the prefabs that Resources.Load asks for. Art is a
/// blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Prefabs are made once by MakePrefabs and shared by the scene builders; each holds null until
    /// MakePrefabs has run.
    /// </summary>
    private static GameObject dough, chocolateBar, chocolatePiece, nuts, apple, burned, ketchup, ketchup2, slice, floatingText, orderItem, location;
    /// <summary>
    /// These two arrays run in parallel: index i pairs a filling with its cake, so pan recipe i
    /// turns Dough plus Fillings[i] into CakeTypes[i], for example Dough and BerryFilling into
    /// BerryCake.
    /// </summary>
    private static readonly string[] CakeTypes = { "NutsCake", "BerryCake", "RaisinsCake" };
    private static readonly string[] Fillings = { "NutsFilling", "BerryFilling", "RaisinsFilling" };

    /// <summary>
    /// Starts afresh: registers the scenes and prefabs, loads scene 0 and runs one frame.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        // The order of these calls is the build order, giving Menu, Game and TestAds the indices
        // 0, 1 and 2.
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Game", BuildGame);
        Engine.AddScene("TestAds", BuildTestAds);
        MakePrefabs();
        Engine.LoadFirstScene();
        // The frame is 0.1 seconds, the same length Commands uses for each frame, and it lets the
        // first scene run once before Program reads any command.
        Engine.Frame(0.1f);
    }

    private static void MakePrefabs()
    {
        foreach (string type in CakeTypes)
        {
            // Each cake has a 1.2 by 1.2 box on x and z and is registered under "Cooked/" plus its
            // type, for example "Cooked/RaisinsCake"; MakeRecipe names the same string as the
            // result.
            GameObject cake = Prefab(type, 1.2f, 0.3f, 1.2f);
            Add<ShortCake>(cake, "typeName", type, "toppingTypes", new[] { "Chocolate", "Nuts", "Apple" });
            Engine.AddResource("Cooked/" + type, cake);
        }
        // The key "Burned/BurnedCake" ends in the name that MakeRecipe gives every recipe as its
        // failed prefab.
        burned = Prefab("BurnedCake", 1.2f, 0.3f, 1.2f);
        Add<HandableItem>(burned, "typeName", "BurnedCake");
        Engine.AddResource("Burned/BurnedCake", burned);
        // Dough is not registered as a resource; it reaches the game only through DoughBuyer's
        // prefs.
        dough = Prefab("Dough", 0.8f, 0.4f, 0.8f);
        Add<HandableItem>(dough, "typeName", "Dough");
        chocolatePiece = Topping("ChocolatePiece", "Chocolate");
        nuts = Topping("Nuts", "Nuts");
        apple = Topping("Apple", "Apple");
        chocolateBar = Prefab("ChocolateBar", 1f, 0.3f, 0.5f);
        // All three states of the bar point to the one chocolate piece prefab, which Topping has
        // also registered as "Toppings/Chocolate".
        Add<ChocolateOnTray>(chocolateBar, "typeName", "ChocolateBar", "statesGameObjects", new[] { chocolatePiece, chocolatePiece, chocolatePiece });

        ketchup = Prefab("Ketchup", 0.3f, 0.3f, 0.3f);
        Add<IngraCtrl>(ketchup, "IngraType", GameManager.ObjectType.sauce1);
        ketchup2 = Prefab("Ketchup2", 0.3f, 0.3f, 0.3f);
        Add<IngraCtrl>(ketchup2, "IngraType", GameManager.ObjectType.sauce2);
        // Slice has a box and no component; BuildHotDog passes it twice as each ingredient's
        // SpawnObj.
        slice = Prefab("Slice", 0.3f, 0.2f, 0.3f);

        // FloatingText is made without Prefab, so it gets no collider. FloatingText.Start writes
        // to the first Text among its children, which is the Value label added below.
        floatingText = Engine.Asset(new GameObject("FloatingText", typeof(RectTransform)));
        Add<FloatingText>(floatingText, "lifeTime", 2f);
        Label("Value", floatingText.transform);

        orderItem = Engine.Asset(new GameObject("OrderItem", typeof(RectTransform)));
        Add<Image>(orderItem);
        // The item has its own Image plus three child Images, named like the Filling, Inside and
        // Cream sprite sets that GameManager receives.
        foreach (string part in new[] { "Filling", "Inside", "Cream" }) Add<Image>(Ui(part, orderItem.transform));

        // Sizes of zero make Prefab skip the collider, so a raycast can never hit a location. The
        // tag is set on the prefab itself.
        location = Prefab("Location", 0, 0, 0);
        location.tag = "Location";
    }

    private static void BuildMenu()
    {
        GameObject audio = Obj("AudioManager");
        Add<AudioSource>(audio, "playOnAwake", false);
        // Each of the three pooled children has its own AudioSource, and none of them starts
        // playing when the scene loads.
        for (int i = 0; i < 3; i++) Add<AudioSource>(Obj("PooledSound" + i, audio.transform), "playOnAwake", false);
        // Clip lengths here are in seconds: Clip builds a mono clip with that many seconds times
        // 1000 samples at 1000 Hz.
        Add<AudioManager>(audio,
            "menuMusic", new[] { Clip("MenuTheme1", 30), Clip("MenuTheme2", 40) },
            "gameMusic", new[] { Clip("GameTheme1", 30), Clip("GameTheme2", 45) },
            "clickClip", Clip("Click", 0.2f), "applyClip", Clip("Apply", 0.5f), "deniedClip", Clip("Denied", 0.5f));

        GameObject canvas = Ui("MenuCanvas", null);
        GameObject loading = Ui("LoadingPanel", canvas.transform);
        Add<MenuManager>(Obj("MenuManager"), "loadingPanel", loading, "locationPrefab", location);
        Add<SceneSwaper>(Obj("SceneSwaper"));

        // These four objects start inactive, so Commands.Show lists none of them, and none of
        // their children, until some script activates them.
        GameObject settings = Inactive(Ui("SettingsMenu", canvas.transform));
        GameObject shop = Inactive(Ui("ShopMenu", canvas.transform));
        GameObject close = Inactive(Ui("CloseButton", canvas.transform));
        GameObject back = Inactive(Ui("BackButton", canvas.transform));
        Add<ShowHide>(Obj("ShowHide"), "menu", new[] { settings, shop }, "btn1", close, "btn2", back);
        Add<TestActivator>(Obj("TestActivator"), "testObjects", new[] { Ui("TestButton", canvas.transform), Ui("DebugLabel", canvas.transform) });

        Add<LANRIDORFlurry>(Obj("LANRIDORFlurry"));
        Add<FlurryAdapter>(Obj("FlurryAdapter"));
        Add<LANRIDORCheatGUI>(Obj("CheatGUI"));
    }

    private static void BuildTestAds()
    {
        GameObject canvas = Ui("TestCanvas", null);
        // charText receives the Text component that Label returns, not its GameObject.
        Add<TestAds>(Obj("TestAds"), "loadingPanel", Ui("AdsLoadingPanel", canvas.transform), "charText", Label("CharText", canvas.transform), "bookId", "TestBook");
        Add<SceneSwaper>(Obj("SceneSwaper"));
    }

    private static void BuildGame()
    {
        // Camera.main finds the camera by this tag, and both Commands.Tap and PlayerController
        // cast their rays from Camera.main.
        GameObject camera = Obj("Main Camera", null, 0, 20, 0);
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        GameObject player = Obj("Player", null, 100, 0, 100);
        // The hand is a child of the player. PlayerController.IsInHand walks up the parents to
        // this transform, so a held item is never selected.
        Add<PlayerController>(player, "handTransform", Obj("Hand", player.transform).transform);

        BuildGameUi();
        BuildClient();
        BuildKitchen();

        // With a null parent, these Ui objects become root objects outside GameCanvas.
        Add<CheatMenuObserver>(Obj("CheatMenu"), "btnClear", Ui("ClearTrayButton", null), "btnAddCake", Ui("AddCakeButton", null), "btnBakeAll", Ui("BakeAllButton", null));
        Add<LoadingManager>(Obj("LoadingManager"), "loadingPanel", Ui("GameLoadingPanel", null));
        Add<SceneSwaper>(Obj("SceneSwaper"));
        Add<LANRIDORCheatGUI>(Obj("CheatGUI"));
        BuildHotDog();
    }

    private static void BuildGameUi()
    {
        Transform canvas = Ui("GameCanvas", null).transform;
        // There are three order panels, each with an Animator, a title reading "Order 1" to "Order
        // 3" and an empty Items child; panel 0 is also passed as OrderWindowBurger.
        var panels = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            panels[i] = Ui("Order" + i, canvas).transform;
            Add<Animator>(panels[i].gameObject);
            Label("Title", panels[i], "Order " + (i + 1));
            Ui("Items", panels[i]);
        }
        GameObject help = Ui("HelpPanel", canvas);
        Add<Animator>(help);
        GameObject helpContent = Ui("HelpContent", help.transform);
        Label("HelpText", helpContent.transform);
        Add<Image>(Ui("HelpPicture", helpContent.transform));
        // The lose panel starts inactive. Its TextReason label sits under a Background child and
        // already reads "Out of money".
        GameObject lose = Inactive(Ui("LosePanel", canvas));
        Label("TextReason", Ui("Background", lose.transform).transform, "Out of money");
        GameObject mood = Ui("Mood", canvas);
        Add<Image>(mood);
        GameObject floatingPoint = Ui("FloatingPoint", canvas);

        // The sprite counts match their users: eight tutorial sprites for the eight help texts,
        // and five mood sprites. plusSprite is the single sprite Plus0. The timer and money fields
        // get the Text components that Label returns.
        Add<GameManager>(Obj("GameManager"),
            "OrderWindowBurger", panels[0], "OrderWindowHotDog", help.transform, "containerHotDog", helpContent.transform,
            "LosePnl", lose, "burgerTimerTxt", Label("OrderTimer", canvas), "moneyTxt", Label("MoneyText", canvas),
            "handGui", Inactive(Ui("HandButton", canvas)), "knifeGui", Inactive(Ui("KnifeButton", canvas)),
            "zarka", Clip("Sizzle", 1), "moika", Clip("Splash", 1), "happy", Clip("Happy", 1), "angry", Clip("Angry", 1),
            "floatingSP", floatingPoint.transform, "floatingCanvasPrefab", floatingText,
            "cakeSprites", Sprites("Cake", 3), "fillingSprites1", Sprites("Filling", 3), "fillingSprites2", Sprites("Inside", 3),
            "creamSprites", Sprites("Cream", 3), "toppingSprites", Sprites("Topping", 3), "plusSprite", Sprites("Plus", 1)[0],
            "orderItemPrefab", orderItem, "orderPanels", panels, "helpPanel", help.transform,
            "applyOrderButton", Inactive(Ui("ApplyOrderButton", canvas)), "showOrderButton", Inactive(Ui("ShowOrderButton", canvas)),
            "noMoneyPanel", Inactive(Ui("NoMoneyPanel", canvas)),
            "tutorialSprites", Sprites("Tutorial", 8),
            "helpTexts", new[]
            {
                "Wait for a client and choose an order", "Buy dough and put it in the pan", "Pour a filling on the dough",
                "Wait while the layer cooks", "Put the layer on the cake tray", "Cream the layer", "Bake the cake tray in the oven",
                "Top the cake and serve it"
            },
            "moodImage", mood.GetComponent<Image>(), "moodSprites", Sprites("Mood", 5));
    }

    private static void BuildClient()
    {
        // The client starts at the exit, at z -20, and its two waypoints are the counter at z -10
        // and then the exit.
        Transform counter = Obj("Counter", null, 0, 0, -10).transform;
        Transform exit = Obj("Exit", null, 0, 0, -20).transform;
        GameObject client = Obj("Client", null, 0, 0, -20);
        Add<NavMeshAgent>(client, "speed", 5f);
        Add<Animator>(client);
        GameObject body = Obj("Body", client.transform);
        Add<MeshRenderer>(body, "sharedMaterial", new Material { name = "Skin" });
        Add<BotController>(client, "skinsTextures", new[] { new Texture { name = "Skin1" }, new Texture { name = "Skin2" } },
            "BaseMashMaterial", body, "WP", new[] { counter, exit }, "player", client);
    }

    private static void BuildKitchen()
    {
        GameObject cakeTray = Obj("CakeTray", null, -6, 0, 0);
        Box(cakeTray, 2.4f, 0.2f, 2.4f);
        // The cake tray holds up to three items and accepts only the three cake types.
        Add<HandableTray>(cakeTray, "typeName", "CakeTray", "capacity", 3, "typeNames", CakeTypes, "offset", new Vector3(0, 0.4f, 0));

        GameObject workTable = Obj("WorkTable", null, 0, 0, 0);
        workTable.tag = "WorkTray";
        Box(workTable, 4, 0.02f, 4);
        Tray work = Add<Tray>(workTable, "typeName", "WorkTable", "capacity", 1);
        GameObject pan = Obj("Pan", workTable.transform);
        Box(pan, 2.4f, 0.1f, 2.4f);
        GameObject panCanvas = Inactive(Ui("PanCanvas", pan.transform));
        Label("PanTimer", panCanvas.transform);
        Add<Image>(Ui("PanIcon", panCanvas.transform));
        // The capacity of 2 matches the two ingredients that each recipe lists. Recipe i is built
        // from index i of both arrays.
        Pan panTray = Add<Pan>(pan, "typeName", "Pan", "canvas", panCanvas, "capacity", 2, "typeNames", new[] { "Dough" },
            "offset", new Vector3(0, 0.4f, 0), "recipes", Enumerable.Range(0, 3).Select(i => MakeRecipe(new[] { "Dough", Fillings[i] }, CakeTypes[i], 10f)).ToArray());
        // Obj has already parented the pan under the table, and here the pan is given the table's
        // Tray as its container; unlike the jiggers below, it is not passed to PlaceObject.
        panTray.CurrentContainer = work;

        GameObject shelf = Obj("Shelf", null, 8, 0, -2);
        Box(shelf, 2, 0.1f, 12);
        Tray shelfTray = Add<Tray>(shelf, "typeName", "Shelf", "capacity", 6, "offset", new Vector3(0, 0, 1.5f));
        string[] jiggers = { "Nuts", "Berry", "Raisins", "Honey", "Milk", "Sirup" };
        for (int i = 0; i < jiggers.Length; i++)
        {
            GameObject jigger = Obj(jiggers[i] + "Jigger", null);
            Box(jigger, 0.8f, 0.8f, 0.8f);
            // The first three jiggers take their names from Fillings, so NutsJigger becomes
            // "NutsFilling". The others keep their plain names, so i = 4 gives "Milk". The shelf's
            // capacity of 6 fits all six jiggers.
            Jigger j = Add<Jigger>(jigger, "typeName", i < 3 ? Fillings[i] : jiggers[i]);
            // Both sides of the link are set: the shelf places the jigger, and the jigger records
            // the shelf as its container.
            shelfTray.PlaceObject(j);
            j.CurrentContainer = shelfTray;
        }

        Buyer("DoughBuyer", 5, new[] { dough }, Obj("DoughSpot", null, 4, 0, -6).transform, null);
        GameObject board = Obj("Board", null, -4, 0, -6);
        Box(board, 6, 0.1f, 2);
        Add<Tray>(board, "typeName", "Board", "capacity", 4, "offset", new Vector3(1, 0, 0));
        // ChocolateSpot is a child of the board at (-4, 0, -6), so its local x of -2 puts it at
        // world (-6, 0, -6).
        Buyer("ChocolateBuyer", 3, new[] { chocolateBar }, Obj("ChocolateSpot", board.transform, -2, 0, 0).transform, null);
        Buyer("NutsBuyer", 2, new[] { nuts }, Obj("NutsSpot", null, 2, 0, -6).transform, null);
        Buyer("AppleBuyer", 2, new[] { apple }, Obj("AppleSpot", null, 0, 0, -6).transform, null);
        GameObject bottle = Obj("SauceBottle", null, 12, 0, 8);
        Add<MeshFilter>(bottle);
        // The sauce buyer has no prefabs and no spawn point. Its IngraCtrl sits on the bottle with
        // three Sauce meshes and is created as an argument before Buyer runs.
        Buyer("SauceBuyer", 4, new GameObject[0], null,
            Add<IngraCtrl>(bottle, "IngraType", GameManager.ObjectType.sauce2, "conditions", Meshes("Sauce", 3)));

        GameObject oven = Obj("Oven", null, -6, 0, 8);
        Box(oven, 3, 0.1f, 3);
        GameObject ovenCanvas = Inactive(Ui("OvenCanvas", oven.transform));
        Label("OvenTimer", ovenCanvas.transform);
        Add<AudioSource>(oven, "clip", Clip("OvenHum", 15), "playOnAwake", false);
        // The oven holds one item, and only a CakeTray. Its canvas and LED start inactive.
        Add<Oven>(oven, "typeName", "Oven", "capacity", 1, "typeNames", new[] { "CakeTray" }, "canvas", ovenCanvas,
            "doorTransform", Obj("Door", oven.transform).transform, "powerLedGameObject", Inactive(Obj("Led", oven.transform)),
            "iconBaking", Add<Image>(Ui("BakingIcon", ovenCanvas.transform)), "iconReady", Add<Image>(Ui("ReadyIcon", ovenCanvas.transform)),
            "bakePanel", Ui("BakePanel", oven.transform));

        GameObject clientTray = Obj("ClientTray", null, 4, 0, 8);
        Box(clientTray, 3, 0.1f, 3);
        // Finish receives this Tray component itself; the tray holds one CakeTray.
        Tray serving = Add<Tray>(clientTray, "typeName", "ClientTray", "capacity", 1, "typeNames", new[] { "CakeTray" });
        GameObject bell = Obj("ServeBell", null, 8, 0, 8);
        Box(bell, 1, 1, 1);
        Add<Finish>(bell, "clientTray", serving, "glowRightObjects", new[] { Inactive(Obj("BellGlow", bell.transform)) });
    }

    /// <summary>
    /// A recipe as the pan's inspector would hold it: five seconds to cook, the burned cake as its
    /// failure.
    /// </summary>
    public static Recipe MakeRecipe(string[] ingredients, string result, float burnTime)
    {
        // Recipe is a plain serializable class, not a Component, so it goes straight to SetFields.
        // cookTime is always 5, and only burnTime varies; it is 10 for every pan recipe.
        var recipe = new Recipe();
        SetFields(recipe, "ingredients", ingredients, "cookTime", 5f, "burnTime", burnTime,
            "resultPrefabName", result, "resultType", result, "failedPrefabName", "BurnedCake", "failedType", "BurnedCake");
        return recipe;
    }

    private static void BuildHotDog()
    {
        GameObject hotDog = Obj("HotDog", null, 14, 0, 0);
        // Slots(name, n) makes the children name1 to nameN under HotDog at local z 1 to n. For
        // example, KetchupSlot1 sits at z 1 and KetchupSlot2 at z 2.
        GameObject[] Slots(string name, int n) => Enumerable.Range(1, n).Select(i => Obj(name + i, hotDog.transform, 0, 0, i)).ToArray();
        Add<HotDog>(hotDog, "ketchup", Slots("KetchupSlot", 2), "sausage", Slots("SausageSlot", 2), "onion", Slots("OnionSlot", 1),
            "ketchupGO", new[] { ketchup, ketchup2 }, "long_loaf", Inactive(Obj("LongLoaf", hotDog.transform)));
        // These three root objects have nothing but a Transform and share the position (14, 0,
        // -4).
        foreach (string loose in new[] { "Wiener1", "Wiener2", "OnionRing" }) Obj(loose, null, 14, 0, -4);

        foreach (string name in new[] { "Sausage", "Donut" })
        {
            // Sausage sits at z -8 and Donut at z -10, and each gets a 1 by 1 box.
            GameObject ingra = Obj(name, null, 14, 0, name == "Sausage" ? -8 : -10);
            Box(ingra, 1, 0.5f, 1);
            Add<MeshRenderer>(ingra, "sharedMaterial", new Material { name = "Raw" });
            Add<MeshRenderer>(Obj(name + "Glow", ingra.transform), "sharedMaterial", new Material { name = "texture glow" });
            MeshFilter filter = Add<MeshFilter>(ingra);
            Label(name + "Timer", ingra.transform);
            // Each call makes a new inactive child named after the ingredient and the group, for
            // example SausagePozzy, so the two grits entries are separate objects.
            GameObject[] Group(string group) => new[] { Inactive(Obj(name + group, ingra.transform)) };
            // The IngraType depends on the name. Each ingredient makes its own root Slices spawn
            // point, and both points sit at (16, 0, -8).
            Add<IngraCtrl>(ingra, "IngraType", name == "Sausage" ? GameManager.ObjectType.sausage : GameManager.ObjectType.donutS_raw,
                "SpawnObj", new[] { slice, slice }, "conditions", Meshes("Cooked", 3), "meshFilters", new[] { filter },
                "donutConditions", new[] { new Material { name = "Burnt" } }, "fillings", Meshes("Filling", 2),
                "toppingPozzy", Group("Pozzy"), "toppingMilk", Group("MilkTopping"), "toppingJam", Group("Jam"),
                "grits", new[] { Group("Grits1")[0], Group("Grits2")[0] }, "gritsCunjut", Group("Sesame"), "gritsCandy", Group("Candy"),
                "gritsNuts", Group("NutGrits"), "isCuttable", true, "spawnPoint", Obj(name + "Slices", null, 16, 0, -8).transform);
        }
    }

    private static void Buyer(string name, int price, GameObject[] prefs, Transform spawnPoint, IngraCtrl ingra)
    {
        // The buyer is a root UI object with a Price label. The prefs, the spawn point and the
        // IngraCtrl may each be empty or null, as the other buyers and SauceBuyer show.
        GameObject buyer = Ui(name, null);
        Label("Price", buyer.transform);
        Add<Buyer>(buyer, "price", price, "prefs", prefs, "spawnPoint", spawnPoint, "ingra", ingra);
    }

    private static GameObject Topping(string name, string type)
    {
        GameObject topping = Prefab(name, 0.5f, 0.4f, 0.5f);
        Add<HandableItem>(topping, "typeName", type);
        Engine.AddResource("Toppings/" + type, topping);
        return topping;
    }

    private static GameObject Prefab(string name, float sx, float sy, float sz)
    {
        GameObject go = Engine.Asset(new GameObject(name));
        // A zero x size means no collider is added; in this file only the location prefab uses
        // that.
        if (sx > 0) Box(go, sx, sy, sz);
        return go;
    }

    private static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // SetParent is called with worldPositionStays set to false, so the given coordinates are
        // local to the parent; with a null parent, they are world coordinates.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static GameObject Ui(string name, Transform parent)
    {
        // The RectTransform is added when the object is created, and no position is set.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    private static GameObject Inactive(GameObject go)
    {
        // Returning the same object allows deactivating it inline. Children added later are still
        // inactive in the hierarchy.
        go.SetActive(false);
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        // Returning the Text lets callers wire Text fields directly. The text is empty unless one
        // is given.
        return Add<Text>(Ui(name, parent), "text", text);
    }

    private static void Box(GameObject go, float sx, float sy, float sz)
    {
        // Commands.Tap tries points offset on x and z by up to 4/9 of this size from the object's
        // position, so the x and z sizes decide where a tap can land.
        go.AddComponent<Collider>().size = new Vector3(sx, sy, sz);
    }

    /// <summary>
    /// Adds a component and sets its fields by name, as the scene file would.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        SetFields(component, fields);
        return component;
    }

    /// <summary>
    /// Sets fields given as name, value pairs.
    /// </summary>
    private static void SetFields(object target, params object[] fields)
    {
        // The fields come in pairs, name first, from index 0. With an odd count the loop reads
        // past the array's end, and a name that is not a string fails the cast.
        for (int i = 0; i < fields.Length; i += 2) Engine.SetField(target, (string)fields[i], fields[i + 1]);
    }

    private static AudioClip Clip(string name, float seconds)
    {
        // For example, Clip("Click", 0.2f) gives 200 samples at 1000 Hz, which is 0.2 seconds; the
        // cast to int truncates any fraction.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    private static Sprite[] Sprites(string prefix, int count)
    {
        // The names run from prefix0 to prefix(count-1); for example, Sprites("Mood", 5) gives
        // Mood0 to Mood4.
        return Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i }).ToArray();
    }

    private static Mesh[] Meshes(string prefix, int count)
    {
        // The meshes are named the same way; for example, Meshes("Sauce", 3) gives Sauce0 to
        // Sauce2.
        return Enumerable.Range(0, count).Select(i => new Mesh { name = prefix + i }).ToArray();
    }
}
