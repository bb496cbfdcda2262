/*
 * Pressing the box sends the rabbit running to it for three seconds. The level is won if the
 * rabbit's trigger fires before it arrives, and lost when the run completes. The trap's dragging
 * is off during the run, so it must be placed beforehand. The loss handler restores the box,
 * shadow, rabbit and trap so the run can be tried again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level109 : MonoBehaviour
{
    public ButtonExtended box;
    public Sprite boxClosed;
    public Sprite boxOpen;
    public GameObject rabbitShadow;
    public TriggerEmitter rabbit;
    public Image trap;
    public Sprite trapClosed;

    /// <summary>
    /// Stored as a Vector2, so the reset puts the rabbit back at z 0.
    /// </summary>
    Vector2 rabbitStartPos = Vector2.zero;

    Tween runTween;

    private void Start()
    {
        rabbitStartPos = rabbit.transform.position;
        box.onPress.AddListener(() =>
        {
            box.GetComponent<Image>().sprite = boxOpen;
            box.enabled = false;
            // The rabbit's collider is enabled only for a run, so a catch is detected only while
            // it is running.
            rabbit.GetComponent<CircleCollider2D>().enabled = true;
            rabbit.GetComponent<AudioSource>().Play();
            rabbitShadow.SetActive(false);
            trap.GetComponent<DraggableItem>().enabled = false;
            runTween = rabbit.transform.DOMove(box.transform.position, 3).OnComplete(() =>
            {
                Instantiate(GameManager.instance.wrongPrefab, transform).OnDestroyed(() =>
                {
                    rabbit.transform.position = rabbitStartPos;
                    box.GetComponent<Image>().sprite = boxClosed;
                    box.enabled = true;
                    rabbit.GetComponent<CircleCollider2D>().enabled = false;
                    rabbitShadow.SetActive(true);
                    trap.GetComponent<DraggableItem>().enabled = true;
                });
            });
        });

        rabbit.OnTriggerEnter2d.AddListener(coll =>
        {
            // Killing the tween stops the rabbit where it was caught and keeps its OnComplete loss
            // from running.
            runTween?.Kill();
            rabbit.GetComponent<AudioSource>().Stop();
            rabbit.gameObject.SetActive(false);
            trap.sprite = trapClosed;
            GetComponent<AudioSource>().Play();

            this.WaitAndDo(1, () =>
            {
                Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
            });
        });
    }
}
