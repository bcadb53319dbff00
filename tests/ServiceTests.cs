/*
 * Checks the achievements panel and banner, the promo download and its buttons, and the order in
 * which ads are requested and shown. Tests write achievements or connection state before Start,
 * then check panel contents, printed service lines and saved progress.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
    [Fact]
    public void AchievementsListEveryOneAndTheBannerMarksOneReached()
    {
        // Achievements are indexed from 0: reaching 1 makes the second icon fully opaque, while
        // unreached ones stay at alpha 0.5.
        PlayerProfiler.SetAchieve(1);
        Start();
        Do("Achievements");
        Func<float[]> alphas = () => UnityEngine.Object.FindObjectsOfType<AchieveItem>().Select(i => i.GetComponentInChildren<Image>().color.a).ToArray();
        Assert.Equal(new[] { 0.5f, 1f, 0.5f, 0.5f, 0.5f }, alphas());
        Do("AchieveBack");
        Assert.False(Shown("AchievePanel"));

        Do("Achievements");
        // Index 2 is titled "Achievement 3", and showing its banner also records it, as the
        // restart and GetAchieve(2) confirm.
        AchievementsManager.Instance.ShowAchievementBanner(2);
        Assert.Equal("Achievement 3", TextOf("AchieveBanner/Title"));
        Assert.Equal("Achievement 3", Get<Image>("AchieveBanner/Icon").sprite.name);
        Start();
        Assert.True(PlayerProfiler.GetAchieve(2));

        // Reached before the panel was ever opened: the panel shows it once opened.
        AchievementsManager.Instance.ShowAchievementBanner(3);
        Do("Achievements");
        Assert.Equal(new[] { 0.5f, 1f, 1f, 1f, 0.5f }, alphas());
    }

    [Fact]
    public void PromoIsDownloadedShownAndOpensTheStore()
    {
        Start(online: true);
        // The wait gives the promo time to download; the promo then shows 320 units wide.
        Do("wait 0.3");
        Assert.Equal(320f, Get<RectTransform>("Promo").rect.width);
        Do("Promo");
        Assert.False(Shown("PromoPanel"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=sample.promo", Out.ToString());
        Assert.Contains("Analytics PromoClick", Out.ToString());

        Start(online: true);
        Do("wait 0.3", "PromoClose");
        Assert.False(Shown("PromoPanel"));
        Assert.Contains("Analytics PromoClose", Out.ToString());

        Out.GetStringBuilder().Clear();
        // Offline, the promo server is never asked for anything.
        Start();
        Do("wait 0.3");
        Assert.False(Shown("PromoPanel"));
        Assert.DoesNotContain("Promo server serves", Out.ToString());
    }

    [Fact]
    public void AdsAreRequestedAtStartAndShownBetweenScreens()
    {
        GiveCar();
        ControlsManager.IsControlsSet = true;
        Start();
        // Start requests the ads in this order, with lines joined by newlines.
        Assert.Contains("Appodeal requests ads 3\nAdMob requests banner\nAdMob shows banner\nAdMob requests interstitial", Out.ToString());
        Out.GetStringBuilder().Clear();
        Do("Settings", "Back", "Play");
        // Split gives one more piece than matches, so the count is 2: exactly two interstitials
        // shown and re-requested over these three clicks.
        Assert.Equal(2, Out.ToString().Split("AdMob shows interstitial\nAdMob requests interstitial").Length - 1);
        Do("level1");
        // Opening a level shows an Appodeal interstitial.
        Assert.Contains("Appodeal shows interstitial", Out.ToString());
    }
}
