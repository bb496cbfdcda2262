/*
 * Detects swipes on a ButtonExtended. A press records the start point in viewport coordinates, and
 * each Update while pressed measures the drag's angle and length. Every direction range that
 * matches fires its event once, until a release or disabling the component clears the sent flags.
 * The item-level angle, size and event fields act as one more range alongside swipeOptions.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

[RequireComponent(typeof(ButtonExtended))]
public class SwipeableItem : MonoBehaviour
{   
    [Serializable]
    public class SwipeOption {
        public float angleMin;
        public bool isEventSent {get;set;}
        public float angleMax = 180;
        public float dragSize = .07f;
        public UnityEvent onSwiped = new UnityEvent();
    }
    [Header("Top=0, Right=90, Left=-90, Bot=180 or - 180")]
    public float angleMin;
    public float angleMax = 180;
    public float dragSize = .07f;
    public UnityEvent onSwiped = new UnityEvent();

    public SwipeOption[] swipeOptions = new SwipeOption[0];
    private Vector2 startPos = Vector2.zero;
    
    private ButtonExtended btn;
    private bool isPressing;
    public bool isEventSent;
    void Start() {

        btn = GetComponent<ButtonExtended>();

        btn.onPress.AddListener(() => {
            isPressing = true;
            // Viewport coordinates run from 0 to 1 across the screen, so dragSize is a fraction of
            // the screen size.
            startPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        });

        btn.onRelease.AddListener(() => {
            isPressing = false;
            isEventSent = false;
            foreach (var option in swipeOptions) {
                option.isEventSent = false;
            }
        });
    }

    void OnDisable() {
            isPressing = false;
            isEventSent = false;
            foreach (var option in swipeOptions) {
                option.isEventSent = false;
            }
        print("DISABLED!");
    }

    void Update() {
        if (isPressing) {
            var delta = (Vector2)Camera.main.ScreenToViewportPoint(Input.mousePosition) - startPos;
            // Atan2(x, y) measures clockwise from straight up. A drag from (0.5,0.5) to (0.6,0.5)
            // gives delta (0.1,0), angle 90 and length 0.1, which passes the default dragSize of
            // 0.07 and a 45 to 135 range.
            var angle = Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg;
            var mag = delta.magnitude;
            foreach (var option in swipeOptions) {
                // Both bounds are exclusive, and isEventSent limits each range to one event per
                // press.
                if (!option.isEventSent && angle > option.angleMin && angle < option.angleMax && mag >= option.dragSize) {
                    option.onSwiped?.Invoke();
                    option.isEventSent = true;
                }
            }

            if (!isEventSent && angle > angleMin && angle < angleMax && mag >= dragSize) {
                onSwiped?.Invoke();
                isEventSent = true;
            }
        }
    }


}
