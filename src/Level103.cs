/*
 * Runs a three-glass rubbing puzzle. Each ButtonExtended flags its glass as pressed while held and
 * starts or stops the shared rub sound. Update adds frame time to that glass's timer only on
 * frames where the pointer moved more than mousePosThreshold since the previous frame. When a
 * timer passes timerMax, the glass's dirt has faded out and its shine child appears. Once all
 * three are done, the correct prefab is spawned and Update stops.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Level103 : MonoBehaviour
{
    public AudioSource rubSound;
    public float mousePosThreshold = 3;

    public ButtonExtended glass1Btn;
    private bool glass1Pressing = false;
    private bool glass1Done = false;
    private float glass1Timer = 0;
    private GameObject glass1Shines;
    /// <summary>
    /// For each glass, Start looks up the first child of its button as the dirt image and the
    /// second child as the shine object.
    /// </summary>
    private Image glass1Dirt;

    public ButtonExtended glass2Btn;
    private bool glass2Pressing = false;
    private bool glass2Done = false;
    private float glass2Timer = 0;
    private GameObject glass2Shines;
    private Image glass2Dirt;

    public ButtonExtended glass3Btn;
    private bool glass3Pressing = false;
    private bool glass3Done = false;
    private float glass3Timer = 0;
    private GameObject glass3Shines;
    private Image glass3Dirt;

    private bool over;
    /// <summary>
    /// Pointer position from the previous frame; updated at the end of every Update so movement is
    /// measured frame to frame.
    /// </summary>
    private Vector2 lastMousePos = Vector2.zero;
    /// <summary>
    /// Seconds of moving rub needed per glass.
    /// </summary>
    private float timerMax = 2f;
    private void Start()
    {
        glass1Dirt = glass1Btn.transform.GetChild(0).GetComponent<Image>();
        glass1Shines = glass1Btn.transform.GetChild(1).gameObject;
        glass1Btn.onPress.AddListener(() =>
        {
            glass1Pressing = true;
            rubSound.Play();
        });
        glass1Btn.onRelease.AddListener(() =>
        {
            glass1Pressing = false;
            rubSound.Stop();
        });

        glass2Dirt = glass2Btn.transform.GetChild(0).GetComponent<Image>();
        glass2Shines = glass2Btn.transform.GetChild(1).gameObject;
        glass2Btn.onPress.AddListener(() =>
        {
            glass2Pressing = true;
            rubSound.Play();
        });
        glass2Btn.onRelease.AddListener(() =>
        {
            glass2Pressing = false;
            rubSound.Stop();
        });
        
        glass3Dirt = glass3Btn.transform.GetChild(0).GetComponent<Image>();
        glass3Shines = glass3Btn.transform.GetChild(1).gameObject;
        glass3Btn.onPress.AddListener(() =>
        {
            glass3Pressing = true;
            rubSound.Play();
        });
        glass3Btn.onRelease.AddListener(() =>
        {
            glass3Pressing = false;
            rubSound.Stop();
        });
    }
    private void Update()
    {
        if (over) return;
        // Screen position in pixels, so mousePosThreshold is a pixel distance per frame.
        var mousePos = (Vector2)Input.mousePosition;
        if (!glass1Done && glass1Pressing)
        {
            // Holding still adds nothing: with the default threshold of 3, a frame moving the
            // pointer 2 pixels is ignored, and one moving 5 pixels counts its deltaTime.
            if (Mathf.Abs((mousePos - lastMousePos).magnitude) > mousePosThreshold)
            {
                glass1Timer += Time.deltaTime;
                // Alpha falls linearly with rub time: after 0.5 s it is (2 - 0.5) / 2 = 0.75,
                // reaching zero at two seconds.
                glass1Dirt.color = new Color(1, 1, 1, (timerMax-glass1Timer)/timerMax);
                if (glass1Timer > timerMax)
                {
                    glass1Done = true;
                    GetComponent<AudioSource>().Play();
                    glass1Shines.SetActive(true);
                    // Checked after each glass finishes, so whichever glass is finished last
                    // triggers the win.
                    if (glass1Done && glass2Done && glass3Done)
                    {
                        over = true;
                        Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
                    }
                }
            }
        }
        if (!glass2Done && glass2Pressing)
        {
            if (Mathf.Abs((mousePos - lastMousePos).magnitude) > mousePosThreshold)
            {
                glass2Timer += Time.deltaTime;
                glass2Dirt.color = new Color(2, 2, 2, (timerMax-glass2Timer)/timerMax);
                if (glass2Timer > timerMax)
                {
                    glass2Done = true;
                    GetComponent<AudioSource>().Play();
                    glass2Shines.SetActive(true);
                    if (glass1Done && glass2Done && glass3Done)
                    {
                        over = true;
                        Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
                    }
                }
            }
        }
        if (!glass3Done && glass3Pressing)
        {
            if (Mathf.Abs((mousePos - lastMousePos).magnitude) > mousePosThreshold)
            {
                glass3Timer += Time.deltaTime;
                glass3Dirt.color = new Color(3, 3, 3, (timerMax-glass3Timer)/timerMax);
                if (glass3Timer > timerMax)
                {
                    glass3Done = true;
                    GetComponent<AudioSource>().Play();
                    glass3Shines.SetActive(true);
                    if (glass1Done && glass2Done && glass3Done)
                    {
                        over = true;
                        Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
                    }
                }
            }
        }
        // Recorded even when no glass is pressed, so a new rub compares with the last frame rather
        // than with an old press.
        lastMousePos = mousePos;
    }
}
