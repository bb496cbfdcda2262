/*
 * Drives the settings screen: it keeps paired on/off buttons for sound, music and notifications in
 * step with stored state, opens web pages, email and the share sheet, and grants one-time coin
 * bonuses for following on Facebook, Instagram or sharing. An outbound action sets a flag and
 * clears leftApp. OnApplicationPause then marks that the app was left and, on resume, pays the
 * matching bonus once, recording it in PlayerPrefs. Awake reads those same keys to hide icons for
 * bonuses already claimed, so it needs AudioManager.instance to exist beforehand.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;

public class SettingsPanel : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private GameObject otherGamesButton;
    [SerializeField] private Button soundOnButton;
    [SerializeField] private Button soundOffButton;
    [SerializeField] private Button musicOnButton;
    [SerializeField] private Button musicOffButton;
    [SerializeField] private Button notificationOnButton;
    [SerializeField] private Button notificationOffButton;
    [SerializeField] private GameObject facebookBonusIcon;
    [SerializeField] private GameObject instagramkBonusIcon;
    [SerializeField] private GameObject shareBonusIcon;
    [SerializeField] private TextMeshProUGUI languageValueTextField;
    public Button privacyPolicyButton;
    public Button termsOfUseButton;
    [Header("Prefabs")]
    [SerializeField] private Sprite onButtonEnabledSprite;
    [SerializeField] private Sprite onButtonDisabledSprite;
    [SerializeField] private Sprite offButtonEnabledSprite;
    [SerializeField] private Sprite offButtonDisabledSprite;

    /// <summary>
    /// Each flag records which outbound action was started last, so the next resume knows which
    /// bonus to pay; the flag is cleared once it has been handled.
    /// </summary>
    private bool faceClicked = false;
    private bool instaClicked = false;
    private bool shareClicked = false;
    /// <summary>
    /// Cleared just before an app link is tried and set by any pause, so the delayed fallback can
    /// tell whether the native app took over.
    /// </summary>
    bool leftApp = false;
    /// <summary>
    /// A missing key defaults to 1, so notifications count as on until the player turns them off;
    /// any stored value other than 1 reads as off.
    /// </summary>
    public static bool IsNotificationsOn => PlayerPrefs.GetInt("notifications_on", 1) == 1;

    void Awake()
    {
        // Each setting is shown as a pair where the chosen button gets an enabled sprite and its
        // partner a disabled one, so exactly one button per pair looks selected.
        soundOnButton.image.sprite = AudioManager.instance.SoundOn ? onButtonEnabledSprite : onButtonDisabledSprite;
        soundOffButton.image.sprite = AudioManager.instance.SoundOn ? offButtonDisabledSprite : offButtonEnabledSprite;
        musicOnButton.image.sprite = AudioManager.instance.MusicOn ? onButtonEnabledSprite : onButtonDisabledSprite;
        musicOffButton.image.sprite = AudioManager.instance.MusicOn ? offButtonDisabledSprite : offButtonEnabledSprite;
        notificationOnButton.image.sprite = IsNotificationsOn ? onButtonEnabledSprite : onButtonDisabledSprite;
        notificationOffButton.image.sprite = IsNotificationsOn ? offButtonDisabledSprite : offButtonEnabledSprite;

        // Each audio listener requests the click sound before changing the setting, then repaints
        // both buttons of its pair to match.
        soundOnButton.onClick.AddListener(() => 
        { 
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick); 
            AudioManager.instance.SetSoundOn(true); 
            soundOnButton.image.sprite = onButtonEnabledSprite;
            soundOffButton.image.sprite = offButtonDisabledSprite;
        });
        soundOffButton.onClick.AddListener(() =>
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            AudioManager.instance.SetSoundOn(false);
            soundOnButton.image.sprite = onButtonDisabledSprite;
            soundOffButton.image.sprite = offButtonEnabledSprite;
        });
        musicOnButton.onClick.AddListener(() =>
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick); 
            AudioManager.instance.SetMusicOn(true);
            musicOnButton.image.sprite = onButtonEnabledSprite;
            musicOffButton.image.sprite = offButtonDisabledSprite;
        });
        musicOffButton.onClick.AddListener(() =>
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            AudioManager.instance.SetMusicOn(false);
            musicOnButton.image.sprite = onButtonDisabledSprite;
            musicOffButton.image.sprite = offButtonEnabledSprite;
        });
        // Notification buttons only write the preference; other code reads it through
        // IsNotificationsOn.
        notificationOnButton.onClick.AddListener(() =>
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            PlayerPrefs.SetInt("notifications_on", 1);
            notificationOnButton.image.sprite = onButtonEnabledSprite;
            notificationOffButton.image.sprite = offButtonDisabledSprite;
        });
        notificationOffButton.onClick.AddListener(() =>
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            PlayerPrefs.SetInt("notifications_on", 0);
            notificationOnButton.image.sprite = onButtonDisabledSprite;
            notificationOffButton.image.sprite = offButtonEnabledSprite;
        });

        // HasKey tests presence only, so any stored value marks a bonus as claimed and hides its
        // icon.
        if (PlayerPrefs.HasKey("facebookClaimed"))
        {
            facebookBonusIcon.SetActive(false);
        }
        
        if (PlayerPrefs.HasKey("instagramClaimed"))
        {
            instagramkBonusIcon.SetActive(false);
        }
        
        if (PlayerPrefs.HasKey("shareClaimed"))
        {
            shareBonusIcon.SetActive(false);
        }

        // The label always shows the "settings_english" entry of the current string table.
        Strings.SetText(languageValueTextField, Strings.cur["settings_english"]);
        privacyPolicyButton.onClick.AddListener(() =>
        {
            Application.OpenURL("https://studio.example/privacy.html");
        });
        termsOfUseButton.onClick.AddListener(() =>
        {
            Application.OpenURL("https://studio.example/terms.html");
        });
    }

    public void OpenOtherGames()
    {
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
        // The scene load is started asynchronously and this method returns without waiting for it.
        SceneManager.LoadSceneAsync("OtherGames");
    }
    /// <summary>
    /// Tries the native app link first; if that app opens, Unity pauses and OnApplicationPause sets
    /// leftApp, so after one second the web fallback is skipped; with no pause the browser page
    /// opens instead.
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
    /// There is no fallback here; the bonus depends only on the app pausing and resuming while
    /// shareClicked is set.
    /// </summary>
    public void Share()
    {
        shareClicked = true;
        leftApp = false;
        string url = "https://share.example/brain-test";
        // The link fills the first placeholder of the localized share template.
        new NativeShare().SetText(string.Format(Strings.cur["settings_share_text"], url))                
                .SetTitle($"Brain Test")                
                .Share();
    }

    public void Close()
    {
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
        GameManager.instance.OpenLevel(GameManager.instance.currentLevel);
    }
    /// <summary>
    /// Builds a mailto link whose body template receives device model, operating system and app
    /// version as its first three format arguments.
    /// </summary>
    public void SendEmail() 
    {
        AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            
        
        string email = "feedback@studio.example";
        string subject = MyEscapeURL($"FEEDBACK/SUGGESTION for BRAIN TEST");
        string body = MyEscapeURL(string.Format(Strings.cur["settings_email_text"], SystemInfo.deviceModel, SystemInfo.operatingSystem, Application.version));
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        
    }
    /// <summary>
    /// EscapeUriString percent-encodes characters that are not allowed in a URI, so a space becomes
    /// %20.
    /// </summary>
    private string MyEscapeURL (string url)
    {
        return System.Uri.EscapeUriString(url);
    }

    /// <summary>
    /// Every pause or resume sets leftApp, which cancels a pending web fallback. On resume the
    /// flags are tested in order Facebook, Instagram, share, and only the first one that is set is
    /// handled, so a second set flag waits for a later resume. Each bonus (50, 50 and 25 coins) is
    /// paid only while its key is absent, then the key is stored so the reward cannot repeat across
    /// sessions.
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
            else if (shareClicked)
            {
                shareClicked = false;

                if (!PlayerPrefs.HasKey("shareClaimed"))
                {
                    GameManager.instance.coins += 25;
                    PlayerPrefs.SetInt("shareClaimed", 1);
                    shareBonusIcon.SetActive(false);
                }
            }  
        }
    }
}
