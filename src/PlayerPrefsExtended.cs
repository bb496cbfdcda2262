using System;
using UnityEngine;

/// <summary>
/// Dates in PlayerPrefs, kept as the DateTime binary form in a string like the other saved times.
/// </summary>
public static class PlayerPrefsExtended
{
    public static void SetDateTime(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToBinary().ToString());
    }

    public static DateTime GetDateTime(string key, DateTime defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
            return defaultValue;
        return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(key)));
    }
}
