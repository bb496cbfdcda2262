/*
 * Holds the game's localization state: the chosen language, the string table and the level list
 * loaded from per-language JSON files in streaming assets, and a helper that puts text into
 * TextMeshPro fields with a font for that language. The language is resolved lazily from
 * PlayerPrefs or the device language. Setting it saves it, reloads both files through Init and
 * asks GameManager to rebuild its level list. Fonts come from dictionaries on
 * GameManager.instance, so that instance must exist before SetText runs.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public static class Strings {

    /// <summary>
    /// The explicit numbers are what PlayerPrefs stores under "lang", so renumbering or reordering
    /// members changes which language a saved value maps to.
    /// </summary>
    public enum Language { EN = 0, TR = 1, ES = 2, PT = 3, DE = 4, FR = 5, IT = 6, RU = 7, CNS = 8, VN = 9, CNT =10, KR = 11, PL=12, JP=13, TH=14, HI=15,
        IN=16, MS=17, AR=18, CZ=19}
    private static string CurStringFileName => string.Format("strings_{0}.json", curLang.ToString().ToLower(CultureInfo.InvariantCulture));
    private static string CurLevelFileName => string.Format("levels_{0}.json", curLang.ToString().ToLower(CultureInfo.InvariantCulture));

    /// <summary>
    /// Guards BetterStreamingAssets.Initialize so it runs once, however many times Init is called.
    /// </summary>
    private static bool betterStreamingAssetsInited = false;

    /// <summary>
    /// Null until curLang is first read or set; after that the getter returns this cached value.
    /// </summary>
    private static Language? _curLang;
    /// <summary>
    /// These read GameManager.instance on every access, so they follow whatever dictionaries that
    /// instance holds at the time.
    /// </summary>
    private static GameManager.Language_Font_Dictionary fontsBold {get{return GameManager.instance.fontsBold;}}
    private static GameManager.Language_Font_Dictionary fontsRegular {get{return GameManager.instance.fontsregular;}}
    private static GameManager.Font_FontMaterial_Dictionary fontMaps {get{return GameManager.instance.fontMaps;}}
    
    public static UnityEvent LanguageChangedEvent = new UnityEvent();
    
    public static Language curLang {
        get {
            // On the first read a saved choice wins over the device language.
            if (_curLang == null)
            {
                if (PlayerPrefs.HasKey("lang"))
                {
                    _curLang = (Language)PlayerPrefs.GetInt("lang");
                    // A saved CNS is read back as CNT, so CNS never becomes current from
                    // PlayerPrefs; only assigning curLang directly selects it for the session.
                    if (_curLang == Language.CNS) {
                        _curLang = Language.CNT;
                    }
                }
                else
                {
                    // Device languages with no case here fall through to EN.
                    // SystemLanguage.ChineseSimplified is one of them, so CNS is never picked from
                    // the device.
                    switch (Application.systemLanguage)
                    {
                        case SystemLanguage.English:
                            _curLang = Language.EN;
                            break;
                        case SystemLanguage.Turkish:
                            _curLang = Language.TR;
                            break;
                        case SystemLanguage.Spanish:
                            _curLang = Language.ES;
                            break;
                        case SystemLanguage.Portuguese:
                            _curLang = Language.PT;
                            break;
                        case SystemLanguage.German:
                            _curLang = Language.DE;
                            break;
                        case SystemLanguage.French:
                            _curLang = Language.FR;
                            break;
                        case SystemLanguage.Italian:
                            _curLang = Language.IT;
                            break;
                        case SystemLanguage.Russian:
                            _curLang = Language.RU;
                            break;
                        case SystemLanguage.Vietnamese:
                            _curLang = Language.VN;
                            break;
                        case SystemLanguage.ChineseTraditional:
                            _curLang = Language.CNT;
                            break;
                        case SystemLanguage.Korean:
                            _curLang = Language.KR;
                            break;
                        case SystemLanguage.Polish:
                            _curLang = Language.PL;
                            break;
                        case SystemLanguage.Japanese:
                            _curLang = Language.JP;
                            break;
                        case SystemLanguage.Thai:
                            _curLang = Language.TH;
                            break;
                        case SystemLanguage.Indonesian:
                            _curLang = Language.IN;
                            break;
                        case SystemLanguage.Arabic:
                            _curLang = Language.AR;
                            break;
                        case SystemLanguage.Czech:
                            _curLang = Language.CZ;
                            break;
                        default:
                            _curLang = Language.EN;
                            break;
                    }
                }
            }
            // The cast cannot fail, because every branch above assigns _curLang.
            return (Language)_curLang;
        }
        set
        {
            // The value is cached and saved before Init runs, because Init builds both file names
            // from curLang. InitLevelList is called only after levels holds the new language's
            // list.
            _curLang = value;
            PlayerPrefs.SetInt("lang", (int)value);
            Strings.Init();
            
            GameManager.instance.InitLevelList();
        }
    }
    /// <summary>
    /// The first read loads both files for the current language through Init.
    /// </summary>
    public static Dictionary<string, string> cur {
        get {
            if (_cur == null)
            {
                Strings.Init();
            }
            return _cur;
        }
        
    }

    private static Dictionary<string,string> _cur = null;
    /// <summary>
    /// Filled by Init from levels_&lt;lang&gt;.json and null until Init has run.
    /// </summary>
    public static List<int> levels = null;
    /// <summary>
    /// The field's current font decides the weight: if it is one of the bold fonts, the bold font
    /// for curLang is used, otherwise the regular one. For example, a field showing the EN bold
    /// font gets fontsBold[RU] when curLang is RU.
    /// </summary>
    public static void SetText(TextMeshProUGUI textField, string text)
    {
        //set font
        var f = fontsBold.ContainsValue(textField.font) ? fontsBold[curLang] : fontsRegular[curLang];

        // if the font has a mat
        if (fontMaps.ContainsKey(f))
        {
            // A font with an entry in fontMaps is replaced by the mapped font, and Bold style is
            // set on the field.
            textField.font = fontMaps[f].font;
            textField.fontStyle = FontStyles.Bold;
        }
        else
        {
            // if the font has no mats
            if(textField.font != f)
            {
                // Assigned only when it differs, so a field that already uses the right font is
                // left alone.
                textField.font = f;
            }
        }

        // if the lang is arab fix words order, else dont
        if (curLang == Language.AR)
        {
            FixArabText(textField, text);
        }
        else
        {
            textField.text = text;
        }
    }

    /// <summary>
    /// Each call replaces both collections outright, so code still holding the old dictionary or
    /// list keeps the previous language's data.
    /// </summary>
    public static void Init() {

        if (!betterStreamingAssetsInited) {
            BetterStreamingAssets.Initialize();
            betterStreamingAssetsInited = true;
        }
        _cur = JsonConvert.DeserializeObject<Dictionary<string, string>>(BetterStreamingAssets.ReadAllText(CurStringFileName));
        levels = JsonConvert.DeserializeObject<List<int>>(BetterStreamingAssets.ReadAllText(CurLevelFileName));
    }

    private static void FixArabText(TextMeshProUGUI textField, string text)
    {
        // An earlier call leaves wrapping off; it is turned back on so the raw text wraps first.
        textField.enableWordWrapping = true;
        textField.text = text;
        // Forces layout now, so textInfo.lineInfo describes how the raw text wraps at the field's
        // current width.
        textField.ForceMeshUpdate();

        List<string> lines = new List<string>();
        for (int i = 0; i < textField.textInfo.lineInfo.Length; i++)
        {
            // Entries with no characters are skipped, so they add no empty lines.
            if (textField.textInfo.lineInfo[i].characterCount == 0) continue;

            // Each wrapped line is cut out by its first character index and count and fixed on its
            // own. Word order is corrected within a line, while the lines keep their top-to-bottom
            // order.
            var line = textField.text.Substring(textField.textInfo.lineInfo[i].firstCharacterIndex, textField.textInfo.lineInfo[i].characterCount);

            var fixedLine = ArabicFixerTool.FixLine(line);

            lines.Add(fixedLine);
        }

        // Wrapping is turned off so the fixed lines are not wrapped again.
        textField.enableWordWrapping = false;

        // Rebuilt with a newline after every line, the last one included. Two wrapped lines A and
        // B become "A'\nB'\n", where A' and B' are the fixed lines.
        textField.text = string.Empty;
        foreach (var line in lines)
        {
            textField.text += line + "\n";
        }
    }
}
