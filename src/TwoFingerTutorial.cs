/*
 * Runs a staged two-finger tutorial over the tutos panels, which need at least four entries.
 * Finger 0 must stay on a Touch-tagged collider, and holding it still shows panel 1. Touching with
 * finger 1 shows panel 2, and panel 3 follows 2 s later. Lifting finger 1 while finger 0 is held
 * completes the tutorial by disabling this component; otherwise progress restarts from panel 0.
 * When switchable and one-finger mode is on, it hands over to the one-finger tutorial instead.
 */
using UnityEngine;

public class TwoFingerTutorial : MonoBehaviour
{
    [SerializeField]
    private GameObject[] tutos;
    private Touch[] touch;
    private GameObject tutorialObj;
    [SerializeField]
    private GameObject touchObj;
    /// <summary>
    /// pass means finger 1 has touched in this attempt. secPass is false from finger 0 touching
    /// down on the area until 0.1 s after it lifts. justBegin means no progress has been made since
    /// the last restart.
    /// </summary>
    private bool pass, secPass=true, justBegin = true;
    [SerializeField]
    private bool switchable = true;
    void BeginTutorial()
    {
        // Drops any pending NextTut from the previous attempt; a pending Reset still runs.
        CancelInvoke("NextTut");
        for (int i = 0; i < tutos.Length; i++)
        {
            tutos[i].SetActive(false);
        }
        tutos[0].SetActive(true);
        justBegin = true;

    }
    void SwitchTutorial()
    {
        if(!switchable)
        {
            return;
        }
        GameObject.Find("Canvas").transform.FindChild("TutorialOneFing").gameObject.SetActive(true);
        this.enabled = false;
    }
    void OnEnable()
    {
        if(switchable && LevelPrefs.OneFingerEnabled)
        {
            SwitchTutorial();
        }
        else
        {
            tutorialObj = transform.GetChild(0).gameObject;
            BeginTutorial();
        }
    }
    void Update()
    {
        // While touchObj is inactive, the tutorial is hidden and touches are ignored.
        if (!touchObj.activeSelf)
        {
            if (tutorialObj.activeSelf)
            {
                tutorialObj.SetActive(false);
            }
            return;
        }
        // When the tutorial is shown again, it first tries to switch to the one-finger tutorial if
        // that mode was turned on in the meantime.
        if (!tutorialObj.activeSelf)
        {
            if (LevelPrefs.OneFingerEnabled)
            {
                SwitchTutorial();
                return;
            }
            else
            {
                tutorialObj.SetActive(true);
            }
        }
        touch = Input.touches;
        for (int i = 0; i < touch.Length; i++)
        {
            if (touch[i].fingerId == 0)
            {
                Vector2 touchPos = Camera.main.ScreenToWorldPoint(touch[i].position);
                RaycastHit2D touchHit = Physics2D.Raycast(touchPos, Vector2.zero);
                if (touchHit && touchHit.transform.CompareTag("Touch"))
                {
                    switch (touch[i].phase)
                    {
                        case TouchPhase.Began:
                            CancelInvoke("Reset");
                            secPass = false;
                            break;
                        case TouchPhase.Stationary:
                            if (pass == false)
                            {
                                justBegin = false;
                                tutos[0].SetActive(false);
                                tutos[1].SetActive(true);
                            }
                            break;
                        case TouchPhase.Moved:
                            justBegin = false;
                            break;
                        // secPass returns to true 0.1 s after the lift. Lifting before finger 1
                        // has touched restarts the tutorial once there is progress.
                        case TouchPhase.Ended:
                            Invoke("Reset", 0.1f);
                            if (pass == false && justBegin == false)
                            {
                                BeginTutorial();
                            }
                            break;
                    }
                }
                else if (justBegin == false)
                {
                    BeginTutorial();
                }
            }
            else if (touch[i].fingerId == 1)
            {
                switch (touch[i].phase)
                {
                    case TouchPhase.Began:
                        tutos[0].SetActive(false);
                        tutos[1].SetActive(false);
                        tutos[2].SetActive(true);
                        // Panel 3 follows after 2 s unless finger 1 lifts first.
                        Invoke("NextTut", 2);
                        pass = true;
                        justBegin = false;
                        break;
                    case TouchPhase.Stationary:
                        pass = true;
                        break;
                    case TouchPhase.Ended:
                        // CancelInvoke with no arguments drops every pending call on this
                        // component, including NextTut and a pending Reset. A finger 0 lift less
                        // than 0.1 s earlier therefore still leaves secPass false and counts as
                        // held.
                        CancelInvoke();
                        tutos[0].SetActive(false);
                        tutos[1].SetActive(false);
                        tutos[2].SetActive(false);
                        tutos[3].SetActive(false);
                        // Restart if finger 0 was not holding or no progress was made; otherwise
                        // finish.
                        if (secPass == true || justBegin == true)
                        {
                            pass = false;
                            BeginTutorial();
                        }
                        else
                        {
                            this.enabled = false;
                        }
                        break;
                }
            }
        }

    }
    void NextTut()
    {
        tutos[1].SetActive(false);
        tutos[2].SetActive(false);
        tutos[3].SetActive(true);
    }
    void Reset()
    {
        secPass = true;
    }
}
