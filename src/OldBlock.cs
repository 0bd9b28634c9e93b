/*
 * Makes a block vanish when hit by an object carrying the required tag, and restore itself when
 * re-enabled. Each animation is a coroutine stepping every 0.02 s. A MakeItSure timer sets
 * iWantToBeSure, so a loop also stops after a fixed time even if it never converges. The collider
 * is off while an animation runs and is enabled again when it settles. Warn plays a
 * grow-then-shrink pulse, then calls TouchControl.MakeSapanGreatAgain.
 */
using UnityEngine;
using System.Collections;

public class OldBlock : MonoBehaviour
{

    [SerializeField]
    string requiredTag;
    Transform tf;
    SpriteRenderer sr;
    [SerializeField]
    float colorFadeSpeed = 0.2f;
    [SerializeField]
    float sizeFadeSpeed = 0.01f;
    Vector3 defaultScale;
    Color defaultColor;
    Collider2D coll2D;
    bool destroying = false;
    /// <summary>
    /// Shared by every block. It is cleared when a block starts vanishing; if it is true when the
    /// fade ends, that block restores instead of deactivating.
    /// </summary>
    static public bool recentlyRecovered = false;
    TouchControl touchControl;
    bool iWantToBeSure;
    [SerializeField]
    bool moving = false;

    void Awake()
    {
        tf = transform;
        sr = tf.GetComponent<SpriteRenderer>();
        coll2D = tf.GetComponent<Collider2D>();
        touchControl = GameObject.Find("Touch Control").GetComponent<TouchControl>();
        defaultScale = tf.localScale;
        defaultColor = sr.color;
        // An empty inspector tag falls back to the one on the Target object's TargetScript.
        if (requiredTag == string.Empty)
        {
            requiredTag = GameObject.Find("Target").GetComponent<TargetScript>().requiredTag;
        }
    }

    void Start()
    {
        if (GetComponent<MovingBlock>() != null)
        {
            moving = true;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag(requiredTag) && !destroying)
        {
            StartCoroutine("DestroySlowlyButPainful");
        }
    }

    /// <summary>
    /// On first enable Unity calls this before Start, so that first restore sees only the
    /// serialized moving value.
    /// </summary>
    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine("OkIMissYouComeBackHere");
    }

    public void Warn()
    {
        StartCoroutine("CmonImHerePleaseDontForgetMe");
    }

    void MakeItSure()
    {
        iWantToBeSure = true;
    }

    IEnumerator DestroySlowlyButPainful()
    {
        destroying = true;
        StopCoroutine("OkIMissYouComeBackHere");
        // Cancelling first keeps an older timer from cutting this fade short. The new timer caps
        // the fade at 1.5 s.
        CancelInvoke("MakeItSure");
        iWantToBeSure = false;
        Invoke("MakeItSure", 1.5f);
        recentlyRecovered = false;
        coll2D.enabled = false;
        // For example, with colorFadeSpeed 0.2 from alpha 1, alpha goes 0.8, 0.6, 0.4, 0.2, then
        // about 0. The loop ends after five steps with scale grown by 5 × sizeFadeSpeed.
        while (sr.color.a > 0.1f)
        {
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a - colorFadeSpeed);
            tf.localScale = new Vector3(tf.localScale.x+sizeFadeSpeed, tf.localScale.y+sizeFadeSpeed, tf.localScale.z+sizeFadeSpeed);
            yield return new WaitForSeconds(0.02f);
            if (iWantToBeSure)
            {
                break;
            }
        }
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
        if (recentlyRecovered)
        {
            StartCoroutine("OkIMissYouComeBackHere");
        }
        else
        {
            gameObject.SetActive(false);
        }
        destroying = false;
    }

    IEnumerator OkIMissYouComeBackHere()
    {
        // Moving blocks skip the eased return and jump straight to default color and scale.
        if (!moving)
        {
            coll2D.enabled = true;
            CancelInvoke("MakeItSure");
            iWantToBeSure = false;
            Invoke("MakeItSure", 1.5f);
            while (Vector3.Distance(tf.localScale, defaultScale) > 0.01f)
            {
                // Each step closes a Time.deltaTime × 6 share of the remaining gap. The loop
                // therefore ends on the 0.01 threshold or on the 1.5 s timer.
                sr.color = Color.Lerp(sr.color, defaultColor, Time.deltaTime * 6);
                tf.localScale = Vector3.Lerp(tf.localScale, defaultScale, Time.deltaTime * 6);
                yield return new WaitForSeconds(0.02f);
                if (iWantToBeSure)
                {
                    break;
                }
            }
        }
        sr.color = defaultColor;
        tf.localScale = defaultScale;
        coll2D.enabled = true;
    }
    IEnumerator CmonImHerePleaseDontForgetMe()
    {
        coll2D.enabled = false;
        CancelInvoke("MakeItSure");
        iWantToBeSure = false;
        Invoke("MakeItSure", 0.8f);
        // Growth starts at a tenth of sizeFadeSpeed and speeds up by sizeFadeSpeed/16 each step,
        // until scale is 0.1 from default or 0.8 s pass. The shrink phase then slows by the same
        // step, bounded by its own 0.8 s timer.
        float speed = sizeFadeSpeed/10;
        while (Vector3.Distance(tf.localScale, defaultScale) < 0.1f)
        {
            tf.localScale = new Vector3(tf.localScale.x + speed, tf.localScale.y + speed, tf.localScale.z + speed);
            speed += sizeFadeSpeed/16;
            yield return new WaitForSeconds(0.02f);
            if (iWantToBeSure)
            {
                break;
            }
        }
        CancelInvoke("MakeItSure");
        iWantToBeSure = false;
        Invoke("MakeItSure", 0.8f);
        while (Vector3.Distance(tf.localScale, defaultScale) > 0.005f)
        {
            tf.localScale = new Vector3(tf.localScale.x - speed, tf.localScale.y - speed, tf.localScale.z - speed);
            speed -= sizeFadeSpeed/16;
            yield return new WaitForSeconds(0.02f);
            if (iWantToBeSure)
            {
                break;
            }
        }
        tf.localScale = defaultScale;
        coll2D.enabled = true;
        // After 0.3 s, MakeSapanGreatAgainRef cancels every pending Invoke on this block,
        // MakeItSure included, before calling TouchControl.
        Invoke("MakeSapanGreatAgainRef", 0.3f);
    }

    void MakeSapanGreatAgainRef()
    {
        CancelInvoke();
        touchControl.MakeSapanGreatAgain();
    }
}
