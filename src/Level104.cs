/*
 * Detects a phone shake by comparing raw acceleration with a slowly updated low-pass average. A
 * shake while the button is held plays the win animation and spawns the correct prefab. A shake
 * without holding plays the break animation, spawns the wrong prefab and resets one second later.
 */
using UnityEngine;

public class Level104 : MonoBehaviour
{
    public ButtonExtended b;
    public Animator anim;
    
    private bool pressing;
    private bool shaked;

    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 5.0f;
    private float lowPassFilterFactor;
    private float shakeDetectionThreshold = 3f;
    private Vector3 lowPassValue;
    private void Start()
    {
        b.onPress.AddListener(() =>
        {
            pressing = true;
        });
        b.onRelease.AddListener(() =>
        {
            pressing = false;
        });
        b.onExit.AddListener(() =>
        {
            pressing = false;
        });
        // (1/60) / 5 gives a blend factor of 1/300, so the average moves only slightly toward each
        // new reading.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // Squared so it can be compared with sqrMagnitude; the default 3 becomes 9.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = Input.acceleration;
    }
    private void Update()
    {
        Vector3 acceleration = Input.acceleration;
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        Vector3 deltaAcceleration = acceleration - lowPassValue;

        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
        {
            Shake();
        }
    }
    private void Shake()
    {
        // Update calls this on every frame above the threshold; the flag keeps one shake from
        // firing repeatedly until the failure path clears it 2.5 seconds later.
        if (shaked) return;
        shaked = true;
        if (pressing)
        {
            anim.Play("win");
            this.WaitAndDo(1.5f, ()=>
            {
                Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
            });
            return;
        }
        anim.Play("break");
        this.WaitAndDo(1.5f, ()=>
        {
            Instantiate(GameManager.instance.wrongPrefab, transform);
            this.WaitAndDo(1f, ()=>
            {
                anim.Play("initial");
                shaked = false;
            });
        });
    }
}
