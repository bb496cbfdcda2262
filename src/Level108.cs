/*
 * Ends the level with the correct prefab once the device has been turned upside down and then
 * shaken. Update flips the bottle once on PortraitUpsideDown. It then low-pass filters the
 * accelerometer and calls Shake when a reading departs far enough from the filtered average. Shake
 * latches shaked, so both methods do nothing after the first shake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level108 : MonoBehaviour
{
    public Transform bottle;
    public Image mayonezzed;
    public GameObject fx;

    bool shaked;

    bool bottleUp = true;

    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 5.0f;
    private float shakeDetectionThreshold = 3.0f;

    private float lowPassFilterFactor;
    private Vector3 lowPassValue;

    private void Start()
    {
        // (1/60)/5 gives a smoothing factor of about 0.0033 per frame; the threshold is squared, 3
        // becoming 9, to compare against sqrMagnitude.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = Input.acceleration;
    }

    private void Update()
    {
        if (shaked)
        {
            return;
        }

        if (GameManager.orientation == DeviceOrientation.PortraitUpsideDown && bottleUp)
        {
            bottle.rotation = Quaternion.Euler(0f, 0f, 180f);
            GetComponent<AudioSource>().Play();
            bottleUp = false;
        }

        Vector3 acceleration = Input.acceleration;
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        Vector3 deltaAcceleration = acceleration - lowPassValue;

        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && !bottleUp)
        {
            Shake();
        }
    }

    private void Shake()
    {
        if (shaked)
        {
            return;
        }

        shaked = true;
        fx.SetActive(true);
        mayonezzed.DOColor(Color.white, 2).SetDelay(1).OnComplete(() =>
        {
            Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
        });
    }
}
