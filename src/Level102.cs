/*
 * Wins once the button goes eight seconds without a press; each press resets the timer to zero,
 * e.g. pressing at 7.9 s restarts the full wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level102 : MonoBehaviour
{
    public ButtonExtended b;
    private float timer;
    private float timerMax = 8;
    private bool over;
    private void Start()
    {
        b.onPress.AddListener(()=>
        {
            timer = 0;
        });
    }
    private void Update()
    {
        if (over) return;
        timer += Time.deltaTime;
        if (timer >= timerMax)
        {
            over = true;
            Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
        }
    }
}
