/*
 * Holds the game's shared static state and loads it from PlayerPrefs: level progress bytes, finger
 * mode, language, paid status and ad pacing. Awake restores progress, input mode and ad flags and
 * starts the Facebook SDK. The language and level code table are set up only on the first Awake in
 * the process. Start creates one hidden banner for unpaid players and keeps it in a static field
 * across scenes. LevelPassed advances the counter that turns the ad flags on.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement; 

public class LevelPrefs : MonoBehaviour {

    /// <summary>
    /// Maps an icon index to its slot in LevelStatus; AddLevelCodes fills it once with identity
    /// pairs 0 to 135.
    /// </summary>
    public static Dictionary<int, int> LevelCodes = new Dictionary<int, int>();
    /// <summary>
    /// One byte per level as the level select screen reads it: 0 is open with no stars, 1 to 3 is
    /// stars earned, and anything above 3 is locked (255 by default).
    /// </summary>
    public static byte[] LevelStatus = new byte[500];
    public static byte starsEarned = 0;
    public static bool OneFingerEnabled = false;
    public static bool Shown = true;
    public static BannerView bannerView;
	public static bool Paid = false;
	public static int levelPlayed;
	public static bool ShowAd = false;
	public static bool ShowSkippable = false;

	public static  bool darkMode = false;

	public static SystemLanguage language = SystemLanguage.English;
	private static bool initialized = false;

	private static int oneFingerCount;
	
	
	void Awake()
	{
		// The static flag stops AddLevelCodes from running again when this component wakes in a
		// later scene, where Dictionary.Add would throw on the repeated keys.
		if(!initialized)
		{
			SetLanguage();
			AddLevelCodes();
			initialized = true;
		}
		
		// Every slot but 0 starts locked, so a new player has only the first level open; saved
		// progress, when present, replaces the whole array with its decoded bytes.
		for(int i = 1; i< LevelStatus.Length; i++)
		{
			LevelStatus[i] = 255;
		}
		if (PlayerPrefs.HasKey("LevelStatus"))
			LevelStatus = Convert.FromBase64String(PlayerPrefs.GetString("LevelStatus"));
		// OneFingerCount is read back only when a finger type was saved; on the first run the mode
		// defaults to one finger and the count to 0.
		if(PlayerPrefs.HasKey("FingerType"))
		{
			oneFingerCount = PlayerPrefs.GetInt("OneFingerCount");
			if(PlayerPrefs.GetInt("FingerType") == 1)
			{
				OneFingerEnable();
			}
			else
			{
				TwoFingerEnable();
			}
		}
		else
		{
			PlayerPrefs.SetInt("FingerType", 1);
			OneFingerEnable();
			PlayerPrefs.SetInt("OneFingerCount", 0);
		}


		// ActivateApp needs an initialized SDK, so when Init is still required it runs from Init's
		// completion callback.
		if(Facebook.Unity.FB.IsInitialized)
		{  
			Facebook.Unity.FB.ActivateApp();     
		}
		else   
		{
			Facebook.Unity.FB.Init(() => {
				Facebook.Unity.FB.ActivateApp();
			});
		}

		// -1 marks a fresh player, so the first LevelPassed brings the counter to 0.
		if(!PlayerPrefs.HasKey("LevelPlayed"))
		{
			levelPlayed = -1;
		}
		else
		{
			levelPlayed = PlayerPrefs.GetInt("LevelPlayed");
		}

		// A forced ad flagged by LevelPassed in an earlier session turns ShowAd on at startup.
		if(!PlayerPrefs.HasKey("ShowForcedAd"))
		{
			PlayerPrefs.SetInt("ShowForcedAd", 0);
		}
		else if(PlayerPrefs.GetInt("ShowForcedAd") == 1)
		{
			ShowAd = true;
		}
	}
	
	public static void OneFingerEnable()
	{
		OneFingerEnabled = true;
		Shown = false;
		PlayerPrefs.SetInt("FingerType", 1);
	}
	
	public static void TwoFingerEnable()
	{
		OneFingerEnabled = false;
		Shown = false;
		PlayerPrefs.SetInt("FingerType", 0);
	}
	
	public static void TutorialShown()
	{
		Shown = true;
		PlayerPrefs.SetInt("OneFingerCount", ++oneFingerCount);
	}
	
	void Start()
	{
		if(PlayerPrefs.HasKey("Paid"))
		{
			Paid = (PlayerPrefs.GetInt("Paid") == 1) ? true : false;
		}
		else
			Paid = false;
		
		// Paid players never get a banner; for others it is created only if no earlier scene made
		// it, since the static field outlives scenes.
		if(Paid)
			return;
		
		if (bannerView == null) {

			string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
			
			bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
			
			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();
			
			bannerView.Hide();
			bannerView.LoadAd(request);
		}
	}
	
	/// <summary>
	/// Worked case with multiple 6: ShowAd turns on at counts 6, 12 and 18, ShowSkippable at 18 and
	/// 36, and the saved forced-ad flag at 36 and 72. Because 0 is divisible by every multiple, a
	/// fresh player's first pass sets all three.
	/// </summary>
	public static void LevelPassed()
	{
		levelPlayed++;

		int multiple;
		// Build indexes less than 38 past CurrentLevel.prevSceneCount space ads every 6 passes;
		// later ones every 5.
		if(SceneManager.GetActiveScene().buildIndex - CurrentLevel.prevSceneCount < 38)
		{
			multiple = 6;
		}
		else
		{
			multiple = 5;
		}

		if(levelPlayed % multiple == 0)
			ShowAd = true;

		if(levelPlayed % (multiple * 3) == 0)
			ShowSkippable = true;

		if(levelPlayed % (multiple * 6) == 0)
			PlayerPrefs.SetInt("ShowForcedAd", 1);
	}
	
	/// <summary>
	/// Frees the shared banner and the AdManager interstitial on quit; either may be null if it was
	/// never created.
	/// </summary>
	void OnApplicationQuit()
	{
		if(bannerView != null)
			bannerView.Destroy();
		if(AdManager.interstitial != null)
			AdManager.interstitial.Destroy();
	}

	/// <summary>
	/// Uses the same index table as LanguageSelect.Language; with nothing saved it takes the device
	/// language, which may lie outside that list.
	/// </summary>
	private void SetLanguage()
	{
		if(PlayerPrefs.HasKey("Language"))
		{
			switch(PlayerPrefs.GetInt("Language"))
			{
			case 0:
				language = SystemLanguage.Turkish;
				break;
			case 1:
				language = SystemLanguage.English;
				break;
			case 2:
				language = SystemLanguage.Spanish;
				break;
			case 3:
				language = SystemLanguage.German;
				break;
			case 4:
				language = SystemLanguage.French;
				break;
			case 5:
				language = SystemLanguage.Portuguese;
				break;
			case 6:
				language = SystemLanguage.Chinese;
				break;
			case 7:
				language = SystemLanguage.Japanese;
				break;
			case 8:
				language = SystemLanguage.Korean;
				break;
			case 9:
				language = SystemLanguage.Russian;
				break;
			default:
				language = SystemLanguage.English;
				break;
			}
		}
		else
			language = Application.systemLanguage;
	}
	
	/// <summary>
	/// An identity table; any icon index above 135 would make the LevelCodes lookup in
	/// AddLevelButton throw KeyNotFoundException.
	/// </summary>
	private void AddLevelCodes()
	{
		LevelCodes.Add( 0 , 0 );
		LevelCodes.Add( 1 , 1 );
		LevelCodes.Add( 2 , 2 );
		LevelCodes.Add( 3 , 3 );
		LevelCodes.Add( 4 , 4 );
		LevelCodes.Add( 5 , 5 );
		LevelCodes.Add( 6 , 6 );
		LevelCodes.Add( 7 , 7 );
		LevelCodes.Add( 8 , 8 );
		LevelCodes.Add( 9 , 9 );
		
		LevelCodes.Add( 10 , 10 );
		LevelCodes.Add( 11 , 11 );
		LevelCodes.Add( 12 , 12 );
		LevelCodes.Add( 13 , 13 );
		LevelCodes.Add( 14 , 14 );
		LevelCodes.Add( 15 , 15 );
		LevelCodes.Add( 16 , 16 );
		LevelCodes.Add( 17 , 17 );
		LevelCodes.Add( 18 , 18 );
		LevelCodes.Add( 19 , 19 );
		
		LevelCodes.Add( 20 , 20 );
		LevelCodes.Add( 21 , 21 );
		LevelCodes.Add( 22 , 22 );
		LevelCodes.Add( 23 , 23 );
		LevelCodes.Add( 24 , 24 );
		LevelCodes.Add( 25 , 25 );
		LevelCodes.Add( 26 , 26 );
		LevelCodes.Add( 27 , 27 );
		LevelCodes.Add( 28 , 28 );
		LevelCodes.Add( 29 , 29 );
		
		LevelCodes.Add( 30 , 30 );
		LevelCodes.Add( 31 , 31 );
		LevelCodes.Add( 32 , 32 );
		LevelCodes.Add( 33 , 33 );
		LevelCodes.Add( 34 , 34 );
		LevelCodes.Add( 35 , 35 );
		LevelCodes.Add( 36 , 36 );
		LevelCodes.Add( 37 , 37 );
		LevelCodes.Add( 38 , 38 );
		LevelCodes.Add( 39 , 39 );
		
		LevelCodes.Add( 40 , 40 );
		LevelCodes.Add( 41 , 41 );
		LevelCodes.Add( 42 , 42 );
		LevelCodes.Add( 43 , 43 );
		LevelCodes.Add( 44 , 44 );
		LevelCodes.Add( 45 , 45 );
		LevelCodes.Add( 46 , 46 );
		LevelCodes.Add( 47 , 47 );
		LevelCodes.Add( 48 , 48 );
		LevelCodes.Add( 49 , 49 );
		
		LevelCodes.Add( 50 , 50 );
		LevelCodes.Add( 51 , 51 );
		LevelCodes.Add( 52 , 52 );
		LevelCodes.Add( 53 , 53 );
		LevelCodes.Add( 54 , 54 );
		LevelCodes.Add( 55 , 55 );
		LevelCodes.Add( 56 , 56 );
		LevelCodes.Add( 57 , 57 );
		LevelCodes.Add( 58 , 58 );
		LevelCodes.Add( 59 , 59 );
		
		LevelCodes.Add( 60 , 60 );
		LevelCodes.Add( 61 , 61 );
		LevelCodes.Add( 62 , 62 );
		LevelCodes.Add( 63 , 63 );
		LevelCodes.Add( 64 , 64 );
		LevelCodes.Add( 65 , 65 );
		LevelCodes.Add( 66 , 66 );
		LevelCodes.Add( 67 , 67 );
		LevelCodes.Add( 68 , 68 );
		LevelCodes.Add( 69 , 69 );
		
		LevelCodes.Add( 70 , 70 );
		LevelCodes.Add( 71 , 71 );
		LevelCodes.Add( 72 , 72 );
		LevelCodes.Add( 73 , 73 );
		LevelCodes.Add( 74 , 74 );
		LevelCodes.Add( 75 , 75 );
		LevelCodes.Add( 76 , 76 );
		LevelCodes.Add( 77 , 77 );
		LevelCodes.Add( 78 , 78 );
		LevelCodes.Add( 79 , 79 );
		
		LevelCodes.Add( 80 , 80 );
		LevelCodes.Add( 81 , 81 );
		LevelCodes.Add( 82 , 82 );
		LevelCodes.Add( 83 , 83 );
		LevelCodes.Add( 84 , 84 );
		LevelCodes.Add( 85 , 85 );
		LevelCodes.Add( 86 , 86 );
		LevelCodes.Add( 87 , 87 );
		LevelCodes.Add( 88 , 88 );
		LevelCodes.Add( 89 , 89 );
		
		LevelCodes.Add( 90 , 90 );
		LevelCodes.Add( 91 , 91 );
		LevelCodes.Add( 92 , 92 );
		LevelCodes.Add( 93 , 93 );
		LevelCodes.Add( 94 , 94 );
		LevelCodes.Add( 95 , 95 );
		LevelCodes.Add( 96 , 96 );
		LevelCodes.Add( 97 , 97 );
		LevelCodes.Add( 98 , 98 );
		LevelCodes.Add( 99 , 99 );
		
		LevelCodes.Add( 100 , 100);
		LevelCodes.Add( 101 , 101);
		LevelCodes.Add( 102 , 102);
		LevelCodes.Add( 103 , 103);
		LevelCodes.Add( 104 , 104);
		LevelCodes.Add( 105 , 105);
		LevelCodes.Add( 106 , 106);
		LevelCodes.Add( 107 , 107);
		LevelCodes.Add( 108 , 108);
		LevelCodes.Add( 109 , 109);
		LevelCodes.Add( 110 , 110);
		LevelCodes.Add( 111 , 111);
		LevelCodes.Add( 112 , 112);
		LevelCodes.Add( 113 , 113);
		LevelCodes.Add( 114 , 114);
		LevelCodes.Add( 115 , 115);
		LevelCodes.Add( 116 , 116);
		LevelCodes.Add( 117 , 117);
		LevelCodes.Add( 118 , 118);
		LevelCodes.Add( 119 , 119);
		LevelCodes.Add( 120 , 120);
		LevelCodes.Add( 121 , 121);
		LevelCodes.Add( 122 , 122);
		LevelCodes.Add( 123 , 123);
		LevelCodes.Add( 124 , 124);
		LevelCodes.Add( 125 , 125);
		LevelCodes.Add( 126 , 126);
		LevelCodes.Add( 127 , 127);
		LevelCodes.Add( 128 , 128);
		LevelCodes.Add( 129 , 129);
		LevelCodes.Add( 130 , 130);
		LevelCodes.Add( 131 , 131);
		LevelCodes.Add( 132 , 132);
		LevelCodes.Add( 133 , 133);
		LevelCodes.Add( 134 , 134);
		LevelCodes.Add( 135 , 135);
	}

	/// <summary>
	/// On resume the SDK activation is delayed half a second. Invoke finds the method by its name
	/// string, so renaming FBInıtAndActivate silently stops the call.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			Invoke("FBInıtAndActivate", 0.5f);
		}
	}

	void FBInıtAndActivate()
	{
		if(Facebook.Unity.FB.IsInitialized)
		{  
			Facebook.Unity.FB.ActivateApp();     
		}
		else   
		{
			Facebook.Unity.FB.Init(() => {
				Facebook.Unity.FB.ActivateApp();
			});
		}
	}
}
