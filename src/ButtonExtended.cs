using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raises press, release and exit events from the pointer; nothing is raised while disabled.
/// </summary>
public class ButtonExtended : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityEvent onPress = new UnityEvent();
    public UnityEvent onRelease = new UnityEvent();
    public UnityEvent onExit = new UnityEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        if (enabled)
            onPress.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (enabled)
            onRelease.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (enabled)
            onExit.Invoke();
    }
}
