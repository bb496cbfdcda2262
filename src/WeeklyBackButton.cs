/*
 * Sets up the level screen's top buttons once in Awake, depending on whether the current level is
 * a weekly one.
 */
using UnityEngine;

public class WeeklyBackButton : MonoBehaviour
{
    
    [SerializeField]
    UnityEngine.UI.Button backButton;
    [SerializeField]
    GameObject settingsButton;
    [SerializeField]
    RectTransform skipButton;
    [SerializeField]
    GameObject weeklyButton;
    [SerializeField]
    GameObject giftButton;
    [SerializeField]
    RectTransform adButton;
    [SerializeField]
    RectTransform adPos2;

    void Awake() {

        if (WeeklyManager.IsThisWeeklyLevel()) {
            settingsButton.SetActive(false);
            skipButton.gameObject.SetActive(false);
            giftButton.SetActive(false);
            weeklyButton.SetActive(false);
            // The ad button takes adPos2's anchored position.
            adButton.anchoredPosition = adPos2.anchoredPosition;
            backButton.onClick.AddListener(() => {
                AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
                // The back button leads to level 0 through GameManager.OpenLevel.
                GameManager.instance.OpenLevel(0);
            });
        }
        else {
            backButton.gameObject.SetActive(false);
            // Exactly one of the weekly and gift buttons ends up visible. The weekly button shows
            // when a weekly is unplayed or the daily gift is not ready; with no unplayed weekly
            // and a ready gift, the gift button shows instead.
            var hasWeekly = WeeklyManager.HasUnplayedWeekly() || !GameManager.DailyGiftReady();
            weeklyButton.gameObject.SetActive(hasWeekly);
            giftButton.gameObject.SetActive(!hasWeekly);
        }

    }
}
