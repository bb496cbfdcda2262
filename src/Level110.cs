/*
 * Ends the level with the correct prefab once the player has held glass1Btn down and kept moving
 * the pointer for more than timerMax seconds in total. Press and release toggle glass1Pressing,
 * and release also zeroes the timer. Update does the measuring and sets over on success, so later
 * frames return at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Level110 : MonoBehaviour
{
    public ButtonExtended glass1Btn;
    public float mousePosThreshold = 3;

    bool glass1Pressing;
    bool glass1Done;

    Vector2 lastMousePos = Vector2.zero;
    float glass1Timer = 0;
    float timerMax = 2;

    public Image bebe;
    public GameObject gozyasi;
    public Sprite bebeSmile;
    public GameObject gaz;
    public AudioClip smileSound;

    bool over;

    private void Start()
    {
        glass1Btn.onPress.AddListener(() =>
        {
            glass1Pressing = true;
        });

        glass1Btn.onRelease.AddListener(() =>
        {
            glass1Timer = 0;
            glass1Pressing = false;
        });
    }

    private void Update()
    {
        if (over)
        {
            return;
        }

        var mousePos = (Vector2)Input.mousePosition;
        if (!glass1Done)
        {
            if (glass1Pressing)
            {
                // Only frames where the pointer moved more than mousePosThreshold pixels since the
                // previous frame add time; still frames neither add nor reset it. With the
                // defaults, more than two seconds of moving frames are needed.
                if (Mathf.Abs((mousePos - lastMousePos).magnitude) > mousePosThreshold)
                {
                    glass1Timer += Time.deltaTime;
                    if (glass1Timer > timerMax)
                    {
                        glass1Done = true;
                        bebe.sprite = bebeSmile;
                        var audioSource = GetComponent<AudioSource>();
                        audioSource.Stop();
                        audioSource.loop = false;
                        audioSource.clip = smileSound;
                        audioSource.Play();
                        gozyasi.SetActive(false);
                        gaz.SetActive(true);

                        over = true;
                        Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
                    }
                }
            }
        }

        // Updated on every frame, even when nothing is pressed, so the first held frame compares
        // against the frame before it.
        lastMousePos = mousePos;
    }
}
