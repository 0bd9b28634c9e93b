/*
 * Shows this object only when one-finger mode is enabled in LevelPrefs.
 */
using UnityEngine;

public class TwoFingerRecommend : MonoBehaviour {


	void Start ()
    {
        if (LevelPrefs.OneFingerEnabled)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
