/*
 * Draggable cookie: touching a Player-tagged collider ends the level with correctIcon, and
 * touching an Enemy-tagged one plays telSound and sends the cookie back to where it started.
 */
using UnityEngine;

public class Level11_Cookie : MonoBehaviour
{
    public AudioClip telSound;
    public AutoDestroySelf correctIcon;
    public Transform lv11;
    RectTransform rt;
    Vector2 startPos = Vector2.zero;

    private void Start()
    {
        rt = GetComponent<RectTransform>();
        startPos = transform.position;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GetComponent<DraggableItem>().enabled = false;
            Instantiate(correctIcon, lv11.transform.position, Quaternion.identity, lv11.transform).WinOnDestroyed();
        }
        else if (collision.CompareTag("Enemy"))
        {
            AudioManager.instance.Play(telSound);
            transform.position = startPos;
            GetComponent<DraggableItem>().OnPointerUp(null);
        }
    }

    private void LateUpdate()
    {
        // Keeps the cookie within x -400 to 400 and at or above y -40 in anchored coordinates on
        // every frame; for example, x -520 becomes -400.
        rt.anchoredPosition = new Vector2(Mathf.Clamp(rt.anchoredPosition.x, -400, 400), Mathf.Max(rt.anchoredPosition.y, -40));
    }
}
