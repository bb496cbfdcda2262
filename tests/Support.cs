using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on fresh saved data unless told to keep it.</summary>
public static class Game
{
    /// <summary>beforeStart runs on the fresh process state, before the scene starts (e.g. a store answer).</summary>
    public static Player Launch(bool keepSavedData = false, Action beforeStart = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        PlayerPrefs.Reload();
        if (!keepSavedData) PlayerPrefs.DeleteAll();
        // A new process would start with these statics cleared.
        VIPPanel.IsVIP = false;
        ShopPanel.shopOpenedShowAd = false;
        WeeklyManager.isWeeklyLevel = false;
        Billing.ResetForTest();
        Ads.shown.Clear();
        Attribution.tracked.Clear();
        Application.openedUrls.Clear();
        beforeStart?.Invoke();
        return Player.Start();
    }

    /// <summary>Launches and opens the level with this number (e.g. 107).</summary>
    public static Player Level(int number, int coins = 0)
    {
        var player = Launch();
        GameManager.instance.coins = coins;
        GameManager.instance.OpenLevel(Strings.levels.IndexOf(number));
        Engine.Step();
        return player;
    }

    /// <summary>The level was won: its correct mark went and the prize wheel shows.</summary>
    public static bool Won(this Player player) => player.Has("WheelPanel");

    /// <summary>The level was won, and nothing in the game threw on the way.</summary>
    public static void AssertWon(this Player player)
    {
        Assert.True(player.Won());
        Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
    }

    /// <summary>What the content area shows: a level, a panel or the wheel.</summary>
    public static string Content => GameObject.Find("content").transform.GetChild(0).name;

    /// <summary>An active object answers to this name or path.</summary>
    public static bool Has(this Player player, string path)
    {
        try { return player.Find(path) != null; }
        catch (ArgumentException) { return false; }
    }

    public static T Get<T>(this Player player, string name) => player.Find(name).GetComponent<T>();
}
