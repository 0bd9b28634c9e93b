/*
 * Runs the main menu. Awake restores the saved dark-mode choice and recolors the scene, or shows
 * the tryMe hint when no choice is saved. It then unlocks tapping after 0.4 s. Start tints the
 * sound and music buttons, scales aspectRatioValue to the screen, and starts a pulsing circle.
 * Info panels grow toward the target circle's screen point through InfoFade and shrink back
 * through InfoFadeClose. The infoFadeCompleted flag lets only one of these animations run at a
 * time, and the MakeItSure timer ends either one after one second. TapToBegin either closes an
 * open panel or starts Fade, which zooms the camera in and loads a scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour {

    private Camera mCam;
    private Transform mCamTF;
    [SerializeField]
    private float backgroundEffectSpeed = -1f;
    [SerializeField]
    private int backgroundEffectLength = 150;

    /// <summary>
    /// Added to the camera size reduction on every Fade step, then grown by 0.005 each step, so the
    /// zoom speeds up.
    /// </summary>
    private float fadeSpeed = 0.01f;
    /// <summary>
    /// Multiplied by backgroundEffectSpeed in Awake; with the defaults this gives -0.0018 per step.
    /// BackgorundEffect flips its sign every backgroundEffectLength steps, so each color channel
    /// swings by 150 × 0.0018 = 0.27 before reversing.
    /// </summary>
    private float backEffOffset = 0.0018f;
    private int backEffCount;

    [SerializeField]
    private Text title;
    [SerializeField]
    private GameObject tapInfo;
    [SerializeField]
    private Transform targetCircle;
    [SerializeField]
    private Image soundButton;
    [SerializeField]
    private Image musicButton;
    [SerializeField]
    private GameObject tryMe;

    private Sound soundScript;
    private LevelFade lvFade;
    private AudioSource openingSource;
    private SpriteRenderer circleSpriteRenderer;

    private GameObject iconOpenedObject;
    /// <summary>
    /// ready is set by MakeReady and cleared by Fade. infoOpen marks an open panel. iWantToBeSure
    /// is raised by MakeItSure one second after an info animation starts, and it breaks that
    /// animation's loop.
    /// </summary>
    private bool ready, infoOpen, iWantToBeSure;
    /// <summary>
    /// Sets how fast an info panel grows or shrinks per step. Start scales it by height/width ÷
    /// 1.7786666: when that ratio equals 1.7786666 it stays 5.38, and on a 2.0 screen it becomes
    /// about 6.05.
    /// </summary>
    float aspectRatioValue = 5.38f;

    Vector3 targetCirclePos;
    Vector3 infoObjDefPos;
    Vector3 targetCircleDefScale;

    GameObject infoObject;
    /// <summary>
    /// False while either info coroutine runs. TapToBegin, Info and Update check it before starting
    /// another one.
    /// </summary>
    bool infoFadeCompleted = true;
    Color circle1DefColor;
    Color circle2DefColor;
    Color iconDefColor;

    void Awake()
    {
        Application.targetFrameRate = 60;
        backEffOffset *= backgroundEffectSpeed;

        soundScript = GameObject.Find("GameSound").GetComponent<Sound>();
        openingSource = GameObject.Find("GameSound").GetComponent<AudioSource>();
        tapInfo.SetActive(false);
        mCam = Camera.main;
        mCamTF = mCam.transform;
        lvFade = GetComponent<LevelFade>();
        // A saved choice is applied at once. Without one, only the tryMe hint is shown, and the
        // scene keeps its authored colors.
        if (PlayerPrefs.HasKey("Dark"))
        {
            LevelPrefs.darkMode = PlayerPrefs.GetInt("Dark") == 1;
            SwitchColor();
        }
        else
        {
            tryMe.SetActive(true);
        }
        Invoke("MakeReady", 0.4f);
    }

    void Start()
    {
        circleSpriteRenderer = targetCircle.GetComponent<SpriteRenderer>();
        StartCoroutine("CircleEffect");
        if (soundScript.IsOn())
        {
            soundButton.color = new Color32(255, 255, 255, 180);
        }
        else
        {
            soundButton.color = new Color32(100, 100, 100, 180);
        }
        if (soundScript.IsMusicOn())
        {
            musicButton.color = new Color32(255, 255, 255, 180);
        }
        else
        {
            musicButton.color = new Color32(100, 100, 100, 180);
        }

        // Must run after Awake has set the base value. The result is only used by the info
        // animations.
        aspectRatioValue *= (float)Screen.height / Screen.width;
        aspectRatioValue /= 1.7786666f;

        if (LevelPrefs.bannerView != null)
        {
            LevelPrefs.bannerView.Hide();
        }
    }

    void MakeReady()
    {
        tapInfo.SetActive(true);
        ready = true;
    }

    void SwitchColor()
    {
        Color32 copyCatCol;
        Color32 copyCatSideCol;
        Color32 copyCatYazi;
        Color32 copyCatInfoBtn;

        // The shadow is looked up by name on every call, hidden, recolored and shown again. tryMe
        // is hidden on every call.
        SpriteRenderer tryMeShadow = GameObject.Find("circle_shadow").GetComponent<SpriteRenderer>();
        tryMeShadow.gameObject.SetActive(false);
        tryMe.SetActive(false);
        if (LevelPrefs.darkMode)
        {
            // In dark mode the background pulse is stopped so it cannot drift the flat camera
            // color. Light mode starts it again.
            StopCoroutine("BackgorundEffect");
            copyCatCol = new Color32(40, 40, 46, 255);
            copyCatSideCol = new Color32(40, 42, 46, 255);
            copyCatYazi = new Color32(237, 237, 237, 255);
            copyCatInfoBtn = new Color32(255, 255, 255, 35);
        }
        else
        {
            copyCatCol = new Color32(237, 237, 237, 255);
            copyCatSideCol = new Color32(237, 237, 237, 255);
            copyCatYazi = new Color32(56, 56, 56, 255);
            StartCoroutine("BackgorundEffect");
            copyCatInfoBtn = new Color32(255, 255, 255, 130);
        }

        mCam.backgroundColor = copyCatCol;
        // sharedMaterial is changed, so the color reaches every renderer that uses that material,
        // not just this one.
        GameObject.Find("Sides").transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = copyCatSideCol;
        tryMeShadow.color = copyCatInfoBtn;
        tryMeShadow.gameObject.SetActive(true);
        title.color = copyCatYazi;
        tapInfo.GetComponent<Text>().color = copyCatYazi;
    }

    public void TapToBegin()
    {
        // An open panel takes priority: tapping closes it rather than starting the game. Both
        // branches wait for any info animation to finish.
        if(infoOpen && infoFadeCompleted)
        {
            StartCoroutine("InfoFadeClose");
        }
        else if (ready && infoFadeCompleted)
        {
            if (soundScript.IsOn())
            {
                openingSource.Play();
            }
            StartCoroutine("Fade");
        }
    }

    public void Info(GameObject g)
    {
        if (infoFadeCompleted)
        {
            if (!infoOpen)
            {
                // The child at index 2 is what gets shown once the panel has finished opening.
                // targetCirclePos is stored in screen coordinates, which is the space the panel's
                // position is moved and compared in.
                iconOpenedObject = g.transform.GetChild(2).gameObject;
                infoOpen = true;
                infoObject = g;
                targetCirclePos = mCam.WorldToScreenPoint(targetCircle.position);
                StartCoroutine("InfoFade");
            }
            else
            {
                StartCoroutine("InfoFadeClose");
            }
        }
    }

    public void SoundOnOff()
    {
        if (soundScript.IsOn())
        {
            soundButton.color = new Color32(100, 100, 100, 180);
            soundScript.SoundOff();
        }
        else
        {
            soundButton.color = new Color32(255, 255, 255, 180);
            soundScript.SoundOn();
        }
    }

    public void MusicOnOff()
    {
        soundScript.MusicOnOff();
        if (soundScript.IsMusicOn())
        {
            musicButton.color = new Color32(255, 255, 255, 180);
        }
        else
        {
            musicButton.color = new Color32(100, 100, 100, 180);
        }
    }

    public void OneFingerEnable(bool enabled)
    {
        // A true argument selects TwoFingerEnable and a false one selects OneFingerEnable.
        if (enabled)
        {
            LevelPrefs.TwoFingerEnable();
        }
        else
        {
            LevelPrefs.OneFingerEnable();
        }
    }

    public void OpenLink(string s)
    {
        Application.OpenURL(s);
    }

    public void SwitchColorButton(Image img)
    {
        LevelPrefs.darkMode = !LevelPrefs.darkMode;
        PlayerPrefs.SetInt("Dark", LevelPrefs.darkMode ? 1 : 0);
        // The saved value and the flag change at once, and the recolor follows after 0.06 s.
        Invoke("SwitchColor", 0.06f);
    }

    void MakeItSure()
    {
        iWantToBeSure = true;
    }

    IEnumerator InfoFade()
    {

        // Restarts the one-second cap: any earlier MakeItSure call is cancelled, so a stale timer
        // cannot cut this animation short.
        CancelInvoke("MakeItSure");
        iWantToBeSure = false;
        Invoke("MakeItSure", 1f);

        infoFadeCompleted = false;
        Transform tf = infoObject.transform;
        infoObjDefPos = tf.position;
        // Translate by -direction × speed moves the panel toward the target. Speed falls 0.05,
        // 0.049, … by 0.001 per 0.01 s step, so the panel slows as it goes, while alpha rises by
        // speed/16.
        Vector3 direction = infoObjDefPos - targetCirclePos;
        float speed = 0.05f;
        Image img = infoObject.GetComponent<Image>();
        Image objIcon = tf.GetChild(0).GetComponent<Image>();
        iconDefColor = objIcon.color;
        float incSpeed = 0.01f;
        SpriteRenderer targetCircleSpriteRend = targetCircle.GetComponent<SpriteRenderer>();
        SpriteRenderer targetCircleChildSpriteRend = targetCircle.GetChild(0).GetComponent<SpriteRenderer>();
        targetCircleDefScale = targetCircle.localScale;
        circle1DefColor = targetCircleSpriteRend.color;
        circle2DefColor = targetCircleChildSpriteRend.color;

        while (Vector3.Distance(tf.position, targetCirclePos) > 5f)
        {
            tf.Translate(-direction * speed);
            tf.localScale += speed * aspectRatioValue * Vector3.one;
            // Icon alpha drops 0.2 per step, so a fully opaque icon is invisible after five steps.
            objIcon.color = new Color(objIcon.color.r, objIcon.color.g, objIcon.color.b, objIcon.color.a - 0.2f);
            img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a + speed / 16f);
            speed -= 0.001f;

            // The lerp factor starts at 0.01 × deltaTime × 100 and incSpeed grows by 0.008 per
            // step, so the circle shrinks and fades faster over time.
            targetCircle.localScale = Vector3.Lerp(targetCircle.localScale, Vector3.zero, incSpeed * Time.deltaTime * 100);
            targetCircleSpriteRend.color = Color.Lerp(targetCircleSpriteRend.color, Color.clear, incSpeed * Time.deltaTime * 100);
            targetCircleChildSpriteRend.color = Color.Lerp(targetCircleChildSpriteRend.color, Color.clear, incSpeed * Time.deltaTime * 100);
            incSpeed += 0.008f;

            if (iWantToBeSure)
            {
                break;
            }

            yield return new WaitForSeconds(0.01f);
        }

        // Whether the loop ended within 5 units or through the timer, the panel snaps exactly onto
        // the target.
        tf.position = targetCirclePos;
        iconOpenedObject.SetActive(true);
        infoFadeCompleted = true;
    }

    IEnumerator InfoFadeClose()
    {
        infoFadeCompleted = false;
        CancelInvoke("MakeItSure");
        iWantToBeSure = false;
        Invoke("MakeItSure", 1f);
        Transform tf = infoObject.transform;
        // Reverses the InfoFade movement. The circle scale and colors saved there are restored
        // afterwards.
        Vector3 direction = targetCirclePos - infoObjDefPos;
        float speed = 0.05f;
        Image img = infoObject.GetComponent<Image>();
        Image objIcon = tf.GetChild(0).GetComponent<Image>();
        iconOpenedObject.SetActive(false);
        float incSpeed = 0.01f;
        SpriteRenderer targetCircleSpriteRend = targetCircle.GetComponent<SpriteRenderer>();
        SpriteRenderer targetCircleChildSpriteRend = targetCircle.GetChild(0).GetComponent<SpriteRenderer>();

        while (Vector3.Distance(tf.position, infoObjDefPos) > 5f)
        {
            tf.Translate(-direction * speed);
            tf.localScale -= speed * aspectRatioValue * Vector3.one;
            objIcon.color = new Color(objIcon.color.r, objIcon.color.g, objIcon.color.b, objIcon.color.a + 0.2f);
            img.color = new Color(img.color.r, img.color.g, img.color.b, img.color.a - speed / 16f);
            speed -= 0.001f;

            targetCircle.localScale = Vector3.Lerp(targetCircle.localScale, targetCircleDefScale, incSpeed * Time.deltaTime * 100);
            targetCircleSpriteRend.color = Color.Lerp(targetCircleSpriteRend.color, circle1DefColor, incSpeed * Time.deltaTime * 100);
            targetCircleChildSpriteRend.color = Color.Lerp(targetCircleChildSpriteRend.color, circle2DefColor, incSpeed * Time.deltaTime * 100);
            incSpeed += 0.008f;

            if (iWantToBeSure)
            {
                break;
            }

            yield return new WaitForSeconds(0.01f);
        }

        tf.position = infoObjDefPos;
        // Scale is reset to one, not to a saved value. The icon color saved in InfoFade is also
        // restored, so the next open starts from a consistent state.
        tf.localScale = Vector3.one;
        targetCircle.localScale = targetCircleDefScale;
        targetCircleSpriteRend.color = circle1DefColor;
        targetCircleChildSpriteRend.color = circle2DefColor;
        objIcon.color = iconDefColor;
        infoOpen = false;
        infoFadeCompleted = true;
    }

    IEnumerator BackgorundEffect()
    {
        // Runs until it is stopped by name from SwitchColor.
        while (true)
        {
            mCam.backgroundColor += new Color(backEffOffset, backEffOffset, backEffOffset);
            backEffCount++;
            if (backEffCount == backgroundEffectLength)
            {
                backEffCount = 0;
                backEffOffset *= -1f;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator CircleEffect()
    {
        byte alphaVal = 0;

        while (true)
        {
            // PingPong yields 0–70 over 3.5 s each way. Adding 25 gives an alpha between 25 and 95
            // out of 255, on a 7-second cycle.
            alphaVal = (byte)Mathf.PingPong(Time.time * 20, 70);
            circleSpriteRenderer.color = new Color32(255, 255, 255, (byte)(alphaVal + 25));
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator Fade()
    {
        ready = false;
        lvFade.BeginLevelFade(1);
        GameObject.Find("Sides").SetActive(false);
        // The camera both zooms in and moves down by 0.05 each 0.01 s step, until its size reaches
        // 0.2.
        while (mCam.orthographicSize > 0.2f)
        {
            mCam.orthographicSize -= fadeSpeed;
            mCamTF.position -= new Vector3(0f, 0.05f, 0f);
            fadeSpeed += 0.005f;
            yield return new WaitForSeconds(0.01f);
        }

        // Scene 2 is requested only when LevelStatus[1] is 255.
        if (LevelPrefs.LevelStatus[1] == 255)
        {
            SceneManager.LoadScene(2);
            yield return null;
        }
        SceneManager.LoadScene(1);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes a fully opened panel. In every other case, including while an info
            // animation is running, it quits.
            if(infoOpen && infoFadeCompleted)
            {
                StartCoroutine("InfoFadeClose");
            }
            else
            {
                Application.Quit();
            }
        }
    }

}
