/*
 * Runs a slide-up popup for skipping the current level for coins: 50 normally, 25 for VIP or
 * temporary VIP. Open checks the balance and sends players who are short to the rewarded-ad panel.
 * The skip button deducts the cost, hides the popup at once and asks GameManager to skip the
 * level.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class SkipLevelPanel : MonoBehaviour
{
    public static bool isOpened;
    public static int cost
    {
        get
        {
            if (VIPPanel.IsVIP || GameManager.IsTempVIP())
            {
                return 25;
            }
            else
            {
                return 50;
            }
        }
    }
    [SerializeField] private GameObject bg;
    [SerializeField] private RectTransform popUp;
    [SerializeField] private Button skipButton;
    [SerializeField] TextMeshProUGUI costTextField;

    private Tween popTween;
    public static SkipLevelPanel instance;
    private float hiddenY;

    void Awake()
    {
        if(instance == null) 
        {
            instance = this;
        }

        // Cost is read at click time. The popup jumps to -1500 instead of animating to hiddenY,
        // and it is hidden before SkipLevel runs.
        skipButton.onClick.AddListener(() => 
        {
            isOpened = false;
            GameManager.instance.coins -= SkipLevelPanel.cost;
            popTween?.Kill();
            popUp.anchoredPosition = Vector2.up * -1500;
            bg.SetActive(false);
            GameManager.instance.SkipLevel();
        });
    }

    void Start()
    {
        isOpened = false;
        // Parks the popup below the bottom edge: a 1920-high parent gives -960 - 500 = -1460.
        hiddenY = -transform.parent.GetComponent<RectTransform>().rect.height / 2 - 500;
        popUp.anchoredPosition = new Vector2(0, hiddenY);

        RectTransform rt = GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        // The label is set again on each Open, so a VIP change shows in the displayed price.
        costTextField.text = "X" + cost;
    }

    void LateUpdate()
    {
        if (isOpened && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public void Open()
    {
        // With fewer coins than the current cost, the popup stays closed and the rewarded-ad panel
        // opens.
        if(GameManager.instance.coins < cost) 
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            WatchAdPanel.instance.Open(WatchAdPanel.Source.c_rewarded_shop_close);
            return;
        }

        isOpened = true;
        costTextField.text = "X" + cost;

        popTween?.Kill();

        popTween = popUp.DOAnchorPosY(0f, 300 / 1000.0f).SetEase(Ease.OutBack, 1.05f);
        bg.SetActive(true);
        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
    }

    public void Close()
    {
        isOpened = false;
        
        popTween?.Kill();

        // Animates back down to the spot computed in Start over 0.3 seconds.
        popTween = popUp.DOAnchorPosY(hiddenY, 300 / 1000.0f).SetEase(Ease.OutBack, 1.05f);
        bg.SetActive(false);
        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
    }
}
