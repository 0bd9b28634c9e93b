/*
 * Runs the one-finger tutorial. In one-finger mode it shows tutor1 and switches to tutor2 once
 * finger 0, pressed on a "Touch" collider, drags more than 3 world units from where it began. It
 * finishes when that finger lifts while tutor2 is showing. In two-finger mode it activates the
 * sibling "Tutorial" object, enables the parent's TwoFingerTutorial and deactivates itself.
 * Finishing speeds up tutor2's fade and, after 0.75 s, stops the arrow animation near the end of a
 * loop.
 */
using System.Collections;
using UnityEngine;

public class OneFingerTutorial : MonoBehaviour
{
    private Touch[] touch;

    [SerializeField] private GameObject touchObj;
    [SerializeField] private GameObject tutor1, tutor2;
    private GameObject tutorialObj;
    private GameObject currentTutorial;
    private Animation anim;
    private Vector2 firstSwitch;

    private void OnEnable()
    {
        if (!LevelPrefs.OneFingerEnabled)
        {
            SwitchTutorial();
            return;
        }

        LevelPrefs.TutorialShown();
        tutor1.SetActive(true);
        currentTutorial = tutor1;
        tutorialObj = gameObject;
    }

    private void SwitchTutorial()
    {
        // Requires a sibling named "Tutorial" and a TwoFingerTutorial on the parent.
        transform.parent.FindChild("Tutorial").gameObject.SetActive(true);
        transform.parent.GetComponent<TwoFingerTutorial>().enabled = true;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // While touchObj is inactive, the current tutorial is hidden and no touch is read.
        if (!touchObj.activeSelf)
        {
            if (tutorialObj.activeSelf)
                currentTutorial.SetActive(false);
            return;
        }
        
        // Once touchObj returns, the mode is checked again before the tutorial reappears, because
        // it may have changed in the meantime.
        if (!currentTutorial.activeSelf)
        {
            if (!LevelPrefs.OneFingerEnabled)
            {
                SwitchTutorial();
                return;
            }

            currentTutorial.SetActive(true);
        }

        touch = Input.touches;

        // Only a single touch counts; a second finger suspends the tutorial's progress.
        if (touch.Length == 1 && touch[0].fingerId == 0)
        {
            Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch[0].position);
            RaycastHit2D touchHit = Physics2D.Raycast(touchPosition, Vector2.zero);

            if (touchHit && touchHit.transform.CompareTag("Touch"))
            {
                switch (touch[0].phase)
                {
                    case TouchPhase.Began:

                        firstSwitch = Camera.main.ScreenToWorldPoint(touch[0].position);
                        break;
                    case TouchPhase.Moved:

                        // Compares world positions, so the 3-unit threshold is in world units, not
                        // pixels.
                        if (((Vector2)Camera.main.ScreenToWorldPoint(touch[0].position) - firstSwitch).magnitude > 3)
                        {
                            tutor1.SetActive(false);
                            if (tutor2 != null)
                            {
                                currentTutorial = tutor2;
                                tutor2.SetActive(true);
                            }
                            else
                                enabled = false;
                        }

                        break;
                    case TouchPhase.Ended:

                        // A lift ends the tutorial only once tutor2 is shown.
                        if (currentTutorial != tutor2)
                            break;
                        enabled = false;

                        // This speeds tutor2's fade to three times normal.
                        tutor2.GetComponent<Animation>()["FadeAndHide"].speed = 3;
                        // Calls Finish, which starts StopAnim.
                        Invoke("Finish", .75f);
                        break;
                }
            }
        }
    }

    private void Finish()
    {
        anim = tutor2.transform.GetChild(0).GetComponent<Animation>();
        StartCoroutine("StopAnim");
    }

    private IEnumerator StopAnim() {
        // Waits until the fractional part of Lv1Arrow's time, measured in seconds, reaches 0.95,
        // so the arrow stops close to a whole-second mark.
        while (anim["Lv1Arrow"].time - (int)anim["Lv1Arrow"].time < .95f)
        {
            yield return new WaitForSeconds(0.02f);
        }
        anim.Stop();
    }
}
