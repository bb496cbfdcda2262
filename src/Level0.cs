/*
 * Sets up a pick-the-right-picture puzzle. Pressing the aslan button spawns GameManager's correct
 * prefab at that button, and WinOnDestroyed ties the level win to that object going away. Each of
 * the other buttons shows a wrong icon at its own position for one second and stays clickable, so
 * repeated wrong presses stack several icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level0 : MonoBehaviour
{
    [SerializeField] private Transform wrongIconPrefab;
    [SerializeField] private Transform correctIconPrefab;
    [SerializeField] private Button fil;
    [SerializeField] private Button aslan;
    [SerializeField] private Button fare;
    [SerializeField] private Button slot;
    [SerializeField] private Button zebra;


    private void Start()
    {
        aslan.onClick.AddListener(() =>
        {
            // Disabled so the correct answer cannot spawn a second win marker.
            aslan.interactable = false;

            Instantiate(GameManager.instance.correctPrefab, transform, false).WinOnDestroyed().transform.position = aslan.transform.position;
        });
        fil.onClick.AddListener(() =>
        {
            Transform wrongIcon = Instantiate(wrongIconPrefab, transform, false);
            wrongIcon.position = fil.transform.position;
            // Each press keeps its own icon reference, so every icon is removed one second after
            // its own press.
            this.WaitAndDo(1f, () =>
            {
                Destroy(wrongIcon.gameObject);
            });
        });
        fare.onClick.AddListener(() =>
        {
            Transform wrongIcon = Instantiate(wrongIconPrefab, transform, false);
            wrongIcon.position = fare.transform.position;
            this.WaitAndDo(1f, () =>
            {
                Destroy(wrongIcon.gameObject);
            });
        });
        slot.onClick.AddListener(() =>
        {
            Transform wrongIcon = Instantiate(wrongIconPrefab, transform, false);
            wrongIcon.position = slot.transform.position;
            this.WaitAndDo(1f, () =>
            {
                Destroy(wrongIcon.gameObject);
            });
        });
        zebra?.onClick.AddListener(() =>
        {
            Transform wrongIcon = Instantiate(wrongIconPrefab, transform, false);
            wrongIcon.position = zebra.transform.position;
            this.WaitAndDo(1f, () =>
            {
                Destroy(wrongIcon.gameObject);
            });
        });
    }
}
