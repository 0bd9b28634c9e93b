/*
 * Animates the color of one component on this GameObject. Start picks a material Renderer, Text,
 * SpriteRenderer or Image according to objectType, records its starting color as defColor and
 * starts the matching coroutine. That coroutine then acts on fadeType: it lerps between defColor
 * and targetColor, loops a ping-pong, or, for sprites, starts a repeating visibility check. Only
 * the Text path can be restarted from outside, through TextFadeOut and TextFadeIn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ObjFader : MonoBehaviour
{
    private enum ObjType
    {
        Sprite,
        Shader,
        Text,
        Image
    }
    private enum FadeType
    {
        FadeOut,
        FadeIn,
        PingPong,
        Hide
    }

    [SerializeField]
    ObjType objectType;

    [SerializeField]
    FadeType fadeType;

    [SerializeField]
    Color targetColor;

    Color defColor;
    Renderer rend;
    Text txt;
    SpriteRenderer sr;
    Image img;

    [SerializeField]
    private float pingPongDuration = 0.8f;
    [SerializeField]
    private float fadeSpeed = 0.1f;
    [SerializeField]
    float hideTime = 3f;

    // Use this for initialization
    void Start()
    {
        if (objectType == ObjType.Shader)
        {
            rend = GetComponent<Renderer>();
            defColor = rend.material.color;
            StartCoroutine("ShaderFade");
        }
        else if (objectType == ObjType.Text)
        {
            txt = GetComponent<Text>();
            defColor = txt.color;
            StartCoroutine("TextFade");
        } else if (objectType == ObjType.Sprite)
        {
            sr = GetComponent<SpriteRenderer>();
            defColor = sr.color;
            StartCoroutine("SpriteFade");
        } else if (objectType == ObjType.Image)
        {
            img = GetComponent<Image>();
            defColor = img.color;
            StartCoroutine("ImageFade");
        }
    }

    IEnumerator ShaderFade()
    {
        float beginTime = Time.unscaledTime;
        switch (fadeType)
        {
            case FadeType.FadeOut:
                // Color.Lerp clamps its factor at 1, so the color settles at targetColor. The loop
                // therefore ends only if targetColor's alpha is 0.1 or less.
                while (rend.material.color.a > 0.1f)
                {
                    rend.material.color = Color.Lerp(defColor, targetColor, (Time.unscaledTime - beginTime) * fadeSpeed);
                    yield return new WaitForSeconds(0.01f);
                }
                rend.material.color = targetColor;
                break;

            case FadeType.FadeIn:
                // FadeIn does nothing here, and Hide has no case in this switch, so both leave the
                // material unchanged.
                break;

            case FadeType.PingPong:
                while (true)
                {
                    // This uses absolute unscaled time rather than beginTime, so the phase does
                    // not depend on when the coroutine started. The loop never ends.
                    float lerp = Mathf.PingPong(Time.unscaledTime, pingPongDuration) / pingPongDuration;
                    rend.material.color = Color.Lerp(defColor, targetColor, lerp);
                    yield return new WaitForSeconds(0.01f);
                }
        }
    }
    IEnumerator TextFade()
    {
        float beginTime = Time.unscaledTime;
        switch (fadeType)
        {
            case FadeType.FadeOut:
                while (txt.color.a > 0.1f)
                {
                    txt.color = Color.Lerp(defColor, targetColor, (Time.unscaledTime - beginTime) * fadeSpeed);
                    yield return new WaitForSeconds(0.01f);
                }
                txt.color = targetColor;
                break;

            case FadeType.FadeIn:
                // Starts from targetColor whatever the current color is, stops within 0.1 alpha of
                // the default, then sets the default exactly.
                while (txt.color.a < defColor.a - 0.1f)
                {
                    txt.color = Color.Lerp(targetColor, defColor, (Time.unscaledTime - beginTime) * fadeSpeed);
                    yield return new WaitForSeconds(0.01f);
                }
                txt.color = defColor;
                break;

            case FadeType.PingPong:
                while (true)
                {
                    float lerp = Mathf.PingPong(Time.unscaledTime, pingPongDuration) / pingPongDuration;
                    txt.color = Color.Lerp(defColor, targetColor, lerp);
                    yield return new WaitForSeconds(0.01f);
                }
        }
    }
    IEnumerator SpriteFade()
    {
        float beginTime = Time.unscaledTime;
        switch (fadeType)
        {
            case FadeType.FadeOut:
                while (sr.color.a > 0.1f)
                {
                    sr.color = Color.Lerp(defColor, targetColor, (Time.unscaledTime - beginTime) * fadeSpeed);
                    yield return new WaitForSeconds(0.01f);
                }
                sr.color = targetColor;
                break;

            case FadeType.FadeIn:
                break;

            case FadeType.PingPong:
                break;

            // Hide acts only for sprites: after hideTime, HideSprite begins its repeating check.
            case FadeType.Hide:
                Invoke("HideSprite", hideTime);
                break;
        }
        yield return null;
    }
    IEnumerator ImageFade()
    {
        float beginTime = Time.unscaledTime;
        switch (fadeType)
        {
            case FadeType.FadeOut:
                while (img.color.a > 0.1f)
                {
                    img.color = Color.Lerp(defColor, targetColor, (Time.unscaledTime - beginTime) * fadeSpeed);
                    yield return new WaitForSeconds(0.01f);
                }
                img.color = targetColor;
                break;

            // Images respond only to FadeOut. The other types leave the color as it is.
            case FadeType.FadeIn:
                break;

            case FadeType.PingPong:
                break;
        }
        yield return null;
    }

    public void TextFadeOut()
    {
        // Restarting by name resets beginTime, so the new fade begins from its fixed start color,
        // not from the current one.
        fadeType = FadeType.FadeOut;
        StopCoroutine("TextFade");
        StartCoroutine("TextFade");
    }

    public void TextFadeIn()
    {
        fadeType = FadeType.FadeIn;
        StopCoroutine("TextFade");
        StartCoroutine("TextFade");
    }

    /// <summary>
    /// Mirrors whether the parent's Collider2D is enabled onto this sprite's visibility, so the
    /// parent must have a Collider2D. It reschedules itself every 0.2 s.
    /// </summary>
    void HideSprite()
    {
        if (transform.parent.GetComponent<Collider2D>().enabled)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        Invoke("HideSprite", 0.2f);
    }
}
