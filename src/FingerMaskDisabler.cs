using UnityEngine;

public class FingerMaskDisabler : MonoBehaviour {

	// Sapana basınca tiki engellemesin diye.
	void Start () {
		// The image is hidden only in dark mode and is otherwise left as it is.
		if(LevelPrefs.darkMode)
			GetComponent<UnityEngine.UI.Image>().enabled = false;
	}
}
