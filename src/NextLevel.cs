/*
 * Runs the in-level pause menu and scene changes. Pause and Continue slide the pause panel and the
 * finger-select panel with coroutines, and two flags keep a slide from restarting midway. The
 * actual freeze happens in OnApplicationPause, which sets Time.timeScale to 0, deactivates touch
 * input, shows the played time and, for unpaid players, the banner. Next, Replay and Exit start a
 * LevelFade fade and load a scene once the returned fade time has passed. The statics gamePaused
 * and menuElapsedTime are shared with other scripts and reset in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class NextLevel : MonoBehaviour
{

    //          menu scripts                    //
    LevelFade lvFade;
    GameObject touchObj;
    RectTransform pauseMenu;
    RectTransform fingerSelect;
    TouchControl touchControl;
    GameObject midPointWarnArrow;
    float beginTime;
    Text menuElapsedTimeText;
    [HideInInspector]
    public static float menuElapsedTime = 0;
    PauseSwipeUp swipeUp;
    SpriteRenderer dottedLine;
    Color defDotColor;

    /// <summary>
    /// These are true while a PauseIn or PauseOut slide runs. Pause and Continue start no new slide
    /// while either is set.
    /// </summary>
    private bool pauseInWorking;
    private bool pauseOutWorking;

    public static bool gamePaused;


    /// <summary>
    /// Each lookup by name or child path must find its object, or the chained GetComponent throws.
    /// The statics are reset here because they keep their values across scene loads.
    /// </summary>
    void Awake()
    {
        lvFade = GameObject.Find("Fade").GetComponent<LevelFade>();
        touchObj = GameObject.Find("Touch Control");
        pauseMenu = transform.FindChild("PauseMenu").GetComponent<RectTransform>();
        fingerSelect = transform.FindChild("FingerSelect").GetComponent<RectTransform>();
        menuElapsedTimeText = pauseMenu.transform.FindChild("TimeElapsed").GetComponent<Text>();
        swipeUp = pauseMenu.GetComponent<PauseSwipeUp>();
        menuElapsedTimeText.enabled = false;
        midPointWarnArrow = transform.FindChild("Warning").GetChild(0).gameObject;
        touchControl = touchObj.GetComponent<TouchControl>();
        dottedLine = touchControl.dottedLine;
        defDotColor = dottedLine.color;
        TargetScript.isGameFinished = false;
        menuElapsedTime = 0;
        gamePaused = false;
    }

    public void Next()
    {
        StartCoroutine("FadeOut");
    }

    public void Continue()
    {
        if (gamePaused)
        {
            // Adds the span since the pause began to the paused total. For example, resuming at 40
            // s with beginTime 30 s adds 10 s.
            menuElapsedTime += (Time.timeSinceLevelLoad - beginTime);
        }
        // The time scale is restored before PauseOut starts because its WaitForSeconds runs on
        // scaled time and would not advance at scale 0.
        Time.timeScale = 1;
        touchObj.SetActive(true);

        if (!pauseOutWorking && !pauseInWorking)
        {
            StopAllCoroutines();
            StartCoroutine("PauseOut");
            StartCoroutine("FingerOut");
        }
        if (!LevelPrefs.Paid)
        {
            LevelPrefs.bannerView.Hide();
        }
    }

    public void Replay()
    {
        Time.timeScale = 1;
        StartCoroutine("FadeOutReplay");
    }

    public void Exit()
    {
        Time.timeScale = 1;
        StartCoroutine("FadeOutExit");
    }

    public void Pause()
    {
        if (!pauseInWorking && !pauseOutWorking)
        {
            StopAllCoroutines();
            StartCoroutine("PauseIn");
            StartCoroutine("FingerIn");
        }
    }

    /// <summary>
    /// Eases the panel up with a lerp factor that reaches 1 after 0.5 s. It aims 28 units past half
    /// height so the loop condition must fail, then sets half height plus 20.
    /// </summary>
    IEnumerator FingerIn()
    {
        float beginTime = Time.time;
        while (fingerSelect.anchoredPosition.y < fingerSelect.sizeDelta.y/2)
        {
            fingerSelect.anchoredPosition = Vector3.Lerp(fingerSelect.anchoredPosition, new Vector3(0, fingerSelect.sizeDelta.y/2+28, 0), (Time.time - beginTime) * 2);
            yield return new WaitForSeconds(0.02f);
        }
        fingerSelect.anchoredPosition = new Vector3(0, fingerSelect.sizeDelta.y / 2 + 20, 0);
    }

    IEnumerator FingerOut()
    {
        float beginTime = Time.time;
        while (fingerSelect.anchoredPosition.y > -fingerSelect.sizeDelta.y / 2)
        {
            fingerSelect.anchoredPosition = Vector3.Lerp(fingerSelect.anchoredPosition, new Vector3(0, -fingerSelect.sizeDelta.y/2-2, 0), (Time.time - beginTime) * 2);
            yield return new WaitForSeconds(0.02f);
        }
        fingerSelect.anchoredPosition = new Vector3(0, -fingerSelect.sizeDelta.y / 2, 0);
    }

    /// <summary>
    /// Slides the panel down to -height/2, aiming 2 units past so the loop ends, then calls
    /// OnApplicationPause(true). The freeze therefore only comes after the slide, which runs at
    /// normal time scale.
    /// </summary>
    IEnumerator PauseIn()
    {
        pauseInWorking = true;
        float beginTime = Time.time;
        swipeUp.enabled = true;
        while (pauseMenu.anchoredPosition.y > -pauseMenu.sizeDelta.y / 2)
        {
            midPointWarnArrow.SetActive(false);
            pauseMenu.anchoredPosition = Vector3.Lerp(pauseMenu.anchoredPosition, new Vector3(0, -pauseMenu.sizeDelta.y/2-2, 0), (Time.time - beginTime) * 2);
            yield return new WaitForSeconds(0.01f);
        }
        pauseMenu.anchoredPosition = new Vector3(0, -pauseMenu.sizeDelta.y / 2, 0);
        midPointWarnArrow.SetActive(false);
        OnApplicationPause(true);
        pauseInWorking = false;
    }

    IEnumerator PauseOut()
    {
        pauseOutWorking = true;
        OnApplicationPause(false);
        swipeUp.enabled = false;
        float beginTime = Time.time;
        while (pauseMenu.anchoredPosition.y < pauseMenu.sizeDelta.y/2)
        {
            pauseMenu.anchoredPosition = Vector3.Lerp(pauseMenu.anchoredPosition, new Vector3(0, pauseMenu.sizeDelta.y/2+2, 0), (Time.time - beginTime) * 2);
            yield return new WaitForSeconds(0.01f);
        }
        pauseMenu.anchoredPosition = new Vector3(0, pauseMenu.sizeDelta.y / 2, 0);
        pauseOutWorking = false;
        menuElapsedTimeText.enabled = false;

    }

    IEnumerator FadeOut()
    {
        float fadeTime = lvFade.BeginLevelFade(1);
        int currentScene = SceneManager.GetActiveScene().buildIndex;
        int nextScene = currentScene + 1;
        // Wraps to scene 1. For example, with 20 scenes in the build, index 14 gives next 15,
        // which equals 20 - 5, so scene 1 loads.
        if (nextScene == SceneManager.sceneCountInBuildSettings-5)//BUILD
        {
            nextScene = 1;
        }
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(nextScene);
    }
    IEnumerator FadeOutReplay()
    {
        float fadeTime = lvFade.BeginLevelFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    IEnumerator FadeOutExit()
    {
        float fadeTime = lvFade.BeginLevelFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Escape resumes through Continue when paused. Otherwise it pauses at once via
    /// OnApplicationPause, which places the panels directly with no slide.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gamePaused)
            {
                Continue();
            }
            else
            {
                OnApplicationPause(true);
            }
        }
    }

    /// <summary>
    /// Unity also sends this message when the app is paused or resumed. It does nothing before
    /// pauseMenu is set or after the game is finished. A false status only clears gamePaused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseMenu == null || TargetScript.isGameFinished)
        {
            return;
        }
        gamePaused = pauseStatus;
        if (pauseStatus)
        {
            beginTime = Time.timeSinceLevelLoad;
            // For example, 52.3 s since load with 12 s paused shows "40.3s".
            menuElapsedTimeText.text = (Time.timeSinceLevelLoad - menuElapsedTime).ToString("0.0")+"s";
            Time.timeScale = 0;
            touchObj.SetActive(false);
            dottedLine.color = defDotColor;
            pauseMenu.anchoredPosition = new Vector3(0, -pauseMenu.sizeDelta.y / 2, 0);
            fingerSelect.anchoredPosition = new Vector3(0, fingerSelect.sizeDelta.y / 2 + 20, 0);
            menuElapsedTimeText.enabled = true;
            if (!LevelPrefs.Paid)
            {
                LevelPrefs.bannerView.Show();
            }
        }
    }
}
