// Stands in for the purchase attribution SDK (Adjust): a tracked purchase prints
// "[adjust] TOKEN" and is recorded in Attribution.tracked instead of being sent anywhere.
using System;
using System.Collections.Generic;

public static class Attribution
{
    public static readonly List<string> tracked = new List<string>();

    public static void TrackPurchase(string token)
    {
        tracked.Add(token);
        Console.WriteLine("[adjust] " + token);
    }
}
