// Stands in for the ad network's SDK (rewarded and interstitial ads). There is no ad network
// here: ads are always ready, showing one prints "[ad] ..." and records it in Ads.shown, and a
// rewarded ad completes at once with its reward.
using System;
using System.Collections.Generic;

public static class Ads
{
    /// <summary>What was shown, in order: "rewarded PLACEMENT" or "interstitial".</summary>
    public static readonly List<string> shown = new List<string>();

    public static bool IsRewardedReady()
    {
        return true;
    }

    public static void ShowRewarded(string placement, Action onReward)
    {
        shown.Add("rewarded " + placement);
        Console.WriteLine("[ad] rewarded " + placement);
        onReward?.Invoke();
    }

    public static void ShowInterstitial()
    {
        shown.Add("interstitial");
        Console.WriteLine("[ad] interstitial");
    }
}
