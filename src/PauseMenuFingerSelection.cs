using UnityEngine;
using UnityEngine.UI;

public class PauseMenuFingerSelection : MonoBehaviour {
    private void Start () {

        // Only turns the toggle on, for two-finger mode; in one-finger mode, the toggle keeps its default state.
        if (!LevelPrefs.OneFingerEnabled)
        {
            GetComponent<Toggle>().isOn = true;
        }
    }
}
