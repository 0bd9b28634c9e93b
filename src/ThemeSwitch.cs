/*
 * Recolors the scene at load according to LevelPrefs.darkMode. Dark mode darkens the camera
 * background and side material, lightens the target, recolors the touch control, its two lines and
 * the main ball, and gives the ball trail a white fading gradient. Light mode only sets the side
 * and target colors. Both modes set the static BlockShadowColorOffset, to 150 in dark mode and 10
 * in light mode.
 */
using UnityEngine;

public class ThemeSwitch : MonoBehaviour
{
	/// <summary>
	/// Static, so it holds the value from the last theme applied.
	/// </summary>
	public static byte BlockShadowColorOffset = 10;
	

    void Awake()
    {

        if (LevelPrefs.darkMode)
        {
            Camera.main.backgroundColor = new Color32(40, 40, 46, 0);

			var sides = GameObject.Find("Sides").transform.GetChild(0);
			// sharedMaterial edits the material shared by every renderer that uses it, not a
			// per-object copy.
			var sideMaterial = sides.GetComponent<MeshRenderer>().sharedMaterial;
			sideMaterial.color = new Color32(40, 42, 46, 255);
			
			var target = GameObject.Find ("Target").transform.GetChild(0);
			var targetMaterial = target.GetComponent<MeshRenderer>().sharedMaterial;
			targetMaterial.color = new Color32(200, 200, 200, 255);
			
			
			
			BlockShadowColorOffset = 150;
			
			
			Transform touchControl = GameObject.Find("Touch Control").transform;
			touchControl.GetComponent<SpriteRenderer>().color = new Color32(200, 200, 200, 255);
			
			LineRenderer dottedLine = touchControl.GetComponent<LineRenderer>();
			// The dotted line runs from translucent white, alpha 100, to opaque black.
			dottedLine.SetColors(new Color32(255, 255, 255, 100), new Color32(0, 0, 0, 255));
			
			LineRenderer warningLine = touchControl.GetChild(0).GetComponent<LineRenderer>();
			warningLine.SetColors(new Color32(255, 255, 255, 10), new Color32(255, 255, 255, 10));
			
			GameObject mainBall = GameObject.Find ("Main Ball");
			mainBall.GetComponent<SpriteRenderer>().color = new Color32(180, 180, 180, 255);
			TrailRenderer mainBallTrail = mainBall.GetComponent<TrailRenderer>();
			Gradient gradient = new Gradient();
			GradientColorKey[] colorKey;
			GradientAlphaKey[] alphaKey;
			
			// White along the whole trail, with alpha falling from 1 at the head to 0 at the tail.
			colorKey = new GradientColorKey[2];
			colorKey[0].color = Color.white;
			colorKey[0].time = 0.0f;
			colorKey[1].color = Color.white;
			colorKey[1].time = 1.0f;
			
			alphaKey = new GradientAlphaKey[2];
			alphaKey[0].alpha = 1.0f;
			alphaKey[0].time = 0.0F;
			alphaKey[1].alpha = 0.0f;
			alphaKey[1].time = 1.0f;
			
			gradient.SetKeys(colorKey, alphaKey);
			mainBallTrail.colorGradient = gradient;
        }
        else
        {
			// The camera, touch control and ball keep their scene colors in light mode.
			var sides = GameObject.Find("Sides").transform.GetChild(0);
			var sideMaterial = sides.GetComponent<MeshRenderer>().sharedMaterial;
			sideMaterial.color = new Color32(237, 237, 237, 255);
			
			var target = GameObject.Find ("Target").transform.GetChild(0);
			var targetMaterial = target.GetComponent<MeshRenderer>().sharedMaterial;
			targetMaterial.color = new Color32(58, 58, 58, 255);
			
			BlockShadowColorOffset = 10;
        }
    }
}
