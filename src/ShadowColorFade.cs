/*
 * Cycles a sprite's tint while enabled, changing one channel at a time by a random step every 0.02
 * s and keeping the alpha read on enable. Each pass raises blue, lowers red toward offset, raises
 * green, lowers blue, raises red and lowers green. The floor offset is replaced in Start by
 * ThemeSwitch.BlockShadowColorOffset.
 */
using System.Collections;
using UnityEngine;

public class ShadowColorFade : MonoBehaviour
{
    private SpriteRenderer sr;
    [SerializeField] private byte offset;
    private byte speed;
    private byte alpha;
    private byte red = 255,
        green = 255,
        blue = 255;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();

        // The integer overload excludes the upper bound, so the step is between 6 and 12.
        speed = (byte)Random.Range(6,13);
    }

    // Use this for initialization
    private void Start()
    {
        // OnEnable has already started the coroutine by now; the loops read offset at each
        // comparison, so the theme value applies from the next check.
        offset = ThemeSwitch.BlockShadowColorOffset;
    }

    private void OnEnable()
    {
        Color32 c = sr.color;
        alpha = c.a;
        StartCoroutine("xx");
    }

    private void OnDisable()
    {
        // Stopping by name matches the by-name StartCoroutine in OnEnable.
        StopCoroutine("xx");
    }

    private IEnumerator xx()
    {
        while (true)
        {
            while (blue < 255)
            {
                blue += speed;
                sr.color = new Color32(red, green, blue, alpha);
                yield return new WaitForSeconds(0.02f);
            }
            while (red > offset)
            {
                red -= speed;
                sr.color = new Color32(red, green, blue, alpha);
                yield return new WaitForSeconds(0.02f);
            }
            while (green < 255)
            {
                green += speed;
                sr.color = new Color32(red, green, blue, alpha);
                yield return new WaitForSeconds(0.02f);
            }
            while (blue > offset)
            {
                blue -= speed;
                sr.color = new Color32(red, green, blue, alpha);
                yield return new WaitForSeconds(0.02f);
            }
            while (red < 255)
            {
                red += speed;
                sr.color = new Color32(red, green, blue, alpha);
                yield return new WaitForSeconds(0.02f);
            }
            while (green > offset)
            {
                green -= speed;
                sr.color = new Color32(red, green, blue, alpha);
                yield return new WaitForSeconds(0.02f);
            }
        }
    }
}
