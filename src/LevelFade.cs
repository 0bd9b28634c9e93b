/*
 * Fades a full-screen texture over the IMGUI layer. Alpha starts at 1, so each scene opens covered
 * and fades clear once sceneLoaded fires. Back fades to opaque before loading the previous build
 * index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelFade : MonoBehaviour {

	[SerializeField]
	private Texture2D fadeOutTexture;
	[SerializeField]
	private float levelFadeSpeed;

	private int drawDepth = -1000;
	private int fadeDir = -1;
	private float alpha = 1.0f;

	private void Awake()
	{
		SceneManager.sceneLoaded += LevelLoadCompleted;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= LevelLoadCompleted;
	}

	private void OnGUI()
	{
		alpha += fadeDir * levelFadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeOutTexture);
	}

	/// <summary>
	/// Returns the seconds for a full 0 to 1 sweep, since alpha moves levelFadeSpeed per second; a
	/// speed of 0.5 gives 2 s.
	/// </summary>
	public float BeginLevelFade(int direction)
	{
		fadeDir = direction;
		return 1 / levelFadeSpeed;
	}

	private void LevelLoadCompleted(Scene scene, LoadSceneMode mode)
	{
		BeginLevelFade(-1);
	}

	public void Back()
	{
		StartCoroutine("BackFade");
	}

	private IEnumerator BackFade()
	{
		float fadeTime = BeginLevelFade(1);
		yield return new WaitForSeconds(fadeTime);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
	}
}
