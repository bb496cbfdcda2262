using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Follows the pointer while held, keeping the offset it was grabbed at. The event data may be
/// null (TriggerEventSystem), so the pointer is always read from Input.
/// </summary>
public class DraggableItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent DragStartedEvent = new UnityEvent();
    public UnityEvent DragEndedEvent = new UnityEvent();

    private bool isDragging;
    private Vector3 grabOffset;

    private Vector3 PointerWorldPosition => Camera.main.ScreenToWorldPoint(Input.mousePosition);

    public void OnPointerDown(PointerEventData eventData)
    {
        // A disabled item cannot be picked up.
        if (!enabled) return;
        isDragging = true;
        grabOffset = transform.position - PointerWorldPosition;
        DragStartedEvent.Invoke();
    }

    /// <summary>
    /// Ends a drag even when the item was disabled during it; does nothing if no drag is running.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isDragging) return;
        isDragging = false;
        DragEndedEvent.Invoke();
    }

    void Update()
    {
        if (isDragging)
            transform.position = PointerWorldPosition + grabOffset;
    }
}
