/*
 * Wires the top bar's settings, levels and watch-ad buttons at Start. Each one plays the click
 * sound before it acts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TopPanel : MonoBehaviour
{
    public Button settingsButton;
    public Button levelsButton;
    public Button watchAdButton;
    // Start is called before the first frame update
    void Start()
    {
        settingsButton.onClick.AddListener(() => 
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            GameManager.instance.OpenSettingsPanel();
        });

        levelsButton.onClick.AddListener(() => 
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            // During a weekly level the levels button loads the WeeklyLevels scene instead of
            // opening the regular levels panel.
            if (WeeklyManager.IsThisWeeklyLevel()) {
                SceneManager.LoadSceneAsync("WeeklyLevels");
            }
            else
                GameManager.instance.OpenLevelsPanel();
        });

        watchAdButton.onClick.AddListener(() => 
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            // The ad panel is told it was opened from this source.
            WatchAdPanel.instance.Open(WatchAdPanel.Source.c_rewarded_shop_close);
        });
    }

}
