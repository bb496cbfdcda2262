/*
 * Raises onShake whenever the device's acceleration moves sharply away from a slowly updated
 * running average of recent readings.
 */
using UnityEngine;
using UnityEngine.Events;
 
public class ShakeDetector : MonoBehaviour
{
    public UnityEvent onShake = new UnityEvent();

	private float accelerometerUpdateInterval = 1f / 60f;

    // If you feel shaking is too sensitive lower this number
    public float lowPassKernelWidthInSeconds = 5.0f;

    public float shakeDetectionThreshold = 3f;
 
    private float lowPassFilterFactor;
 
    private Vector3 lowPassValue;
 
	void Start () {
		// With the defaults, (1/60) / 5 = 1/300, so each frame the average moves about 0.33% of
		// the way toward the new reading.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		// Squared once so Update can compare against sqrMagnitude without a square root; 3 becomes
		// 9, meaning a deviation of length 3 g or more.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
	}
 
	void Update ()
    {
		Vector3 acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp (lowPassValue, acceleration, lowPassFilterFactor);
		Vector3 deltaAcceleration = acceleration - lowPassValue;

		// The event fires on every frame the deviation stays above the threshold, so one shake can
		// invoke it several times.
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
		{
            if (onShake != null)
                onShake.Invoke();
		}
	}
}
