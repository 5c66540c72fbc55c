/*
 * Tests of the game's rules, each run on a host restarted in the Menu scene by HostTest. Most
 * tests enter the Game scene, drive it with command strings, direct component calls and fields set
 * by reflection, then check state, captured console output and UI. The serving test builds a cake
 * tray, rings the serve bell and checks the mistakes, the pay, the mood and the feedback. The
 * other tests cover mood clamping and bands, the order timer, recipe matching, tray capacity,
 * jigger use, a zero burn time and the ad panel's two-load gate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches the features rest on.
/// </summary>
public class RuleTests : HostTest
{
    /// <summary>
    /// Each row gives the expected mistake count, the money earned above the starting 20, and the
    /// resulting mood; serving nothing gives 10 mistakes, no pay and a mood of -2.
    /// </summary>
    [Theory]
    [InlineData("no tray", 10, 0, -2)]
    [InlineData("missing layer", 3, 25, 0)]
    [InlineData("extra layer", 2, 0, 0)]
    [InlineData("wrong cake, cream, topping, unbaked", 4, 0, 0)]
    public void FinishCountsMistakesPaysAndChangesTheMood(string served, int mistakes, int earned, int mood)
    {
        ToGame();
        // The second offer is applied instead, while only one layer is added below; 3 mistakes are
        // still expected to earn 25.
        if (served == "missing layer") Run("press GameManager ApplyOrder 1");
        else OrderOf(0, 0, 0);
        if (served != "no tray")
        {
            Run("press CheatMenu AddCakeLayer");
            // The extra layer is placed before BakeAllTray, so it is baked like the ordered one.
            if (served == "extra layer") NewCake("BerryCake");
            Run("press CheatMenu BakeAllTray");
            // Four changes are made after baking (cake type, cream, topping and baked flag),
            // matching the 4 mistakes expected for this row.
            if (served.StartsWith("wrong"))
            {
                ShortCake cake = Cakes("CakeTray")[0];
                cake.TypeName = "BerryCake";
                cake.AddCream("Milk");
                cake.GetContainedItems()[0].TypeName = "Nuts";
                cake.isBaked = false;
            }
            // The first hand action picks up the cake tray and the second puts it on the client's
            // tray.
            Hand("CakeTray");
            Hand("ClientTray");
        }

        // Cut's console output is captured so the logged mistake count can be checked.
        string log = Run("press ServeBell Cut");
        Assert.Contains("Mistakes: " + mistakes, log);
        Assert.Equal(20 + earned, GameManager.Instance.Money);
        Assert.Equal(mood, GameManager.Instance.HappyClient);
        // The floating text is expected to be red only when nothing was earned.
        Assert.Equal(earned <= 0 ? Color.red : Color.white, Find("FloatingText(Clone)").GetComponentInChildren<Text>().color);
        Assert.Contains(mood < 0 ? "(playing Angry)" : "(playing Happy)", Run("show AudioManager"));
    }

    [Fact]
    public void MoodIsClampedToTenAndShownInFiveBandsAndTheTimerTurnsRedAtThirty()
    {
        ToGame();
        // Each tuple holds the mood that is set, the value read back after clamping, and the
        // sprite shown; setting -12 reads back -10 and shows Mood4.
        var bands = new[] { (-12, -10, "Mood4"), (-9, -9, "Mood3"), (-4, -4, "Mood2"), (5, 5, "Mood1"), (12, 10, "Mood0") };
        foreach (var (set, kept, sprite) in bands)
        {
            GameManager.Instance.HappyClient = set;
            Assert.Equal(kept, GameManager.Instance.HappyClient);
            Assert.Equal(sprite, Get<Image>("Mood").sprite.name);
        }

        Run("press GameManager ApplyOrder 0");
        Assert.Equal(Color.white, Get<Text>("OrderTimer").color);
        // After 29 seconds the timer is expected to read 0:30 and to have turned red.
        Run("wait 29");
        Assert.Equal("0:30", Get<Text>("OrderTimer").text);
        Assert.Equal(Color.red, Get<Text>("OrderTimer").color);
    }

    [Fact]
    public void RecipeMatchesTheSameNamesAsManyTimesEachInAnyOrder()
    {
        // Matching counts each name, so a reordered list passes, while a changed count or a
        // missing name fails.
        Recipe recipe = Scenes.MakeRecipe(new[] { "Dough", "Dough", "Nuts" }, "NutsCake", 0);
        Assert.True(recipe.IsMatch(new List<string> { "Nuts", "Dough", "Dough" }));
        Assert.False(recipe.IsMatch(new List<string> { "Nuts", "Nuts", "Dough" }));
        Assert.False(recipe.IsMatch(new List<string> { "Nuts", "Dough" }));
    }

    [Fact]
    public void TraysTakeTheirTypesUpToCapacity()
    {
        ToGame();
        HandableTray tray = Get<HandableTray>("CakeTray");
        // Buying dough creates Dough(Clone), which the cake tray must refuse.
        Run("press DoughBuyer BuyIngras");
        Item dough = Get<Item>("Dough(Clone)");
        Assert.False(tray.IsAllowedToDrop(dough));
        ShortCake cake = NewCake("NutsCake");
        NewCake("BerryCake");
        Assert.True(tray.IsAllowedToDrop(cake));
        NewCake("RaisinsCake");
        Assert.True(tray.IsFull());
        Assert.False(tray.IsAllowedToDrop(cake));
        // Layers stack upward in drop order, 0.4 units apart.
        Assert.Equal(new[] { 0f, 0.4f, 0.8f }, tray.GetContainedItems().Select(i => i.transform.localPosition.y).ToArray());

        Hand("NutsJigger");
        Assert.False(Get<Tray>("Shelf").IsFull());
        Hand("Shelf");
        // Once the jigger is on the shelf, its items are expected to sit at six distinct depths.
        Assert.Equal(6, Get<Tray>("Shelf").GetContainedItems().Select(i => i.transform.localPosition.z).Distinct().Count());
    }

    [Fact]
    public void AJiggerIsUsedOnADoughPanOnTheWorkTableThatIsNotCookingAndOnABareUnbakedLayer()
    {
        ToGame();
        Jigger jigger = Get<Jigger>("NutsJigger");
        Pan pan = Get<Pan>("Pan");
        // An empty pan refuses the jigger, and so does a dough pan on the Board.
        Assert.False(jigger.CanUse(pan));
        Run("press DoughBuyer BuyIngras");
        Hand("Dough(Clone)");
        Hand("Pan");
        Assert.True(jigger.CanUse(pan));
        pan.Drop(Get<Tray>("Board"));
        Assert.False(jigger.CanUse(pan));
        pan.Drop(Get<Tray>("WorkTable"));
        Hand("NutsJigger");
        Hand("Pan");
        Assert.NotNull(pan.IsCooking());
        // A pan that is already cooking refuses a second jigger.
        Assert.False(Get<Jigger>("BerryJigger").CanUse(pan));

        ShortCake cake = NewCake("NutsCake");
        Assert.True(jigger.CanUse(cake));
        // Adding cream means the layer is no longer bare, so the jigger is refused; a baked layer
        // is refused too.
        cake.AddCream("Honey");
        Assert.False(jigger.CanUse(cake));
        ShortCake baked = NewCake("BerryCake");
        baked.isBaked = true;
        Assert.False(jigger.CanUse(baked));
    }

    [Fact]
    public void APanWithABurnTimeOfZeroNeverBurns()
    {
        ToGame();
        Pan pan = Get<Pan>("Pan");
        // The pan's recipes are replaced by reflection with one dough-and-filling recipe that has
        // a burn time of 0.
        Engine.SetField(pan, "recipes", new[] { Scenes.MakeRecipe(new[] { "Dough", "NutsFilling" }, "NutsCake", 0) });
        Run("press DoughBuyer BuyIngras");
        Hand("Dough(Clone)");
        Hand("Pan");
        Hand("NutsJigger");
        Hand("Pan");
        Run("wait 5");
        Assert.Null(pan.IsCooking());
        Assert.False(Find("PanCanvas").activeSelf);
        // Even 25 seconds after cooking starts, the pan still holds the cooked NutsCake.
        Run("wait 20");
        Assert.Equal("NutsCake", pan.GetContainedItems().Single().TypeName);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TestAdsHidesItsPanelOnlyAfterBothLoadsInEitherOrder(bool adsFirst)
    {
        // The component is added to an inactive object, so Unity does not run its Awake while the
        // fields below are still unset.
        var go = new GameObject("Ads");
        go.SetActive(false);
        TestAds ads = go.AddComponent<TestAds>();
        var panel = new GameObject("Panel");
        Engine.SetField(ads, "loadingPanel", panel);
        Engine.SetField(ads, "charText", panel.AddComponent<Text>());
        Engine.SetField(ads, "bookId", "TestBook");
        // Both load handlers are private, so they are called by reflection.
        void Ads() => typeof(TestAds).GetMethod("OnAdsLoad", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(ads, new object[] { true });
        void Book(string id) => typeof(TestAds).GetMethod("OnLoad", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(ads, new object[] { id, false });

        // A load for a book other than bookId leaves the panel shown; the panel hides only after
        // both the ads and the matching book have loaded.
        if (adsFirst) Ads();
        Book("OtherBook");
        Assert.True(panel.activeSelf);
        if (!adsFirst)
        {
            Book("TestBook");
            Assert.True(panel.activeSelf);
            Ads();
        }
        else
        {
            Book("TestBook");
        }
        Assert.False(panel.activeSelf);
    }
}
