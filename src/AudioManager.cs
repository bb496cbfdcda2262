using UnityEngine;

/// <summary>
/// Plays the sound effects and the music, following the saved sound and music switches.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum SoundType { buttonClick, swish, getCouns }

    public static AudioManager instance;

    [SerializeField] private AudioSource effectsSource;
    [SerializeField] private AudioSource musicSource;
    /// <summary>
    /// One clip per SoundType, in enum order.
    /// </summary>
    [SerializeField] private AudioClip[] soundClips;
    [SerializeField] private AudioClip snapClip;

    /// <summary>
    /// Both switches default to on when never saved.
    /// </summary>
    public bool SoundOn => PlayerPrefs.GetInt("sound_on", 1) == 1;
    public bool MusicOn => PlayerPrefs.GetInt("music_on", 1) == 1;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (MusicOn)
            musicSource.Play();
    }

    public void PlaySound(SoundType type)
    {
        Play(soundClips[(int)type]);
    }

    public void Play(AudioClip clip)
    {
        if (SoundOn)
            effectsSource.PlayOneShot(clip);
    }

    public static void PlaySnap()
    {
        instance.Play(instance.snapClip);
    }

    public void SetSoundOn(bool on)
    {
        PlayerPrefs.SetInt("sound_on", on ? 1 : 0);
    }

    public void SetMusicOn(bool on)
    {
        PlayerPrefs.SetInt("music_on", on ? 1 : 0);
        if (on)
            musicSource.Play();
        else
            musicSource.Stop();
    }
}
