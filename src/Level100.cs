/*
 * Wins when the chocolate egg stays outside the Player-tagged trigger for two seconds in a row.
 * Exit starts the count, and re-entry stops it and resets the timer to zero. On success the egg's
 * image and dragging are turned off, its first child is shown, and the correct prefab appears 1.5
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level100 : MonoBehaviour
{
    public TriggerEmitter chocolateEgg;
    private float maxTime = 2f;
    private float timer;
    private bool isOutside;
    private bool over;
    private void Start()
    {
        chocolateEgg.OnTriggerExit2d.AddListener((coll) =>
        {
            if (coll.CompareTag("Player"))
            {
                isOutside = true;                
            }
        });
        chocolateEgg.OnTriggerEnter2d.AddListener((coll) =>
        {
            if (coll.CompareTag("Player"))
            {
                isOutside = false;
                // Resetting here means each exit counts from zero; time spent outside earlier does
                // not carry over.
                timer = 0;
            }
        });
    }
    private void Update()
    {
        if (over) return;
        if (isOutside)
        {
            timer += Time.deltaTime;
            if (timer >= maxTime)
            {
                over = true;
                chocolateEgg.GetComponent<Image>().enabled = false;
                chocolateEgg.GetComponent<DraggableItem>().enabled = false;
                chocolateEgg.transform.GetChild(0).gameObject.SetActive(true);
                this.WaitAndDo(1.5f, () =>
                {
                    Instantiate(GameManager.instance.correctPrefab, chocolateEgg.transform.position, Quaternion.identity, transform).WinOnDestroyed();
                });
            }
        }
    }
}
