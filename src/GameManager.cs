using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the game: keeps coins and level progress, and shows one thing at a time in the
/// content area (a level, the settings, the shop or the prize wheel) or the levels panel.
/// </summary>
public class GameManager : MonoBehaviour
{
    [Serializable]
    public class Language_Font_Dictionary : Dictionary<Strings.Language, TMP_FontAsset> { }

    [Serializable]
    public class FontMaterial
    {
        public TMP_FontAsset font;
    }

    [Serializable]
    public class Font_FontMaterial_Dictionary : Dictionary<TMP_FontAsset, FontMaterial> { }

    public enum RewardedType { normal, wheel }

    public static GameManager instance;

    public AutoDestroySelf correctPrefab;
    public AutoDestroySelf wrongPrefab;
    public Language_Font_Dictionary fontsBold = new Language_Font_Dictionary();
    public Language_Font_Dictionary fontsregular = new Language_Font_Dictionary();
    public Font_FontMaterial_Dictionary fontMaps = new Font_FontMaterial_Dictionary();

    [Header("Scene")]
    [SerializeField] private TextMeshProUGUI coinsTextField;
    [SerializeField] private Transform content;
    [SerializeField] private GameObject startPanel;
    [SerializeField] private GameObject levelsPanel;
    [SerializeField] private Transform levelList;
    /// <summary>
    /// Each named "Level" + its number in the levels file, e.g. "Level107".
    /// </summary>
    [Header("Prefabs")]
    [SerializeField] private List<GameObject> levelPrefabs = new List<GameObject>();
    /// <summary>
    /// A Button whose first child holds its TextMeshProUGUI label.
    /// </summary>
    [SerializeField] private Button levelButtonPrefab;
    [SerializeField] private SettingsPanel settingsPanelPrefab;
    [SerializeField] private ShopPanel shopPanelPrefab;
    [SerializeField] private WheelPanel wheelPanelPrefab;

    private const int rewardedCoins = 25;

    public static DeviceOrientation orientation => Input.deviceOrientation;

    public int coins
    {
        get { return PlayerPrefs.GetInt("coins", 0); }
        set
        {
            PlayerPrefs.SetInt("coins", value);
            coinsTextField.text = value.ToString();
        }
    }

    /// <summary>
    /// An index into Strings.levels, not the level's number.
    /// </summary>
    public int currentLevel
    {
        get { return PlayerPrefs.GetInt("currentLevel", 0); }
        set { PlayerPrefs.SetInt("currentLevel", value); }
    }

    public int lastUnlockedLevel
    {
        get { return PlayerPrefs.GetInt("lastUnlockedLevel", 0); }
        set { PlayerPrefs.SetInt("lastUnlockedLevel", value); }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        VIPPanel.SetSubscriptionDataOffline();
        VIPPanel.SetSubscriptionData();
        coinsTextField.text = coins.ToString();
        Strings.Init();
        InitLevelList();
        startPanel.SetActive(true);
        levelsPanel.SetActive(false);
    }

    /// <summary>
    /// Past the last level of the language the level list opens instead.
    /// </summary>
    public void OpenLevel(int i)
    {
        if (i >= Strings.levels.Count)
        {
            OpenLevelsPanel();
            return;
        }
        // Leaving the shop without buying shows an interstitial, unless ads are off.
        if (ShopPanel.shopOpenedShowAd)
        {
            ShopPanel.shopOpenedShowAd = false;
            if (!ShopPanel.dontShowAds)
                Ads.ShowInterstitial();
        }
        currentLevel = i;
        ShowInContent(levelPrefabs.Find(prefab => prefab.name == "Level" + Strings.levels[i]));
    }

    public void SkipLevel()
    {
        lastUnlockedLevel = Math.Max(lastUnlockedLevel, currentLevel + 1);
        OpenLevel(currentLevel + 1);
    }

    /// <summary>
    /// Called when a level's correct mark goes: the next level unlocks and the prize wheel shows;
    /// the wheel's skip or spin opens the next level.
    /// </summary>
    public void WinLevel()
    {
        lastUnlockedLevel = Math.Max(lastUnlockedLevel, currentLevel + 1);
        if (WeeklyManager.IsThisWeeklyLevel())
            WeeklyManager.SetWeeklyPlayed();
        ShowInContent(wheelPanelPrefab.gameObject);
    }

    public void OpenSettingsPanel()
    {
        ShowInContent(settingsPanelPrefab.gameObject);
    }

    public void OpenShopPanel()
    {
        ShowInContent(shopPanelPrefab.gameObject);
    }

    public void OpenLevelsPanel()
    {
        ClearContent();
        InitLevelList();
        startPanel.SetActive(false);
        levelsPanel.SetActive(true);
    }

    /// <summary>
    /// One button per level of the current language; those past lastUnlockedLevel are locked.
    /// </summary>
    public void InitLevelList()
    {
        for (int c = 0; c < levelList.childCount; c++)
            Destroy(levelList.GetChild(c).gameObject);

        int unlocked = lastUnlockedLevel;
        for (int i = 0; i < Strings.levels.Count; i++)
        {
            int level = i;
            Button button = Instantiate(levelButtonPrefab, levelList);
            button.name = levelButtonPrefab.name + i;
            // Numbered like the level title, from the index.
            button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = i.ToString();
            button.interactable = i <= unlocked;
            button.onClick.AddListener(() =>
            {
                AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
                OpenLevel(level);
            });
        }
    }

    public void ShowRewarded(RewardedType type)
    {
        Ads.ShowRewarded(type.ToString(), () =>
        {
            if (type == RewardedType.normal)
                coins += rewardedCoins;
            else
                WheelPanel.instance.Spin();
        });
    }

    public bool IsRewardedReady()
    {
        return Ads.IsRewardedReady();
    }

    public static bool IsTempVIP() => PlayerPrefsExtended.GetDateTime("temp_vip_until", DateTime.MinValue) > DateTime.Now;
    public static bool IsTemp50Sale() => PlayerPrefsExtended.GetDateTime("hint_sale50_until", DateTime.MinValue) > DateTime.Now;
    public static bool IsTemp20Sale() => PlayerPrefsExtended.GetDateTime("hint_sale20_until", DateTime.MinValue) > DateTime.Now;
    public static bool IsTemp10Sale() => PlayerPrefsExtended.GetDateTime("hint_sale10_until", DateTime.MinValue) > DateTime.Now;

    public static bool DailyGiftReady() => GiftPanel.CanOpenGift();

    /// <summary>
    /// Replaces what the content area shows with a fresh clone, so its Awake and Start run again.
    /// </summary>
    private void ShowInContent(GameObject prefab)
    {
        ClearContent();
        startPanel.SetActive(false);
        levelsPanel.SetActive(false);
        Instantiate(prefab, content).name = prefab.name;
    }

    private void ClearContent()
    {
        for (int c = 0; c < content.childCount; c++)
            Destroy(content.GetChild(c).gameObject);
    }
}
