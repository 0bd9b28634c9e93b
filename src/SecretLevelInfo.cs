/*
 * Shows a popup beside a tapped level icon for 1.3 s, but only while
 * LevelSelectionScript.notOpenedLevelCount is 4 or less; the popup starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecretLevelInfo : MonoBehaviour
{
    private Image img;
    private Text txt;
    // Use this for initialization
    void Start()
    {
        img = GetComponent<Image>();
        txt = transform.GetChild(0).GetComponent<Text>();

        img.enabled = false;
        txt.enabled = false;
    }

    public void ShowInfo(GameObject g) {
        if (LevelSelectionScript.notOpenedLevelCount > 4)
            return;

        RectTransform rt = GetComponent<RectTransform>();
        Vector3 iconPosition = g.GetComponent<RectTransform>().position, infoPosition = rt.position;
        // Keeps the popup's own x, takes the icon's y plus 54, and fixes z at 6.
        rt.position = new Vector3(infoPosition.x, iconPosition.y + 54, 6);

        img.enabled = true;
        txt.enabled = true;
        // Cancelling first means a repeated tap restarts the 1.3 s timer.
        CancelInvoke("HideInfo");
        Invoke("HideInfo", 1.3f);
    }

    void HideInfo() {
        img.enabled = false;
        txt.enabled = false;
    }
}
