/*
 * Teaches the pause swipe. On enable it shows tutor and sets the Target's requiredTag to
 * "Untagged", keeping the real tag. When finger 0, on a collider not tagged "Touch", swipes
 * steeply downward, it hides tutor, disables itself and restores the tag. With nextTutor set, it
 * runs only in one-finger mode, and disabling it then shows nextTutor.
 */
using UnityEngine;

public class PauseTutorial : MonoBehaviour {

    [SerializeField] private GameObject tutor, nextTutor;

    private Touch[] touch;
    private TargetScript targetScript;
	private string requiredTag;

    private void OnDisable()
    {
        if (nextTutor != null && LevelPrefs.OneFingerEnabled)
            nextTutor.SetActive(true);               
    }

    private void OnEnable()
    {
        // In two-finger mode it disables itself at once; OnDisable then skips nextTutor because
        // the mode check fails there too.
        if (nextTutor != null && !LevelPrefs.OneFingerEnabled)
        {
            enabled = false;
            return;
        }

        tutor.SetActive(true);
        targetScript = GameObject.Find("Target").GetComponent<TargetScript>();
		requiredTag = targetScript.requiredTag;
        // The saved tag is restored at the end of the swipe.
        targetScript.requiredTag = "Untagged";
    }

    // Update is called once per frame
    private void Update()
    {
        touch = Input.touches;
        for (int i = 0; i < touch.Length; i++)
        {
            if (touch[i].fingerId == 0)
            {
                Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch[i].position);
                RaycastHit2D touchHit = Physics2D.Raycast(touchPosition, Vector2.zero);

                // The touch must hit some collider that is not tagged "Touch"; touches over empty
                // space are ignored.
                if (touchHit && !touchHit.transform.CompareTag("Touch"))
                {
                    switch (touch[i].phase)
                    {
                        case TouchPhase.Moved:
                            Vector2 delta = touch[i].deltaPosition;
                            float m = Mathf.Abs(delta.y / delta.x);
                            // This is the same steep-downward test that OneFingerTouchControl uses
                            // to pause.
                            if ((m > 1) && (delta.y < -1))
                            {
                                tutor.SetActive(false);
                                enabled = false;
								targetScript.requiredTag = requiredTag;
                            }
                            break;
                    }
                }
            }
        }
    }
}
