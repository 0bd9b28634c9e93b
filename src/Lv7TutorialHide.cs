/*
 * Hides this tutorial object after the game has been paused and then resumed. While the object is
 * active it also shows or hides a headlight button, depending on LevelPrefs.OneFingerEnabled.
 */
using UnityEngine;

public class Lv7TutorialHide : MonoBehaviour
{
    /// <summary>
    /// Becomes true on any frame the game is paused. On the first unpaused frame after that, the
    /// object deactivates itself.
    /// </summary>
    bool ready;

    [SerializeField]
    private GameObject buttonHeadlight;

    void Update ()
    {
        if (NextLevel.gamePaused)
        {
            ready = true;
        }
        else if(ready)
        {
            this.gameObject.SetActive(false);
        }
	}

    void OnEnable()
    {
        // The headlight is optional. When it is assigned, it is shown only in one-finger mode, and
        // OnDisable always hides it again.
        if(buttonHeadlight != null)
        {
            if (LevelPrefs.OneFingerEnabled)
            {
                buttonHeadlight.SetActive(true);
            }
            else
            {
                buttonHeadlight.SetActive(false);
            }
        }
    }

    void OnDisable()
    {
        if (buttonHeadlight != null)
        {
            buttonHeadlight.SetActive(false);
        }
    }
}
