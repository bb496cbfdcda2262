/*
 * Runs a daily gift popup. Open slides the panel in with a DOTween move and shows either the gift
 * content or a come-back message, chosen by CanOpenGift. Close slides it back to the off-screen
 * height worked out in Start. Pressing the skip button plays the opening effects, adds cost coins
 * to GameManager and saves the current time in PlayerPrefs, and CanOpenGift reads that time to
 * allow the next gift. The static isOpened flag lets LateUpdate close the popup on Escape only
 * while it is showing.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : MonoBehaviour
{
    public static GiftPanel instance;
    public static bool isOpened;
    [SerializeField] private GameObject comeBackTomorrow;
    [SerializeField] private Image bgImage;
    [SerializeField] private Sprite spriteOpened;
    [SerializeField] private Sprite spriteNormal;
    [SerializeField] private ParticleSystem particles;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject bg;
    [SerializeField] private RectTransform popUp;
    [SerializeField] private Button skipButton;
    [SerializeField] private GameObject content;
    [SerializeField] private GameObject giftUp;
    [SerializeField] private GameObject giftDown;
    [SerializeField] private TMPro.TextMeshProUGUI costTextField;

    private Tween popTween;
    private float hiddenY;

    /// <summary>
    /// Coin reward for one gift: 20 for VIP players, otherwise 10. It is read both when awarding
    /// coins and when writing the label.
    /// </summary>
    public static int cost
    {
        get
        {
            if (VIPPanel.IsVIP)
                return 20;
            else
                return 10;
        }
    }
    private void Awake()
    {
        if (instance == null) instance = this;
        skipButton.onClick.AddListener(() =>
        {
            // Disabled at once so a second press during the opening animation cannot award coins
            // twice; Open turns it back on.
            skipButton.interactable = false;
            anim.Play("giftopen");
            particles.gameObject.SetActive(true);
            GetComponent<AudioSource>().Play();
            GameManager.instance.coins += cost;
            bgImage.sprite = spriteOpened;
            SaveOpenedTime();
            this.WaitAndDo(1f, () =>
            {
                giftUp.SetActive(false);
                giftDown.SetActive(false);
            });
        });
    }
    private void Start()
    {
        isOpened = false;

        // The resting point is above the parent's top edge plus a 500-unit margin, e.g. a parent
        // 1920 tall gives 960 + 500 = 1460.
        hiddenY = transform.parent.GetComponent<RectTransform>().rect.height/2+500;

        popUp.anchoredPosition = new Vector2(0, hiddenY);

        RectTransform rt = GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;

        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        // The label is set again on each Open, so a VIP change shows in the displayed amount.
        costTextField.text = "X " + cost.ToString();
    }
    private void LateUpdate()
    {
        if (isOpened && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }
    public void Open()
    {
        isOpened = true;
        costTextField.text = "X " + cost.ToString();
        giftUp.SetActive(true);
        giftDown.SetActive(true);

        content.SetActive(CanOpenGift());
        comeBackTomorrow.SetActive(!CanOpenGift());

        skipButton.interactable = true;

        // Killing the running tween first keeps an unfinished Close slide from fighting this one;
        // Close does the same in reverse.
        popTween?.Kill();
        popTween = popUp.DOAnchorPosY(0, .5f).SetEase(Ease.OutBack, 1.05f);
        bg.SetActive(true);

        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);

        bgImage.sprite = spriteNormal;
    }
    public void Close()
    {
        isOpened = false;
        content.SetActive(false);
        popTween?.Kill();
        popTween = popUp.DOAnchorPosY(hiddenY, .5f).SetEase(Ease.InBack, 1.05f);
        bg.SetActive(false);

        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);

        anim.Play("giftclose");
    }

    private void SaveOpenedTime()
    {
        // Stored as the DateTime binary form written as a string, the format CanOpenGift parses
        // back with Convert.ToInt64.
        PlayerPrefs.SetString("lastGiftTime", DateTime.Now.ToBinary().ToString());
    }

    /// <summary>
    /// True when no time has been saved yet, or when strictly more than one day has passed: 23
    /// hours gives 0.96 days and false, 25 hours gives about 1.04 and true.
    /// </summary>
    public static bool CanOpenGift()
    {
        if (!PlayerPrefs.HasKey("lastGiftTime"))
            return true;

        DateTime lastDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastGiftTime")));
        TimeSpan timeSpan = DateTime.Now - lastDate;

        return timeSpan.TotalDays > 1;
    }
}
