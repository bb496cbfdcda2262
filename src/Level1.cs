/*
 * Runs a numeric-answer puzzle: numpad buttons append digits to a text field, clear empties it,
 * and OK compares the text with "40". A match spawns the correct prefab, which wins when
 * destroyed; a mismatch shows a wrong icon for one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level1 : MonoBehaviour
{
    public GameObject wrongIconPrefab;
    public GameObject correctIconPrefab;
    public TMPro.TextMeshProUGUI inputField;
    public Button[] numpadButtons;
    public Button clearButton;
    public Button okButton;
    
    void Start()
    {
        clearButton.onClick.AddListener(()=>
        {
            inputField.text = string.Empty;
        });
        okButton.onClick.AddListener(()=>
        {
            if (inputField.text == "40")
            {
                okButton.interactable = false;
                Instantiate(GameManager.instance.correctPrefab, transform, false).WinOnDestroyed().transform.position = inputField.transform.position;
                return;
            }
            GameObject wrongIcon = Instantiate(wrongIconPrefab, transform, false);
            wrongIcon.transform.position = inputField.transform.position;
            this.WaitAndDo(1f, ()=>
            {
                GameObject.Destroy(wrongIcon);
            });
        });
        for (int i = 0; i < numpadButtons.Length; i++)
        {
            // Copied per iteration so each listener appends its own index; button i in the array
            // types digit i.
            int myNumber = i;
            numpadButtons[i].onClick.AddListener(()=>
            {
                AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
                // Caps the entry at five characters; further presses only play the click.
                if (inputField.text.Length < 5)
                    inputField.text += myNumber.ToString();
            });
        }
    }
}
