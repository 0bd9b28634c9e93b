/*
 * Once MakeReady enables the tap text, the first touch starts FadeOut. FadeOut waits for the time
 * that LevelFade returns, then loads the next scene in build order, wrapping to index 0 after the
 * last. ready is cleared at once, so later touches start no second fade.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
public class TutorialScene : MonoBehaviour {
    [SerializeField]
    private Text tap;
    private LevelFade lvFade;
    private bool ready;
    void Start ()
    {
        lvFade = GameObject.Find("Fade").GetComponent<LevelFade>();
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (Input.touchCount > 0 && ready == true)
        {
            ready = false;
            StartCoroutine("FadeOut");
        }
    }
    public void MakeReady()
    {
        ready = true;
        tap.enabled = true;
    }
    IEnumerator FadeOut()
    {
        float fadeTime = lvFade.BeginLevelFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % SceneManager.sceneCountInBuildSettings);
    }
}
