// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: graphics, images, buttons, the pointer
// handler interfaces, EventTrigger, and (stand-in only) PointerInput, which dispatches the
// example's presses and releases the way the UI event system would: to the pressed object's
// handlers or its nearest ancestor's, only active and enabled ones, and only when the object's
// Graphic is a raycast target. Click = press and release on the same object; a held pointer that
// leaves the pressed object's area exits it once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        public Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    /// <summary>Stand-in only: the example's pointer, fed to the UI handlers during the next frame.</summary>
    public static class PointerInput
    {
        private static readonly Queue<(bool down, GameObject target)> pending = new Queue<(bool, GameObject)>();
        private static GameObject pressed;
        private static Vector2 pressPosition;
        private static bool exited;

        /// <summary>Presses at a screen point, on the named target or else on the topmost UI graphic there.</summary>
        public static void Down(Vector2 position, GameObject target = null)
        {
            Input.mousePosition = position;
            Input.SetMouseButton(true);
            pending.Enqueue((true, target ?? HitTest(position)));
        }

        public static void Move(Vector2 position) => Input.mousePosition = position;

        public static void Up()
        {
            Input.SetMouseButton(false);
            pending.Enqueue((false, null));
        }

        internal static void Reset()
        {
            pending.Clear();
            pressed = null;
        }

        /// <summary>The topmost raycast-target graphic under the point (later siblings are on top).</summary>
        public static GameObject HitTest(Vector2 point)
        {
            GameObject hit = null;
            void Walk(Transform t)
            {
                if (!t.gameObject.activeInHierarchy) return;
                if (Hittable(t.gameObject) && ((RectTransform)t).Contains(point)) hit = t.gameObject;
                foreach (var c in t.children.ToList()) Walk(c);
            }
            foreach (var root in Engine.Live().Where(o => o.transform.parent == null)) Walk(root.transform);
            return hit;
        }

        private static bool Hittable(GameObject go)
        {
            var g = go.GetComponent<Graphic>();
            return g != null && g.isActiveAndEnabled && g.raycastTarget;
        }

        internal static void Process()
        {
            while (pending.Count > 0)
            {
                var (down, target) = pending.Dequeue();
                var data = new PointerEventData { pointerId = 0, position = Input.mousePosition };
                if (down)
                {
                    pressed = target != null && Hittable(target) ? target : null;
                    pressPosition = Input.mousePosition;
                    exited = false;
                    if (pressed == null) continue;
                    Execute<IPointerEnterHandler>(pressed, h => h.OnPointerEnter(data));
                    Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
                }
                else if (pressed != null)
                {
                    var target0 = pressed;
                    pressed = null;
                    Execute<IPointerUpHandler>(target0, h => h.OnPointerUp(data));
                    if (Over(target0)) Execute<IPointerClickHandler>(target0, h => h.OnPointerClick(data));
                    if (!exited) Execute<IPointerExitHandler>(target0, h => h.OnPointerExit(data));
                }
            }
            if (pressed != null && !exited && !Over(pressed))
            {
                exited = true;
                Execute<IPointerExitHandler>(pressed, h => h.OnPointerExit(new PointerEventData { pointerId = 0, position = Input.mousePosition }));
            }
        }

        private static bool Over(GameObject target) =>
            (Vector2)Input.mousePosition == pressPosition || ((RectTransform)target.transform).Contains(Input.mousePosition);

        /// <summary>Sends to every active, enabled handler on the nearest object (self or ancestor) that has one.</summary>
        private static void Execute<T>(GameObject from, Action<T> send)
        {
            for (var t = from.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers)
                {
                    try { send(h); }
                    catch (Exception e) { Engine.LogError(e); }
                }
                return;
            }
        }
    }
}
