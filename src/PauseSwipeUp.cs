/*
 * While enabled, resumes the level through NextLevel.Continue when the first touch moves steeply
 * upward; enabling it shows the banner unless LevelPrefs.Paid is set.
 */
using UnityEngine;

public class PauseSwipeUp : MonoBehaviour
{
    private NextLevel nl;
    private Touch touch;
    private Vector2 positionDiff;
    private void Start()
    {
        nl = GameObject.Find("Canvas").GetComponent<NextLevel>();
    }

    private void OnEnable()
    {
        if (!LevelPrefs.Paid) LevelPrefs.bannerView.Show();
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            positionDiff = touch.deltaPosition;
            // Rescales the delta from the touch's own sample time to this frame's unscaled time,
            // so the 10-pixel test does not depend on Time.timeScale.
            if (touch.deltaTime != 0)
                positionDiff *= Time.unscaledDeltaTime / touch.deltaTime;

            // The swipe must be mostly vertical (slope above 1) and upward by more than 10.
            float m = Mathf.Abs(positionDiff.y / positionDiff.x);

            if ((m > 1) && (positionDiff.y > 10))
                nl.Continue();
        }
    }
}
