/*
 * Popup that offers a rewarded ad. Open slides it up from below its parent and records the source,
 * and Close slides it back down. The skip button hides it instantly and asks GameManager to show a
 * normal rewarded ad. The static isOpened flag tracks whether it is visible, so Escape can close
 * it in LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class WatchAdPanel : MonoBehaviour
{
    public static bool isOpened;
    public enum Source {
        c_rewarded_shop_close,
        c_rewarded_play_screen,
        c_rewarded_end_screen
    }
    [SerializeField]
    private GameObject bg;
    [SerializeField]
    private RectTransform popUp;
    [SerializeField]
    private Button skipButton;
    private Tween popTween;
    public static WatchAdPanel instance;

    private float hiddenY;

    private Source source;
    void Awake() {
        if (instance == null) {
            instance = this;
        }

        // Unlike Close, this snaps the popup to hiddenY with no tween and plays no sound before
        // handing off to the ad.
        skipButton.onClick.AddListener(() => {
            isOpened = false;
            popTween?.Kill();
            popUp.anchoredPosition = Vector2.up * hiddenY;
            bg.SetActive(false);

            GameManager.instance.ShowRewarded(GameManager.RewardedType.normal);
        });
        isOpened = false;
    }

    void Start() {

        // Hidden below the parent: with a parent 1920 tall, hiddenY is -960 - 500 = -1460.
        hiddenY = -this.transform.parent.GetComponent<RectTransform>().rect.height / 2 - 500;
        popUp.anchoredPosition = new Vector2(0, hiddenY);

        var rect = this.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }

    void LateUpdate() {
        if (isOpened) {
            // Checked only while open, so Escape pressed at other times does not replay the close
            // sounds.
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Close();
            }
        }
    }

    public void Open(Source source) {
        this.source = source;
        isOpened = true;
        popTween?.Kill();
        popTween = popUp.DOAnchorPosY(0, .3f).SetEase(Ease.OutBack, 1.05f);
        bg.SetActive(true);

        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
    }

    
    public void Close() {
        isOpened = false;
        popTween?.Kill();
        popTween = popUp.DOAnchorPosY(hiddenY, .3f).SetEase(Ease.InBack, 1.05f);
        bg.SetActive(false);

        AudioManager.instance.PlaySound(AudioManager.SoundType.swish);
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);

    }
}
