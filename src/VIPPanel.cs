/*
 * Manages the VIP subscription popup and the static IsVIP flag. Subscription state comes from
 * Billing, whose expiry is also saved to PlayerPrefs, or from that saved expiry when offline.
 * Whenever VIP is found, ShopPanel.AdsRemovedEvent is raised. The popup slides between a hidden
 * spot above its parent and the centre using DOTween, and a purchase grants VIP and coins and then
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System;

public class VIPPanel : MonoBehaviour
{
    public string productId; 
    public TextMeshProUGUI priceTextField;
    public TextMeshProUGUI dislaimerTextField;
    public Button privacyPolicyButton;
    public Button termsOfUseButton;
    
    [SerializeField]
    private GameObject bg;
    [SerializeField]
    private RectTransform popUp;
    private Tween popTween;
    /// <summary>
    /// Set by the first VIPPanel to wake. SetSubscriptionData reads this instance's productId, so
    /// it needs the instance to exist.
    /// </summary>
    public static VIPPanel instance;

    public static bool IsVIP;

    private float hiddenY;

    public UnityEngine.Events.UnityEvent PurchasedEvent = new UnityEngine.Events.UnityEvent();

    public static void SetSubscriptionDataOffline() {
        IsVIP = IsSubscriptedOffline();
        if (IsVIP) {
            ShopPanel.AdsRemovedEvent?.Invoke();
        }
    }

    public static void SetSubscriptionData() {
        // A null expiry leaves both IsVIP and the saved time unchanged.
        var expiry = Billing.GetSubscriptionExpiry(instance.productId);
        if (expiry != null) {
            SaveExpireTime(expiry.Value);
            // Compared against local time. The value saved just above is what
            // SetSubscriptionDataOffline checks later.
            IsVIP = expiry.Value > DateTime.Now;
            if (IsVIP) {
                ShopPanel.AdsRemovedEvent?.Invoke();
            }
        }
    }

    private void Awake() {
        if
        (instance == null) {
            instance = this;
        }
    }
    
    public void OnPurchase() {
        IsVIP = true;
        GameManager.instance.coins += 100;
        PurchasedEvent?.Invoke();
        ShopPanel.AdsRemovedEvent?.Invoke();
        Close();
    }

    void Start() {

        // Parks the popup above the parent: with a parent 1920 tall, hiddenY is 960 + 1000 = 1960.
        hiddenY = this.transform.parent.GetComponent<RectTransform>().rect.height / 2 + 1000;
        popUp.anchoredPosition = new Vector2(0, hiddenY);

        var rect = this.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        // Stretches the panel over its parent exactly.
        rect.offsetMax = Vector2.zero;

        privacyPolicyButton.onClick.AddListener(() => {
            Application.OpenURL("https://studio.example/privacy.html");
        });
        termsOfUseButton.onClick.AddListener(() => {
           Application.OpenURL("https://studio.example/terms.html");
        });
    }

    public void Open() {
      
        // Killing the running tween first keeps an Open and a Close from moving the popup at the
        // same time.
        popTween?.Kill();
        popTween = popUp.DOAnchorPosY(0, .3f).SetEase(Ease.OutBack, 1.05f);
        bg.SetActive(true);

        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
    }

    public void Close() {
        
        popTween?.Kill();
        popTween = popUp.DOAnchorPosY(hiddenY, .3f).SetEase(Ease.InBack, 1.05f);
        // The background hides at once, while the popup is still sliding out.
        bg.SetActive(false);

        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
    }
    
    private static void SaveExpireTime(DateTime expirationDate) {
        // ToBinary keeps the DateTime's Kind along with its ticks, and FromBinary in
        // IsSubscriptedOffline restores both.
        PlayerPrefs.SetString("subscriptionExpirationTime", expirationDate.ToBinary().ToString());
    }

    private static bool IsSubscriptedOffline() {
        Debug.Log("-----CHECKING SUB OFFLINE");
        if (!PlayerPrefs.HasKey("subscriptionExpirationTime")) {
            Debug.Log("-----NO DATA FOUND OFFLINE");
            return false;
        }
        else {
            // Convert.ToInt64 throws if the stored string is not a number.
            var exp = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("subscriptionExpirationTime")));
            var diff = exp - DateTime.Now;

            // An expiry exactly equal to now counts as expired.
            if (diff.TotalSeconds > 0) {
                Debug.Log("-----OFFLINE SUB FOUND! EXP DATE:" + exp.ToString());
                return true;
            }
            else {
                Debug.Log("-----OFFLINE SUB EXPIRED! EXP DATE:" + exp.ToString());
                return false;
            }
        }
    }
}
