/*
 * Detects swipes through EventSystem pointer callbacks. Pointer down remembers the pointer id and
 * the start point in canvas space, and Update follows that same finger while it is pressed. Each
 * swipe option whose angle range and distance match fires once per press, and the first option to
 * fire also fires the item-wide onSwiped. Releasing or disabling the component clears every sent
 * flag, and gizmos draw each option's range in the editor.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SwipeableItemV2 : EventTrigger
{   
    [Serializable]
    public class SwipeOption {
        [Header("Top=0, Right=90, Left=-90, Bot=180 or - 180")]
        public float angleMin;
        /// <summary>
        /// Set when this option fires; only OnPointerUp and OnDisable clear it.
        /// </summary>
        public bool isEventSent;
        public float angleMax = 180;
        public float dragSize = .07f;
        public UnityEvent onSwiped = new UnityEvent();
    }

    
    public UnityEvent onSwiped = new UnityEvent();

    public SwipeOption[] swipeOptions = new SwipeOption[0];
    private Vector2 startPos = Vector2.zero;
    
    private bool isPressing;
    /// <summary>
    /// Set together with the first option that fires in a press, so onSwiped runs at most once per
    /// press even when several options match.
    /// </summary>
    public bool isEventSent;
    
    // Inpute parameters
    // Get Finger position by touch Id.
    private int pointerId = -1;

    // Convert World Point to Canvas position.
    private RectTransform canvas;

    // Finger position
    private Vector2 fingerPos {
        get {
            // The touch whose finger id is the pointer id; a mouse press (negative id) has none.
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId) return Input.GetTouch(i).position;
            // Also reached on a touch device when the tracked finger is no longer among the
            // current touches.
            return Input.mousePosition;
        }
    }

    // Current mouse position, converted in Canvas
    private Vector2 mousePosCanvas {
        get {
            return canvas.ScreenToCanvasPoint(fingerPos);
        }
    }

    void Start() {
        // Needs a GameObject named "Canvas" with a RectTransform in the scene, because every
        // position here is converted against it.
        canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
    }

    public override void OnPointerDown(PointerEventData eventData) {
        // The stored id lets fingerPos follow this finger when several touches are down.
        pointerId = eventData.pointerId;
        isPressing = true;
        startPos = mousePosCanvas;
    }

    public override void OnPointerUp(PointerEventData eventData) {
        isPressing = false;
        isEventSent = false;
        foreach (var option in swipeOptions) {
            option.isEventSent = false;
        }
    }

    void OnDisable() {
            isPressing = false;
            isEventSent = false;
            foreach (var option in swipeOptions) {
                option.isEventSent = false;
            }
    }

    void Update() {
        if (isPressing) {
            var delta = mousePosCanvas - startPos;
            // SignedAngle from Vector2.right counts counterclockwise: a delta of (0,10) gives 90,
            // (-10,0) gives 180 and (0,-10) gives -90.
            var angle = Vector2.SignedAngle(Vector2.right,delta);
            var mag = delta.magnitude;
            
            
            foreach (var option in swipeOptions) {
                // Which form of the angle is compared depends only on the sign of the option's
                // angleMin. ClampAngle0360 is used by default, and ClampAngle_180 when angleMin is
                // negative.
                float realAngle = angle.ClampAngle0360();
                if (option.angleMin < 0)
                    realAngle = angle.ClampAngle_180();

                // Both bounds are exclusive, and mag is in canvas units, so dragSize is measured
                // in the canvas rect's units here.
                if (!option.isEventSent && realAngle > option.angleMin && realAngle < option.angleMax && mag >= option.dragSize) {
                    option.onSwiped?.Invoke();
                    option.isEventSent = true;

                    // Assigned after the swipe is resolved
                    if (!isEventSent)
                    {
                        isEventSent = true;
                        onSwiped?.Invoke();
                    }
                }
            }
        }
    }

    void OnDrawGizmos() {

        foreach (var option in swipeOptions) {
            Gizmos.color = Color.green;

            float dist = option.dragSize;

            // Draws the two bound rays, each dragSize long from the object's position. The loop
            // below approximates the arc between them with ten segments.
            Gizmos.DrawLine(transform.position, (Vector2)transform.position + option.angleMin.DegreeToVector2() * dist);
            Gizmos.DrawLine(transform.position, (Vector2)transform.position + option.angleMax.DegreeToVector2() * dist);

            int factor = 10;

            for (int i = 0; i < factor; i++) {
                var angleDegree = Mathf.Lerp(option.angleMin, option.angleMax, (float)i / factor);
                var angle2Degree = Mathf.Lerp(option.angleMin, option.angleMax, (float)(i + 1) / factor);
                var angle = angleDegree.DegreeToVector2();
                var angle2 = angle2Degree.DegreeToVector2();

                Gizmos.DrawLine(((Vector2)transform.position + angle * dist), (Vector2)transform.position + angle2 * dist);
            }
        }

    }
}
