using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The weekly level: offered in some languages, played at most once per ISO week.
/// </summary>
public static class WeeklyManager
{
    public static List<Strings.Language> availableLanguages = new List<Strings.Language>() { Strings.Language.EN, Strings.Language.TR };

    /// <summary>
    /// Set by whatever opens a weekly level (the weekly levels scene, not part of these sources).
    /// </summary>
    public static bool isWeeklyLevel = false;

    private static string ThisWeekKey => string.Format("weekly_played_{0}_{1}", ISOWeek.GetYear(DateTime.Now), ISOWeek.GetWeekOfYear(DateTime.Now));

    /// <summary>
    /// Only languages that have the weekly level can have it unplayed.
    /// </summary>
    public static bool HasUnplayedWeekly()
    {
        return availableLanguages.Contains(Strings.curLang) && PlayerPrefs.GetInt(ThisWeekKey, 0) == 0;
    }

    public static bool IsThisWeeklyLevel()
    {
        return isWeeklyLevel;
    }

    public static void SetWeeklyPlayed()
    {
        PlayerPrefs.SetInt(ThisWeekKey, 1);
    }
}
