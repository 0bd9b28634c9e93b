/*
 * Runs the three-tab scroll view of the level selection screen. ScrollChange receives the scroll
 * position and disables the tab whose section is in view. The Go methods cancel any current
 * motion, give the content a velocity in proportion to its distance from the target, and, for the
 * middle tab, start midCheck to snap it into place. In dark mode, Start recolors the camera,
 * sides, title, back button, tabs and lines once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuTabAndColor : MonoBehaviour {
    [SerializeField]
    private Button tab1, tab2, tab3;

    [SerializeField]
    private Image[] lrLines;
    ScrollRect scRect;
    RectTransform rt;
    float midPoint;

	// Use this for initialization
	void Start () {
        scRect = GetComponent<ScrollRect>();
        rt = scRect.content;
        // The middle section's content position is taken from
        // LevelSelectionScript.twoBallStartPoint, 70 units further on.
        midPoint = -LevelSelectionScript.twoBallStartPoint - 70f;
        if(LevelPrefs.darkMode)
        {
            SwitchColor();
        }
	}
	
	public void ScrollChange (Vector2 v)
    {
        // v.y is the normalized position, with 0 at the bottom. For example, with midPoint 400 and
        // a content height of 2000, the middle tab is disabled for 0.02 ≤ v.y < 0.75, tab3 below
        // 0.02, and tab1 above 0.75.
        if(v.y < 0.02f)
        {
            tab1.interactable = true;
            tab2.interactable = true;
            tab3.interactable = false;
        }
        else if(v.y < 1 - midPoint/rt.sizeDelta.y - 0.05f)
        {
            tab1.interactable = true;
            tab2.interactable = false;
            tab3.interactable = true;
        }
        else
        {
            tab1.interactable = false;
            tab2.interactable = true;
            tab3.interactable = true;
        }
	}

    public void GoToOneBall()
    {
        rt.localPosition = new Vector2(0f, rt.localPosition.y - 1f);
        scRect.StopMovement();
        StopCoroutine("midCheck");
        // A velocity of -y × 2.1 pushes the content toward position 0 and fades under the
        // ScrollRect's deceleration.
        scRect.velocity = new Vector2(0f, -rt.localPosition.y * 2.1f);
    }

    public void GoToTwoBall()
    {
        if (rt.localPosition.y > midPoint)
        {
            rt.localPosition = new Vector2(0f, rt.localPosition.y - 1f);
        }
        else
        {
            rt.localPosition = new Vector2(0f, rt.localPosition.y + 1f);
        }
        scRect.StopMovement();
        StopCoroutine("midCheck");
        // Overshooting is caught by midCheck, which is restarted here. The other Go methods stop
        // it so it cannot snap during their scrolls.
        scRect.velocity = new Vector2(0f, (midPoint - rt.localPosition.y) * 2.1f);
        StartCoroutine("midCheck");
    }

    public void GoToSecret()
    {
        rt.localPosition = new Vector2(0f, rt.localPosition.y + 1f);
        scRect.StopMovement();
        StopCoroutine("midCheck");
        scRect.velocity = new Vector2(0f, (rt.sizeDelta.y - rt.localPosition.y) * 2.1f);
    }

    IEnumerator midCheck()
    {
        while (true)
        {
            // Within 5 units of midPoint, motion stops and the content is placed exactly at
            // midPoint. The coroutine then stops itself.
            if (Mathf.Abs(rt.localPosition.y - midPoint) < 5f)
            {
                scRect.StopMovement();
                rt.localPosition = new Vector3(0f, midPoint, 0f);
                StopCoroutine("midCheck");
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    void SwitchColor()
    {
        Color32 copyCatCamCol = new Color32(40, 40, 46, 255);
        Color32 copyCatCol = new Color32(40, 42, 46, 255);
        Color32 copyCatYaziCol = new Color32(237, 237, 237, 255);
        Camera.main.backgroundColor = copyCatCamCol;
        // Also writes to a shared material, so other renderers that use it change color too.
        GameObject.Find("Sides").transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = copyCatCol;
        GameObject.Find("Sapan").GetComponent<Text>().color = copyCatYaziCol;

        Button back = GameObject.Find("Back").GetComponent<Button>();
        ColorBlock colBlock = back.colors;
        colBlock.normalColor = new Color32(220, 220, 220, 255);
        colBlock.highlightedColor = new Color32(200, 200, 200, 255);
        colBlock.pressedColor = new Color32(150, 150, 150, 255);
        back.colors = colBlock;

        tab1.GetComponent<Image>().color = copyCatCol;
        tab2.GetComponent<Image>().color = copyCatCol;
        tab3.GetComponent<Image>().color = copyCatCol;

        for (int i = 0; i < lrLines.Length; i++)
        {
            lrLines[i].color = copyCatYaziCol;
        }
    }
}
