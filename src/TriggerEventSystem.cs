/*
 * Routes mouse presses to DraggableItem objects through a 2D physics point query. It holds at most
 * one pressed item from button down to button up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;

public class  TriggerEventSystem : MonoBehaviour {

    private Camera mainCam;
    private DraggableItem lastItem;
    // Start is called before the first frame update
    void Start()
    {
        mainCam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // A new press is ignored while an item is still held. lastItem is assigned even when the
        // query finds nothing, so the next press can search again.
        if (Input.GetMouseButtonDown(0) && lastItem == null) {
            var obj = RaycastWithTransparency();
            
            if (obj != null) {
                // Called with null event data, so DraggableItem's handlers must accept that.
                obj.OnPointerDown(null);
            }
            lastItem = obj;
        }

        if (Input.GetMouseButtonUp(0)) {
            lastItem?.OnPointerUp(null);
            lastItem = null;
        }
    }

    /// <summary>
    /// Returns the nearest hit DraggableItem that has an Image with raycastTarget off. Items with
    /// no Image, or with raycastTarget on, are passed over; null means nothing qualified.
    /// </summary>
    static DraggableItem RaycastWithTransparency() {
        foreach (var hit in Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.MaxValue).ToList().OrderBy(h => h.distance))
        {
            var item = hit.transform.GetComponent<DraggableItem>();
            if (item != null) {
                var image = hit.transform.GetComponent<Image>();
                if (image != null && image.raycastTarget == false) {
                    return item;
                }
            }
        }
        return null;
    }
}
