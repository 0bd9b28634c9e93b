/*
 * Switches between one- and two-finger input and shows the matching tutorial. Awake hides the
 * tutorial for the mode not saved in LevelPrefs. FingerChange saves the chosen mode, enables
 * TouchControl or OneFingerTouchControl, schedules the tutorial and resumes play through
 * NextLevel.Continue.
 */
using UnityEngine;

public class OneFingerEnabler : MonoBehaviour
{
    Transform touch;
    [SerializeField]
    GameObject oneFingTutorial;
    [SerializeField]
    GameObject twoFingTutorial;
    [SerializeField]
    bool checkShown = true;
    /// <summary>
    /// Start clears this after 0.2 s. A FingerChange call arriving before then is ignored, and that
    /// call clears the flag itself.
    /// </summary>
    bool skipFirst = true;

    // Use this for initialization
    void Awake()
    {
        if (oneFingTutorial != null)
        {
            if (!LevelPrefs.OneFingerEnabled)
            {
                oneFingTutorial.SetActive(false);
            }
        }
        if (twoFingTutorial != null)
        {
            if (LevelPrefs.OneFingerEnabled)
            {
                twoFingTutorial.SetActive(false);
            }
        }
        touch = GameObject.Find("Touch Control").transform;
    }

    void Start()
    {
        if (skipFirst)
        {
            Invoke("WaitForSkip", 0.2f);
        }
    }
    void WaitForSkip()
    {
        skipFirst = false;
    }

    public void FingerChange(bool enabled)
    {
        if (skipFirst)
        {
            skipFirst = false;
            return;
        }
        if (enabled)
        {
            LevelPrefs.TwoFingerEnable();
            CancelInvoke("ShowTutorial");
            if (oneFingTutorial != null)
            {
                oneFingTutorial.SetActive(false);
            }
            if (twoFingTutorial != null)
            {
                // The tutorial is scheduled when checkShown is off, or when LevelPrefs does not
                // yet report it as shown.
                if (!checkShown)
                {
                    Invoke("ShowTutorial", 0.3f);                    
                }
                else if (!LevelPrefs.Shown)
                {
                    Invoke("ShowTutorial", 0.3f);                    
                }
            }
        }
        else
        {
            LevelPrefs.OneFingerEnable();
            CancelInvoke("ShowTutorial");
            if (twoFingTutorial != null)
            {
                twoFingTutorial.SetActive(false);
            }
            if (oneFingTutorial != null)
            {
                if (!checkShown)
                {
                    Invoke("ShowTutorial", 0.3f);
                }
                else if (!LevelPrefs.Shown)
                {
                    Invoke("ShowTutorial", 0.3f);
                }
            }
        }
        // True enables TouchControl and disables OneFingerTouchControl; false does the reverse.
        // Both components must be on the Touch Control object.
        touch.GetComponent<TouchControl>().enabled = enabled;
        touch.GetComponent<OneFingerTouchControl>().enabled = !enabled;
        GameObject.Find("Canvas").GetComponent<NextLevel>().Continue();
    }

    /// <summary>
    /// Picks the tutorial from the saved mode and records it as shown. It then sets checkShown, so
    /// later changes in this scene consult LevelPrefs.Shown.
    /// </summary>
    void ShowTutorial()
    {
        if (LevelPrefs.OneFingerEnabled)
        {
            oneFingTutorial.SetActive(true);
        }
        else
        {
            twoFingTutorial.SetActive(true);
        }
        LevelPrefs.TutorialShown();
        checkShown = true;
    }
}
