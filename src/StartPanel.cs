/*
 * Sets up the start screen. It shows the weekly panel only when the current language supports it,
 * and chooses the weekly text and disclaimer by whether an unplayed weekly remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartPanel : MonoBehaviour
{
    public GameObject weeklyAvailablePanel;
    public GameObject weeklyDisclaimer;
    public GameObject weeklyTextNormal;
    public GameObject weeklyTextCompleted;
    public Button readyButton;

    void Start()
    {
        weeklyAvailablePanel.SetActive(WeeklyManager.availableLanguages.Contains(Strings.curLang));
        
        if(WeeklyManager.HasUnplayedWeekly()) 
        {
            weeklyDisclaimer.SetActive(true);
            // ReplaceWith is called in opposite directions on the two branches, depending on
            // whether a weekly is still unplayed.
            weeklyTextCompleted.ReplaceWith(weeklyTextNormal);
        }
        else
        {
            weeklyDisclaimer.SetActive(false);
            weeklyTextNormal.ReplaceWith(weeklyTextCompleted);
        }

        readyButton.onClick.AddListener(() => {
            // Disabling the button first means later taps do not fire onClick, so the level opens
            // only once.
            readyButton.interactable = false;
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            GameManager.instance.OpenLevel(GameManager.instance.lastUnlockedLevel);
        });
    }
}
