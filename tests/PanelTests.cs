/*
 * Exercises the in-game panels: the daily gift, settings with saved switches and social bonuses,
 * the coin shop with its billing and attribution reports, the VIP popup, hint and skip prices, the
 * watch-ad panel and the top bar's weekly layout. Tests set up state through GameManager,
 * WeeklyManager, PlayerPrefs and Billing's test hooks. They relaunch with keepSavedData to check
 * what persists. Results are read from static flags, coin counts and the records kept by Ads,
 * Attribution, Application, NativeShare and SceneManager.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Gift, settings, shop, VIP, hint, skip, watch ad, top bar.</summary>
public class PanelTests
{
    /// <summary>Level 0 with this week's weekly played, so the top bar offers the daily gift.</summary>
    private static Player LevelWithGift()
    {
        Game.Launch();
        WeeklyManager.SetWeeklyPlayed();
        // The first launch comes before the mark is set, and this launch keeps saved data so that
        // the mark is read.
        var p = Game.Launch(keepSavedData: true);
        GameManager.instance.OpenLevel(0);
        Engine.Step();
        return p;
    }

    [Fact]
    public void GiftGivesCoinsOncePerDayAndEscapeCloses()
    {
        var p = LevelWithGift();
        p.Tap("giftButton");
        // Claiming gives 10 coins and disables the claim button.
        p.Tap("GiftPanel/skipButton");
        Assert.Equal(10, GameManager.instance.coins);
        Assert.False(p.Get<Button>("GiftPanel/skipButton").interactable);
        p.Tap("GiftPanel/closeButton");
        Assert.False(GiftPanel.isOpened);

        GiftPanel.instance.Open();
        Engine.Step();
        // On the same day, reopening shows comeBackTomorrow instead of the gift content.
        Assert.True(p.Has("comeBackTomorrow"));
        Assert.False(p.Has("GiftPanel/content"));
        p.Escape();
        Assert.False(GiftPanel.isOpened);
        // The next launch shows the weekly button, not the gift, until a day has passed.
        p = Game.Launch(keepSavedData: true);
        GameManager.instance.OpenLevel(0);
        Engine.Step();
        Assert.False(p.Has("giftButton"));
    }

    [Fact]
    public void VipGiftIsTwenty()
    {
        var p = LevelWithGift();
        // With VIP on, the same gift gives 20 coins instead of 10.
        VIPPanel.IsVIP = true;
        p.Tap("giftButton");
        p.Tap("GiftPanel/skipButton");
        Assert.Equal(20, GameManager.instance.coins);
    }

    [Fact]
    public void SettingsSwitchesAreSavedAndCloseReturnsToTheLevel()
    {
        var p = Game.Level(1);
        p.Tap("settingsButton");
        p.Tap("soundOffButton");
        p.Tap("musicOffButton");
        p.Tap("notificationOffButton");
        // Each switch is read back from its owner: the sound and music flags on AudioManager,
        // notifications on SettingsPanel. The music source has stopped, and the off button shows
        // its enabled sprite.
        Assert.False(AudioManager.instance.SoundOn);
        Assert.False(AudioManager.instance.MusicOn);
        Assert.False(SettingsPanel.IsNotificationsOn);
        Assert.False(p.Get<AudioSource>("musicSource").isPlaying);
        Assert.Equal("offButtonEnabledSprite", p.Get<Image>("soundOffButton").sprite.name);
        var effects = p.Get<AudioSource>("effectsSource");
        // With sounds off, tapping email adds no clip to the effects source's played list.
        int played = effects.played.Count;
        p.Tap("emailButton");
        Assert.Equal(played, effects.played.Count);
        Assert.StartsWith("mailto:", Application.openedUrls.Last());
        p.Tap("privacyPolicyButton");
        p.Tap("otherGamesButton");
        // Other games loads the OtherGames scene.
        Assert.Equal("OtherGames", SceneManager.loaded.Last());
        Assert.Equal("English", p.Get<TextMeshProUGUI>("languageValueTextField").text);
        p.Tap("SettingsPanel/closeButton");
        // Closing settings returns to the level that opened them.
        Assert.Equal("Level1", Game.Content);

        p = Game.Launch(keepSavedData: true);
        GameManager.instance.OpenSettingsPanel();
        Engine.Step();
        // After a relaunch with saved data, the music switch still shows off.
        Assert.Equal("offButtonEnabledSprite", p.Get<Image>("musicOffButton").sprite.name);
    }

    [Fact]
    public void SocialBonusesAreGrantedOnReturnOnceEach()
    {
        var p = Game.Level(0);
        p.Tap("settingsButton");
        p.Tap("facebookButton");
        p.Execute("pause");
        p.Execute("resume");
        // The Facebook bonus of 50 coins is granted on pause and resume, and the bonus icon hides.
        Assert.Equal(50, GameManager.instance.coins);
        Assert.False(p.Has("facebookBonusIcon"));
        p.Wait(1.1f);
        Assert.DoesNotContain(Application.openedUrls, u => u.StartsWith("https://www.facebook"));
        p.Tap("facebookButton");
        p.Execute("pause");
        p.Execute("resume");
        // A second Facebook visit adds nothing.
        Assert.Equal(50, GameManager.instance.coins);
        p.Tap("shareButton");
        Assert.Contains("share.example", NativeShare.shared.Last());
        p.Execute("resume");
        // Sharing pays 25 on resume, taking 50 to 75.
        Assert.Equal(75, GameManager.instance.coins);

        // The shop shares the claim keys: Facebook is claimed there too, Instagram is not.
        GameManager.instance.OpenShopPanel();
        Engine.Step();
        Assert.False(p.Has("facebookBonusIcon"));
        p.Tap("instagramButton");
        p.Wait(1.1f);
        Assert.Equal("https://www.instagram.com/examplestudiogames/", Application.openedUrls.Last());
        p.Execute("resume");
        // The Instagram bonus, not yet claimed, adds 50 more, taking 75 to 125.
        Assert.Equal(125, GameManager.instance.coins);
    }

    [Fact]
    public void ShopPurchasesGoThroughBillingAndAreReported()
    {
        var p = Game.Level(0);
        p.Tap("shopButton");
        p.Tap("buy250Button");
        // Without a paid flag, the purchase gives no coins and reports nothing.
        Assert.Equal(0, GameManager.instance.coins);
        Assert.Empty(Attribution.tracked);
        p.Tap("ShopPanel/closeButton");
        Assert.Equal("Level0", Game.Content);
        // Leaving the shop shows an interstitial.
        Assert.Equal("interstitial", Ads.shown.Last());

        p.Tap("shopButton");
        // Marks both products as paid so that the next purchases succeed.
        Billing.SetPaidForTest("coins_500");
        Billing.SetPaidForTest("remove_ads");
        p.Tap("buy500Button");
        Assert.Equal(500, GameManager.instance.coins);
        p.Tap("removeAdsButton");
        Assert.True(ShopPanel.removeAdsBought);
        Assert.False(p.Get<Button>("removeAdsButton").interactable);
        // Each purchase reports its token, in purchase order.
        Assert.Equal(new[] { "ADJUST_TOKEN_COINS_500", "ADJUST_TOKEN_REMOVE_ADS" }, Attribution.tracked.TakeLast(2));

        // After removing ads, leaving the shop shows no interstitial.
        p.Tap("ShopPanel/closeButton");
        p.Tap("shopButton");
        p.Tap("ShopPanel/closeButton");
        // Across the whole test, Ads.shown holds only the first interstitial.
        Assert.Single(Ads.shown);
    }

    [Fact]
    public void VipPopupPurchaseAndRestoreFromStoreAndSavedExpiry()
    {
        var p = Game.Level(0);
        p.Tap("shopButton");
        p.Tap("vipButton");
        p.Wait(0.4f);
        p.Tap("buyButton");
        // Without payment, buying gives no VIP.
        Assert.False(VIPPanel.IsVIP);
        Billing.SetPaidForTest("vip_subscription");
        p.Tap("buyButton");
        Assert.True(VIPPanel.IsVIP);
        // The VIP purchase also gives 100 coins and disables the VIP button.
        Assert.Equal(100, GameManager.instance.coins);
        Assert.False(p.Get<Button>("vipButton").interactable);

        // An expiry a week ahead, set in the store before start, makes a fresh launch VIP, and VIP
        // survives a relaunch.
        Game.Launch(beforeStart: () => Billing.SetSubscriptionExpiryForTest("vip_subscription", DateTime.Now.AddDays(7)));
        Assert.True(VIPPanel.IsVIP);
        Game.Launch(keepSavedData: true);
        Assert.True(VIPPanel.IsVIP);
        // The saved expiry is a DateTime.ToBinary value as a string. Setting it a second in the
        // past ends VIP on the next launch.
        PlayerPrefs.SetString("subscriptionExpirationTime", DateTime.Now.AddSeconds(-1).ToBinary().ToString());
        Game.Launch(keepSavedData: true);
        Assert.False(VIPPanel.IsVIP);
    }

    [Fact]
    public void HintIsPaidOnceAndTooFewCoinsOpensWatchAd()
    {
        var p = Game.Level(0, coins: 30);
        p.Tap("hintButton");
        // The hint costs 25, leaving 5 of 30 coins.
        Assert.Equal(5, GameManager.instance.coins);
        Assert.True(ShowHintPanel.isOpened);
        p.Tap("ShowHintPanel/closeButton");
        p.Tap("hintButton");
        // Reopening the same level's hint costs nothing more.
        Assert.Equal(5, GameManager.instance.coins);
        Assert.True(ShowHintPanel.isOpened);

        p = Game.Level(1, coins: 24);
        p.Tap("hintButton");
        Assert.False(ShowHintPanel.isOpened);
        Assert.True(WatchAdPanel.isOpened);
        // 24 coins is below the price of 25, so the watch-ad panel opens instead and the coins
        // stay.
        Assert.Equal(24, GameManager.instance.coins);
    }

    [Fact]
    public void HintPriceFollowsSalesInPriorityOrder()
    {
        Game.Launch();
        var sales = new[] { ("hint_sale10_until", 22), ("hint_sale20_until", 20), ("hint_sale50_until", 12) };
        Assert.Equal(25, ShowHintPanel.cost);
        foreach (var (key, price) in sales)
        {
            PlayerPrefsExtended.SetDateTime(key, DateTime.Now.AddMinutes(1));
            // Sales are added one on top of another: base 25, then 22, 20 and 12. With all three
            // active, the 50 percent price of 12 holds.
            Assert.Equal(price, ShowHintPanel.cost);
        }
        VIPPanel.IsVIP = true;
        // VIP overrides every sale, at 15.
        Assert.Equal(15, ShowHintPanel.cost);
    }

    [Fact]
    public void SkipLevelPaysAndGoesOnOrOpensWatchAd()
    {
        var p = Game.Level(0, coins: 60);
        p.Tap("skipButton");
        p.Tap("SkipLevelPanel/skipButton");
        // The skip costs 50 of 60 coins. It moves on to Level1 and unlocks index 1.
        Assert.Equal(10, GameManager.instance.coins);
        Assert.Equal("Level1", Game.Content);
        Assert.Equal(1, GameManager.instance.lastUnlockedLevel);
        p.Tap("skipButton");
        // The 10 coins left are too few, so the watch-ad panel opens instead.
        Assert.False(SkipLevelPanel.isOpened);
        Assert.True(WatchAdPanel.isOpened);
    }

    [Fact]
    public void WatchAdOpensFromTopBarGivesCoinsAndEscapeCloses()
    {
        var p = Game.Level(0);
        p.Tap("watchAdButton");
        p.Wait(0.4f);
        // After 0.4 s the popup has slid to local y 0, compared to one decimal place.
        Assert.Equal(0, p.Find("WatchAdPanel/popUp").transform.localPosition.y, 1);
        p.Tap("watchButton");
        // Watching gives 25 coins and closes the panel.
        Assert.Equal(25, GameManager.instance.coins);
        Assert.False(WatchAdPanel.isOpened);
        p.Tap("watchAdButton");
        p.Escape();
        Assert.False(WatchAdPanel.isOpened);
    }

    [Fact]
    public void TopBarOpensPanelsAndWeeklyLevelsGetTheirOwnLayout()
    {
        var p = Game.Level(1);
        p.Tap("levelsButton");
        Assert.True(p.Has("LevelsPanel"));
        p.Tap("levelButton0");
        p.Tap("settingsButton");
        // A level opened from the list followed by the settings button makes Game.Content the
        // settings panel.
        Assert.Equal("SettingsPanel", Game.Content);

        WeeklyManager.isWeeklyLevel = true;
        GameManager.instance.OpenLevel(3);
        Engine.Step();
        Assert.False(p.Has("settingsButton"));
        // A weekly level, here index 3 (Level11), hides the settings button and the level's own
        // skip button.
        Assert.False(p.Has("Level11/skipButton"));
        p.Tap("levelsButton");
        // In a weekly level, the levels button loads the WeeklyLevels scene, and back returns to
        // Level0.
        Assert.Equal("WeeklyLevels", SceneManager.loaded.Last());
        p.Tap("backButton");
        Assert.Equal("Level0", Game.Content);
    }
}
