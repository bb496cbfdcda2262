using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level113 : MonoBehaviour
{
    //apple1-->hand1
    //apple2-->hand2
    //apple3-->hand3

    public Transform apple1;
    Vector2 apple1StartPos = Vector2.zero;
    public Transform apple2;
    Vector2 apple2StartPos = Vector2.zero;
    public Transform apple3;
    Vector2 apple3StartPos = Vector2.zero;

    public Transform hand1;
    public Transform hand2;
    public Transform hand3;

    public TriggerEmitter plate;
    Vector2 plateStartPos = Vector2.zero;
    public Transform plateFront;
    
    public Button btn;
    public AudioClip ses;

    int count;

    private void Start()
    {
        apple1StartPos = apple1.position;
        apple2StartPos = apple2.position;
        apple3StartPos = apple3.position;
        plateStartPos = plate.transform.position;

        btn.onClick.AddListener(() =>
        {
            AudioManager.instance.Play(ses);
            // Each tap drops the next apple into its hand; the plate becomes draggable only after
            // the second apple, giving one chance to move it under the third.
            if (count == 0)
            {
                apple1.DOMove(hand1.position, 1);
                count++;
            }
            else if (count == 1)
            {
                apple2.DOMove(hand2.position, 1);
                count++;
                plate.GetComponent<DraggableItem>().enabled = true;
            }
            else if(count == 2)
            {
                // On the third tap the plate is frozen and the button disabled, so the third apple,
                // unless the plate catches it, falls into the hand and the level fails, then resets.
                plate.GetComponent<DraggableItem>().enabled = false;
                btn.enabled = false;
                apple3.DOMove(hand3.position, 1).OnComplete(() =>
                {
                    this.WaitAndDo(0.5f, () =>
                    {
                        Instantiate(GameManager.instance.wrongPrefab, transform).OnDestroyed(() =>
                        {
                            ResetLevel();
                        });
                    });
                });
            }
        });

        // Any trigger contact with the plate counts as the catch and ends the level as a win; the
        // caught apple stops there, so its fall never reaches the hand and fails.
        plate.OnTriggerEnter2d.AddListener(coll =>
        {
            apple3.DOKill();
            btn.enabled = false;
            plate.GetComponent<DraggableItem>().enabled = false;
            this.WaitAndDo(0.5f, () =>
            {
                Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
            });
        });
    }

    private void LateUpdate()
    {
        plateFront.position = plate.transform.position;
        // The button rides along with the plate, so the tap target moves as the plate is dragged.
        btn.transform.position = plate.transform.position;
    }

    private void ResetLevel()
    {
        count = 0;
        btn.enabled = true;
        // After a reset the plate stays locked until the second apple falls again.
        plate.GetComponent<DraggableItem>().enabled = false;
        plate.transform.position = plateStartPos;
        apple1.position = apple1StartPos;
        apple2.position = apple2StartPos;
        apple3.position = apple3StartPos;
    }
}
