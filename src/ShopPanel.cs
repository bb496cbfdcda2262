/*
 * Runs the shop screen. It stores the remove-ads purchase in PlayerPrefs, adds bought coins to
 * GameManager and reports each recognized purchase to an attribution tracker through a token
 * table. It also grants the same one-time Facebook and Instagram follow bonuses as the settings
 * screen, using the same keys and resume flow. Static members let other code ask whether ads
 * should be suppressed and listen for ad removal. shopOpenedShowAd is raised when the shop starts
 * and cleared by any purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Networking;


public class ShopPanel : MonoBehaviour
{
    public enum PurchaseType { RemoveAds, Coins250, Coins500, Coins1000, Coins2500 }

    [SerializeField] private GameObject facebookBonusIcon;
    [SerializeField] private GameObject instagramkBonusIcon;
    [SerializeField] private Button vipButton;
    [SerializeField] private Button removeAdsButton;
    [SerializeField] private Button offerwallButtun;
    [SerializeField] private TextMeshProUGUI removeAdsTextField;
    [SerializeField] private VIPPanel VIPPanel;
    [SerializeField] private GameObject offerwallButton;

    private bool faceClicked = false;
    private bool instaClicked = false;
    bool leftApp = false;
    
    /// <summary>
    /// Every PurchaseType value has an entry, so the indexer in ReportPurchaseToAdjust finds a
    /// token for any enum value it is given.
    /// </summary>
    private Dictionary<PurchaseType, string> adjustPurchaseIds = new Dictionary<PurchaseType, string>
    {
        { PurchaseType.Coins1000, "ADJUST_TOKEN_COINS_1000" },
        { PurchaseType.Coins250, "ADJUST_TOKEN_COINS_250" },
        { PurchaseType.Coins2500, "ADJUST_TOKEN_COINS_2500" },
        { PurchaseType.Coins500, "ADJUST_TOKEN_COINS_500" },
        { PurchaseType.RemoveAds, "ADJUST_TOKEN_REMOVE_ADS" },
    };

    public static UnityEvent AdsRemovedEvent = new UnityEvent();
    public static bool shopOpenedShowAd = false;

    /// <summary>
    /// Only a stored 1 counts as bought; a missing key defaults to 0.
    /// </summary>
    public static bool removeAdsBought => PlayerPrefs.GetInt("AdsRemoved", 0) == 1;
    /// <summary>
    /// Ads are suppressed if any one of remove-ads, permanent VIP or temporary VIP holds.
    /// </summary>
    public static bool dontShowAds => removeAdsBought || VIPPanel.IsVIP || GameManager.IsTempVIP();

    void Awake()
    {
        
    }

    void Start()
    {
        // These keys are shared with the settings screen, so claiming a bonus there also hides its
        // icon here.
        if (PlayerPrefs.HasKey("facebookClaimed"))
        {
            facebookBonusIcon.SetActive(false);
        }
        
        if (PlayerPrefs.HasKey("instagramClaimed"))
        {
            instagramkBonusIcon.SetActive(false);
        }

        if (removeAdsBought)
        {
            removeAdsButton.interactable = false;
            Strings.SetText(removeAdsTextField, Strings.cur["shop_purchased"]);
        }
        if(VIPPanel.IsVIP) 
        {
            vipButton.interactable = false;
        }

        // Disables the VIP button if VIP is bought while this shop is showing; the check above
        // covers VIP bought earlier.
        VIPPanel.PurchasedEvent.AddListener(() => vipButton.interactable = false);

        shopOpenedShowAd = true;
    }

    public void PlayClickSound() 
    {
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
    }
    
    public void OpenVIPPanel()  
    {
        VIPPanel.instance.Open();
    }

    public void Close()
    {
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
        GameManager.instance.OpenLevel(GameManager.instance.currentLevel);
    }

    /// <summary>
    /// The flag is saved before listeners are invoked, so any listener that reads removeAdsBought
    /// or dontShowAds already sees true.
    /// </summary>
    public void PurchasedRemoveAds()
    {
        PlayerPrefs.SetInt("AdsRemoved", 1);
        removeAdsButton.interactable = false;
        Strings.SetText(removeAdsTextField, Strings.cur["shop_purchased"]);
        AdsRemovedEvent?.Invoke();
        shopOpenedShowAd = false;
        ReportPurchaseToAdjust(PurchaseType.RemoveAds);
    }

    /// <summary>
    /// The amount picks the enum by name: 500 gives "Coins500", which parses and is reported; an
    /// amount such as 300 has no matching member, so the coins are still added but nothing is
    /// reported.
    /// </summary>
    public void PurchaseCoins(int coins)
    {
        GameManager.instance.coins += coins;
        shopOpenedShowAd = false;
        if (System.Enum.TryParse("Coins" + coins, out PurchaseType purchaseType))
            ReportPurchaseToAdjust(purchaseType);
    }

    public void ReportPurchaseToAdjust(PurchaseType purchaseType)
    {
        Attribution.TrackPurchase(adjustPurchaseIds[purchaseType]);
    }

    /// <summary>
    /// Same app-then-web fallback as the settings screen: the web page opens only if no pause
    /// happened within one second.
    /// </summary>
    public void OpenFacebook() 
    {
        faceClicked = true;
        leftApp = false;
        Application.OpenURL("fb://page/000000000000000");
        
        this.WaitAndDo(1f, () => 
        {
            if(!leftApp)
                Application.OpenURL("https://www.facebook.com/examplestudiogames");
        });
    }
    public void OpenInstagram() 
    {
        instaClicked = true;
        leftApp = false;
        Application.OpenURL("instagram://user?username=examplestudiogames");
        
        this.WaitAndDo(1f, () => 
        {
            if(!leftApp)
                Application.OpenURL("https://www.instagram.com/examplestudiogames/");
        });
    }

    /// <summary>
    /// Only Facebook and Instagram are handled here, tested in that order, each paying 50 coins
    /// once per stored key.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        leftApp = true;

        if(!pause)
        {
            if(faceClicked) 
            {
                faceClicked = false;

                if (!PlayerPrefs.HasKey("facebookClaimed"))
                {
                    GameManager.instance.coins += 50;
                    PlayerPrefs.SetInt("facebookClaimed", 1);
                    facebookBonusIcon.SetActive(false);
                }
            }
            else if (instaClicked) 
            {
                instaClicked = false;

                if (!PlayerPrefs.HasKey("instagramClaimed"))
                {
                    GameManager.instance.coins += 50;
                    PlayerPrefs.SetInt("instagramClaimed", 1);
                    instagramkBonusIcon.SetActive(false);
                }
            }
        }
    }
}
