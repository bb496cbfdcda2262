/*
 * Runs a hat-and-hair puzzle. The player rotates the hat by dragging around it; once it is near
 * upside down it snaps to 180 degrees and its collider is enabled. When the hat's trigger fires,
 * the hat and the touching object are hidden and the hat holding hair is shown. That object
 * reaching its own trigger turns the girl happy and spawns the correct prefab a second later.
 * Dragging the hair turns the girl bald, and a coroutine replays this object's audio every five
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Level106 : MonoBehaviour
{
    public Image girl;
    public Sprite girlBald;
    public Sprite girlHappy;
    public ButtonExtended hat;
    public DraggableItem hair;
    public TriggerEmitter hatWithHair;
    public GameObject smileSound;

    private Camera cam;
    private Vector2 mousePos = Vector2.zero;
    private bool hatPressing;
    private Vector2 dragStartVec = Vector2.zero;

    private void Start()
    {
        cam = Camera.main;
        hat.onPress.AddListener(()=>
        {
            hatPressing = true;
            mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            // Vector from the hat centre to the pointer at press time; Update rotates the hat
            // relative to it.
            dragStartVec = mousePos - (Vector2)hat.transform.position;
        });
        hat.onRelease.AddListener(()=>
        {
            hatPressing = false;
        });
        hat.GetComponent<TriggerEmitter>().OnTriggerEnter2d.AddListener((coll) =>
        {
            AudioManager.PlaySnap();
            hat.gameObject.SetActive(false);
            coll.gameObject.SetActive(false);
            hatWithHair.gameObject.SetActive(true);
        });
        hatWithHair.OnTriggerEnter2d.AddListener((coll) =>
        {
            hatWithHair.GetComponent<DraggableItem>().enabled = false;
            girl.sprite = girlHappy;
            smileSound.SetActive(true);
            hatWithHair.gameObject.SetActive(false);
            this.WaitAndDo(1f, () =>
            {
                Instantiate(GameManager.instance.correctPrefab, transform).WinOnDestroyed();
            });
        });
        hair.DragStartedEvent.AddListener(() =>
        {
            hair.GetComponent<Image>().color = Color.white;
            girl.sprite = girlBald;
        });
        StartCoroutine(RepeatSound());
    }
    private void Update()
    {
        mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        if (hatPressing)
        {
            var currentVec = mousePos - (Vector2)hat.transform.position;
            // Signed angle between the last and current pointer vectors, added to the hat's z
            // rotation and then kept as the new reference, so the hat turns with the pointer frame
            // by frame.
            float angle = Vector2.SignedAngle(dragStartVec, currentVec);
            hat.transform.localRotation = Quaternion.Euler(0, 0, hat.transform.localRotation.eulerAngles.z + angle);
            dragStartVec = currentVec;
            //check if hat's rotation is between 170-190 degrees.
            if (hat.transform.localRotation.eulerAngles.z >= 170)
                if (hat.transform.localRotation.eulerAngles.z <= 190)
                {
                    hat.enabled = false;
                    hatPressing = false;
                    hat.transform.localRotation = Quaternion.Euler(0, 0, 180);
                    // Enabling the collider here ties the hat's trigger to the snapped pose.
                    hat.GetComponent<BoxCollider2D>().enabled = true;
                }
        }
    }

    private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        float sign = (vec2.y < vec1.y)? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }
    /// <summary>
    /// Plays the clip every five seconds for as long as the coroutine keeps running.
    /// </summary>
    IEnumerator RepeatSound()
    {
        while (true)
        {
            GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(5);
        }
    }
}
