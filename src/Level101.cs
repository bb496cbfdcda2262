/*
 * Runs a numpad answer check: each numpad button appends its array index as a digit, up to
 * maxLength characters, and clear empties the field. OK compares the text with correctAnswer. A
 * match disables OK and spawns the correct icon that wins when destroyed; a mismatch spawns a
 * wrong icon, left to its own AutoDestroySelf component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level101 : MonoBehaviour
{
    public AutoDestroySelf wrongIconPrefab;
    public AutoDestroySelf correctIconPrefab;
    public TMPro.TextMeshProUGUI inputField;
    public Button[] numpadButtons;
    public Button clearButton;
    public Button okButton;
    public int maxLength = 5;
    public string correctAnswer_en = "6";
    /// <summary>
    /// Returns correctAnswer_en, so the inspector value of that field is what the player must type.
    /// </summary>
    private string correctAnswer
    {
        get
        {
            return correctAnswer_en;
        }
    }

    void Start()
    {
        clearButton.onClick.AddListener(()=>
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            inputField.text = string.Empty;
        });
        okButton.onClick.AddListener(()=>
        {
            AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
            // Plain string comparison: with the default answer "6", an entry of "06" does not
            // match.
            if (inputField.text == correctAnswer)
            {
                okButton.interactable = false;
                Instantiate(correctIconPrefab, inputField.transform.position, Quaternion.identity, transform).WinOnDestroyed();
                return;
            }
            Instantiate(wrongIconPrefab, inputField.transform.position, Quaternion.identity, transform);
        });
        for (int i = 0; i < numpadButtons.Length; i++)
        {
            int myNumber = i;
            numpadButtons[i].onClick.AddListener(()=>
            {
                AudioManager.instance.PlaySound(AudioManager.SoundType.buttonClick);
                if (inputField.text.Length < maxLength)
                    inputField.text += myNumber.ToString();
            });
        }
    }
}
