/*
 * Shows the level number in this object's Text: build index minus prevSceneCount, so index 3 shows
 * 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CurrentLevel : MonoBehaviour {

	public static int prevSceneCount = 1;

    void Awake () {
		transform.GetComponent<UnityEngine.UI.Text> ().text = (SceneManager.GetActiveScene ().buildIndex - prevSceneCount).ToString();
    }
}
