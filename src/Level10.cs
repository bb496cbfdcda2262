/*
 * Watches a draggable OK element each frame. Dragged far enough left, it wins the level once.
 * Dragged past the right limit, it is replaced by a fresh copy at its starting position and a
 * slide sound plays.
 */
using DG.Tweening;
using UnityEngine;

public class Level10 : MonoBehaviour
{
    public AudioClip slideSound;
    public RectTransform ok;
    public AutoDestroySelf correctPrefab;
    
    private Vector2 startPos = Vector2.zero;
    private bool gameOver;
    
    private void Start()
    {
        // World position captured once; every replacement copy is spawned here.
        startPos = ok.position;
    }
    private void Update()
    {
        if (gameOver) return;
        if (ok.anchoredPosition.x < -450)
        {
            gameOver = true;
            Instantiate(correctPrefab, transform.position, Quaternion.identity, transform).WinOnDestroyed();
        }
        else if (ok.anchoredPosition.x > 310)
        {
            AudioManager.instance.Play(slideSound);
            RectTransform newOk = Instantiate(ok, startPos, Quaternion.identity, transform);
            Destroy(ok.gameObject);
            newOk.GetComponent<DraggableItem>().OnPointerUp(null);
            ok = newOk;
        }
    }
}
