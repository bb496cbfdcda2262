/*
 * Runs a slide-in hint popup. The first open charges the hint cost, and this panel instance can
 * then be reopened for free. If coins fall short on that first open, the rewarded-ad panel opens
 * instead. Static isOpened lets LateUpdate close the popup on Escape.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class ShowHintPanel : MonoBehaviour
{
    public static bool isOpened;
    /// <summary>
    /// Checks run in order and the first match wins, so a VIP during a 50% sale pays 15, not 12;
    /// without VIP or any sale the price is 25.
    /// </summary>
    public static int cost
    {
        get
        {
            if (VIPPanel.IsVIP || GameManager.IsTempVIP())
            {
                return 15;
            }
            else if (GameManager.IsTemp50Sale())
            {
                return 12;
            }
            else if (GameManager.IsTemp20Sale())
            {
                return 20;
            }
            else if (GameManager.IsTemp10Sale())
            {
                return 22;
            }
            else
            {
                return 25;
            }
        }
    }
    [SerializeField] private GameObject bg;
    [SerializeField] private RectTransform popUp;

    private Tween popTween;
    public static ShowHintPanel instance;
    private float hiddenX;
    /// <summary>
    /// Set after the first successful charge and never cleared here, so later opens skip both the
    /// coin check and the deduction.
    /// </summary>
    bool alreadyOpened = false;

    void Awake()
    {
        // The first panel to wake keeps the static slot; later instances do not replace it.
        if(instance == null) 
        {
            instance = this;
        }
    }

    void LateUpdate()
    {
        if (isOpened && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    void Start()
    {
        isOpened = false;
        // Parks the popup off the right edge: a 1080-wide parent gives 540 + 500 = 1040.
        hiddenX = transform.parent.GetComponent<RectTransform>().rect.width / 2 + 500;
        popUp.anchoredPosition = new Vector2(hiddenX, 0);

        // Stretches this panel to fill its parent exactly.
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
    }

    public void Open()
    {
        if(!alreadyOpened) 
        {
            if(GameManager.instance.coins < cost) 
            {
                AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
                WatchAdPanel.instance.Open(WatchAdPanel.Source.c_rewarded_shop_close);
                return;
            }
        }
        
        isOpened = true;

        if(!alreadyOpened) 
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.getCouns);
            // Cost is read again at charge time, so it reflects the current VIP and sale state.
            GameManager.instance.coins -= ShowHintPanel.cost;
            alreadyOpened = true;
        }
        
        // Kills the running tween so a quick Close then Open does not leave two animations
        // fighting over the position.
        popTween?.Kill();

        // Slides in over 0.3 seconds with a slight overshoot at the end.
        popTween = popUp.DOAnchorPosX(0f, 300 / 1000.0f).SetEase(Ease.OutBack, 1.05f);
        bg.SetActive(true);
        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
    }

    public void Close()
    {
        isOpened = false;
        
        popTween?.Kill();

        popTween = popUp.DOAnchorPosX(hiddenX, 300 / 1000.0f).SetEase(Ease.OutBack, 1.05f);
        bg.SetActive(false);
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
    }
}
