/*
 * Lets UI buttons pick one- or two-finger control through LevelPrefs; Continue fades out and loads
 * the scene six past prevSceneCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class FingerSelection : MonoBehaviour {

	LevelFade lvFade;

	// Start is called before the first frame update
	void Start () {
		lvFade = GameObject.Find("Fade").GetComponent<LevelFade>();
	}

	public void Continue() {
		StartCoroutine ("FadeOut");
	}

	public void OneFingerEnable() {
		LevelPrefs.OneFingerEnable ();
	}

	public void TwoFingerEnable() {
		LevelPrefs.TwoFingerEnable ();
	}

	IEnumerator FadeOut() {
		// Waits as long as the fade reports before switching scenes.
		float fadeTime = lvFade.BeginLevelFade(1);
		yield return new WaitForSeconds(fadeTime);
		SceneManager.LoadScene(CurrentLevel.prevSceneCount + 6);
	}

}
