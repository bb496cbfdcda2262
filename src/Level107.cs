/*
 * Lets the player drop draggable numbers onto slot colliders tagged Enemy, and ends the level with
 * the correct prefab when the arrangement matches one of four accepted orders. Start wires three
 * listeners per number: trigger entry records the slot in positions and runs Won, trigger exit
 * clears it, and drag end snaps the number onto its recorded slot. LateUpdate keeps each snapped
 * number's first child drawn on its slot while the parent is still being dragged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class Level107 : MonoBehaviour
{
    public TriggerEmitter[] numbers;
    public Transform[] places;

    /// <summary>
    /// Maps each number to the slot it last entered, or null when it is in none; Start adds a null
    /// entry per number, so later lookups never miss.
    /// </summary>
    Dictionary<TriggerEmitter, Transform> positions = new Dictionary<TriggerEmitter, Transform>();

    private void Start()
    {
        for (int i = 0; i < numbers.Length; i++)
        {
            var curNumb = numbers[i];
            positions.Add(curNumb, null);
            curNumb.OnTriggerEnter2d.AddListener(coll =>
            {
                if (coll.CompareTag("Enemy"))
                {
                    positions[curNumb] = coll.transform;
                    AudioManager.PlaySnap();

                    if (Won())
                    {
                        for (int j = 0; j < numbers.Length; j++)
                        {
                            numbers[j].GetComponent<DraggableItem>().enabled = false;
                        }
                        this.WaitAndDo(1, () =>
                        {
                            Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
                        });
                    }
                }
            });

            curNumb.OnTriggerExit2d.AddListener(coll =>
            {
                // Only leaving the recorded slot clears it: a number that enters slot B while
                // still touching slot A keeps B when it later exits A.
                if (positions[curNumb] == coll.transform)
                {
                    positions[curNumb] = null;
                    curNumb.transform.GetChild(0).localPosition = Vector3.zero;
                }
            });

            curNumb.GetComponent<DraggableItem>().DragEndedEvent.AddListener(() =>
            {
                if (positions[curNumb] != null)
                {
                    curNumb.transform.GetChild(0).localPosition = Vector3.zero;
                    curNumb.transform.position = positions[curNumb].position;
                }
            });
        }
    }

    private void LateUpdate()
    {
        foreach (KeyValuePair<TriggerEmitter, Transform> item in positions)
        {
            if (item.Value)
            {
                item.Key.transform.GetChild(0).position = item.Value.transform.position;
            }
        }
    }

    /// <summary>
    /// Each pattern gives, per number index, the index into places that number must occupy, and
    /// index 0 maps to places[0] in all four. With correct2, numbers[1] must sit on places[3] and
    /// numbers[2] on places[4]. Won indexes these by numbers.Length, so numbers may hold at most
    /// five entries.
    /// </summary>
    private int[] correct1 = new int[] { 0, 1, 2, 3, 4 };
    private int[] correct2 = new int[] { 0, 3, 4, 1, 2 };
    private int[] correct3 = new int[] { 0, 3, 2, 1, 4 };
    private int[] correct4 = new int[] { 0, 1, 4, 3, 2 };

    private bool Won()
    {
        // A Transform converts to false when null, so every number must sit in some slot before
        // any pattern is compared.
        if (!positions.All(v => v.Value))
        {
            return false;
        }

        var gotcha = true;
        for (var i = 0; i < numbers.Length; i++)
        {
            if (positions[numbers[i]] != places[correct1[i]])
            {
                gotcha = false;
            }
        }
        if (gotcha)
        {
            return true;
        }
        gotcha = true;
        for (var i = 0; i < numbers.Length; i++)
        {
            if (positions[numbers[i]] != places[correct2[i]])
            {
                gotcha = false;
            }
        }
        if (gotcha)
        {
            return true;
        }
        gotcha = true;
        for (var i = 0; i < numbers.Length; i++)
        {
            if (positions[numbers[i]] != places[correct3[i]])
            {
                gotcha = false;
            }
        }
        if (gotcha)
        {
            return true;
        }
        gotcha = true;
        for (var i = 0; i < numbers.Length; i++)
        {
            if (positions[numbers[i]] != places[correct4[i]])
            {
                gotcha = false;
            }
        }
        if (gotcha)
        {
            return true;
        }
        return false;
    }
}
