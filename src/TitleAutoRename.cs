using TMPro;
using UnityEngine;

public class TitleAutoRename : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        // Label text is set once at start and is not localized.
        GetComponent<TextMeshProUGUI>().text = "LEVEL " + GameManager.instance.currentLevel;
    }
}
