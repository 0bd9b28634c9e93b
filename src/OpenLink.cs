/*
 * Opens web addresses and, through a coroutine, waits for the duration returned by a LevelFade on
 * the object named "Fade" before loading build scene 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpenLink : MonoBehaviour
{
    public void OpenURL(string s)
    {
        Application.OpenURL(s);
    }

    public void LoadMenu()
	{
        // The coroutine is started by name, so this string must match the FadeOut method name.
        StartCoroutine("FadeOut");
	}

    System.Collections.IEnumerator FadeOut()
    {
        LevelFade lvFade = GameObject.Find("Fade").GetComponent<LevelFade>();
        float fadeTime = lvFade.BeginLevelFade(1);
        // Loading waits until the fade reports it is finished.
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(0);
    }
}
