/*
 * Walks the main game flow: the start panel and its weekly entry, winning a level and the reward
 * wheel that follows, the level list and its lock, and switching language with its fonts and
 * right-to-left text. Tests drive taps and waits through Player. They check GameManager's
 * progress, the loaded level or panel reported by Game.Content, and the texts shown. The language
 * test changes static state, so it puts English back in a finally block.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Start, win and wheel, level list, language.</summary>
public class FlowTests
{
    [Fact]
    public void StartShowsWeeklyEntryAndReadyOpensLastUnlockedLevel()
    {
        var p = Game.Launch();
        Assert.True(p.Has("weeklyTextNormal"));
        Assert.False(p.Has("weeklyTextCompleted"));
        // Play index and scene name differ. Index 2 opens the scene Level10, while the title shows
        // the index as LEVEL 2. Index 3 opens Level11, as the level list test shows.
        GameManager.instance.lastUnlockedLevel = 2;
        p.Tap("readyButton");
        Assert.Equal("Level10", Game.Content);
        Assert.Equal("LEVEL 2", p.Get<TextMeshProUGUI>("title").text);
        Assert.False(p.Has("StartPanel"));
    }

    [Fact]
    public void WeeklyEntryFollowsLanguageAndThisWeeksPlay()
    {
        Game.Launch();
        // The played mark is set after a first launch, and the second launch keeps saved data so
        // the start panel reads the mark.
        WeeklyManager.SetWeeklyPlayed();
        var p = Game.Launch(keepSavedData: true);
        Assert.True(p.Has("weeklyTextCompleted"));
        Assert.False(p.Has("weeklyDisclaimer"));
    }

    [Fact]
    public void WinUnlocksNextLevelAndWheelSpinGrantsAPrizeOrSkipGoesOn()
    {
        var p = Game.Level(0);
        p.Tap("aslan");
        // The win is not shown 0.5 s after the tap but is by 1.1 s, so the win delay falls between
        // those two times.
        p.Wait(0.5f);
        Assert.False(p.Won());
        p.Wait(0.6f);
        Assert.True(p.Won());
        Assert.Equal(1, GameManager.instance.lastUnlockedLevel);

        // Spinning first shows the rewarded ad recorded as "rewarded wheel".
        p.Tap("spinButton");
        Assert.Contains("rewarded wheel", Ads.shown);
        // The wheel turns clockwise through its five full turns, not the short way to its end angle.
        var wheel = p.Find("wheel").transform;
        float turned = 0;
        for (int i = 0; i < 180; i++)
        {
            var before = wheel.localRotation.eulerAngles.z;
            Engine.Step();
            // Each frame's change is wrapped into -180..180 before summing, so crossing 0/360
            // counts as a small step. Subtracting after from before makes a falling z, a clockwise
            // turn, positive. Five turns are 5 x 360 = 1800 degrees, and 1799 allows for rounding.
            turned += (before - wheel.localRotation.eulerAngles.z).ClampAngle_180();
        }
        Assert.True(turned >= 1799, "turned " + turned);
        p.Wait(1.5f);
        // The test accepts any of the wheel's prizes: coins, a timed VIP, or a timed 10, 20 or 50
        // percent sale.
        Assert.True(GameManager.instance.coins > 0 || GameManager.IsTempVIP() || GameManager.IsTemp10Sale()
            || GameManager.IsTemp20Sale() || GameManager.IsTemp50Sale());
        p.Wait(3);
        // The button's name is used as it stands. Skipping moves on to index 1, which is the
        // Level1 scene.
        p.Tap("skipButtom");
        Assert.Equal("Level1", Game.Content);
        Assert.Equal(1, GameManager.instance.currentLevel);
    }

    [Fact]
    public void LeavingALevelWhileItsMarkShowsBringsNoWheel()
    {
        var p = Game.Level(0);
        // The level list is opened right after the winning tap, before the win delay ends, and no
        // win may follow.
        p.Tap("aslan");
        p.Tap("levelsButton");
        p.Wait(1.5f);
        Assert.True(p.Has("LevelsPanel"));
        Assert.False(p.Won());
    }

    [Fact]
    public void WheelRewardsAreTimedSalesAndVipThatExpire()
    {
        var p = Game.Level(0);
        // One engine step after WinLevel makes WheelPanel.instance usable, so rewards are given
        // directly without a spin.
        GameManager.instance.WinLevel();
        Engine.Step();
        WheelPanel.instance.GiveReward(WheelPanel.Reward.sale50);
        // The reward takes effect after about a second. With the 50 percent sale, the hint costs
        // 12 instead of the base 25.
        p.Wait(1.1f);
        Assert.True(GameManager.IsTemp50Sale());
        Assert.Equal(12, ShowHintPanel.cost);
        // VIP outranks the sale: the hint costs 15, skipping costs 25 and ads are off.
        WheelPanel.instance.GiveReward(WheelPanel.Reward.vip);
        p.Wait(1.1f);
        Assert.Equal(15, ShowHintPanel.cost);
        Assert.Equal(25, SkipLevelPanel.cost);
        Assert.True(ShopPanel.dontShowAds);
        // Putting the VIP expiry a second in the past ends VIP at once, and the still-running sale
        // price of 12 returns.
        PlayerPrefsExtended.SetDateTime("temp_vip_until", DateTime.Now.AddSeconds(-1));
        Assert.False(GameManager.IsTempVIP());
        Assert.Equal(12, ShowHintPanel.cost);
    }

    [Fact]
    public void LevelListLocksPastLastUnlockedAndPlaysAnOpenLevel()
    {
        var p = Game.Launch();
        GameManager.instance.lastUnlockedLevel = 3;
        // A level is opened first so that its levels button can be tapped.
        GameManager.instance.OpenLevel(0);
        Engine.Step();
        p.Tap("levelsButton");
        var buttons = Buttons(GameObject.Find("levelList").transform);
        // Sixteen buttons for indices 0 to 15. With lastUnlockedLevel at 3, button 3 is the last
        // open one and button 4 the first locked one.
        Assert.Equal(16, buttons.Length);
        Assert.True(buttons[3].interactable);
        Assert.False(buttons[4].interactable);
        // A locked button leaves the list open, and open button 3 loads Level11.
        p.Tap("levelButton5");
        Assert.True(p.Has("LevelsPanel"));
        p.Tap("levelButton3");
        Assert.Equal("Level11", Game.Content);
    }

    [Fact]
    public void LanguageChangeReloadsTextsAndFontsAndFixesArabicLines()
    {
        var p = Game.Launch();
        var english = Strings.cur["settings_english"];
        var keys = Strings.cur.Keys.ToArray();
        try
        {
            // Every language the system one maps to has its texts and the sixteen levels.
            foreach (var lang in Enum.GetValues<Strings.Language>().Except(new[] { Strings.Language.CNS, Strings.Language.HI, Strings.Language.MS }))
            {
                // Setting curLang reloads Strings.cur. Assert.Equal compares the keys as
                // sequences, so each language needs the English keys in the same order.
                Strings.curLang = lang;
                Assert.Equal(keys, Strings.cur.Keys);
                Assert.Equal(16, Strings.levels.Count);
            }
            Strings.curLang = Strings.Language.AR;
            Assert.NotEqual(english, Strings.cur["settings_english"]);
            GameManager.instance.OpenSettingsPanel();
            Engine.Step();
            var label = p.Get<TextMeshProUGUI>("languageValueTextField");
            Assert.Equal("Arabic-Regular", label.font.name);
            // The Arabic label is the text reversed character by character with a newline added.
            // For example, "abc" would show as "cba\n".
            Assert.Equal(new string(Strings.cur["settings_english"].Reverse().ToArray()) + "\n", label.text);

            // No weekly level in Arabic: the start panel hides it and the top bar offers the gift.
            p = Game.Launch(keepSavedData: true);
            Assert.False(p.Has("weeklyAvailablePanel"));
            GameManager.instance.OpenLevel(0);
            Engine.Step();
            Assert.True(p.Has("giftButton"));

            // Numbers and tags keep their order inside a right-to-left prize text.
            GameManager.instance.WinLevel();
            Engine.Step();
            WheelPanel.instance.GiveReward(WheelPanel.Reward.coin30);
            Assert.Equal("<sprite=0>+30\n", p.Get<TextMeshProUGUI>("bonusTextField").text);
            WheelPanel.instance.GiveReward(WheelPanel.Reward.sale10);
            // The percent sign sits before the number, with a space on each side.
            Assert.Contains(" %10 ", p.Get<TextMeshProUGUI>("bonusTextField").text);
        }
        finally
        {
            // Tests share this static language, so it is reset even when an assertion fails.
            Strings.curLang = Strings.Language.EN;
        }
    }

    /// <summary>
    /// Child i of the list gives button i, and a child without a Button gives null.
    /// </summary>
    private static Button[] Buttons(Transform list) =>
        Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<Button>()).ToArray();
}
