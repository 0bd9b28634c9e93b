/*
 * Saves Screenshot.png once, after the serialized delay from start.
 */
using UnityEngine;

public class TakeScreenShot : MonoBehaviour 
{
	[SerializeField]
	private float time;

	void Start () 
	{
		Invoke("SS", time);
	}

	void SS()
	{
		Application.CaptureScreenshot ("Screenshot.png");
		print ("foto alındı");
	}


}
