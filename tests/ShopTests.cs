/*
 * Checks the shop scene: the rewarded-video offer, browsing cars by arrows and sheet buttons,
 * buying or retaking cars, leaving the shop, and the car used in a race. Score and owned cars
 * persist across restarts, so later steps build on earlier ones, such as the 5500 from a watched
 * video.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void VideoOfferComesFirstOnlineWithACar()
    {
        GiveCar();
        Start(online: true);
        Do("Shop");
        // The video offer comes before the items only when online and a car is owned.
        Assert.True(Shown("VideoOffer") && !Shown("Items"));
        Do("Watch");
        // A watched video adds 500 to the starting 5000.
        Assert.Equal(5500, PlayerProfiler.Score);
        Assert.True(Shown("Items"));
        Assert.Contains("Appodeal shows rewarded video", Out.ToString());

        Start(online: true);
        Appodeal.VideoClosedEarly = true;
        Do("Shop", "Watch");
        // Closing the video early gives no reward, and NoThanks gives none either.
        Assert.Equal(5500, PlayerProfiler.Score);

        Start(online: true);
        Do("Shop", "NoThanks");
        Assert.Equal(5500, PlayerProfiler.Score);
        Assert.True(Shown("Items"));
        // Offline, the shop opens straight on the items.
        Start();
        Do("Shop");
        Assert.True(Shown("Items"));
    }

    [Fact]
    public void ArrowsAndSheetButtonsBrowseTheCarsAndWrap()
    {
        Start();
        // Left from the first car wraps to the last one, car 4, priced 50000 and locked, whose
        // sheet button is disabled.
        Do("Shop", "Left");
        Assert.Equal("50000", TextOf("Price"));
        Assert.True(Shown("Lock") && Shown("CarModel4(Clone)"));
        Assert.False(Get<Button>("Sheet5").interactable);
        Do("Right");
        // Right wraps back to the first car, priced 5000.
        Assert.Equal("5000", TextOf("Price"));
        Assert.False(Shown("Lock") || Shown("CarModel4(Clone)"));
        Do("Sheet3");
        Assert.Equal("25000", TextOf("Price"));
        // The current car's sheet button is the disabled one.
        Assert.True(Get<Button>("Sheet1").interactable && !Get<Button>("Sheet3").interactable);
    }

    [Fact]
    public void BuyingACarSpendsItsPriceEquipsItAndAnOwnedOneIsFree()
    {
        Start();
        Do("Shop", "Buy");
        // The first car costs all 5000 points; once it is equipped, its price text is empty and
        // Buy is disabled.
        Assert.Equal(0, PlayerProfiler.Score);
        Assert.True(PlayerProfiler.IsCarEquiped && PlayerProfiler.GetItem(0, 0));
        Assert.Equal("0", TextOf("Score"));
        Assert.Equal("", TextOf("Price"));
        Assert.False(Get<Button>("Buy").interactable);
        Assert.Contains("Analytics ScoreSpent level=Shop, value=5000", Out.ToString());

        PlayerProfiler.Score = 10000;
        Start();
        // The score ends at 0, so the second car took all 10000 points; the owned first car shows
        // "Take", and taking it back costs nothing.
        Do("Shop", "Right", "Buy", "Left");
        Assert.Equal(1, PlayerProfiler.GetEquipedItem(0));
        Assert.Equal("Take", TextOf("Price"));
        Do("Buy");
        Assert.Equal(0, PlayerProfiler.GetEquipedItem(0));
        Assert.Equal(0, PlayerProfiler.Score);
    }

    [Fact]
    public void BackGoesToTheMenuAndPlayWithACarToTheLevels()
    {
        Start();
        // Play without a car keeps the player in the Shop scene; after buying one, Play opens the
        // level grid.
        Do("Shop", "Play");
        Assert.Equal("Shop", Application.loadedLevelName);
        Do("Back");
        Assert.True(Shown("MainPanel"));
        Do("Shop", "Buy", "Play");
        Assert.True(Shown("LevelsPanel") && !Shown("MainPanel"));
    }

    [Fact]
    public void TheRaceUsesTheEquippedCar()
    {
        StartRace(car: 2);
        // The spawned player car is named after the equipped index, so car 2 gives
        // PlayerCar2(Clone).
        Assert.True(Shown("PlayerCar2(Clone)"));
    }
}
