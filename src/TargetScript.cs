/*
 * Decides when a level is won and records the result. A collider with the required tag must enter
 * this trigger while no required block still has its collider enabled. The script then plays a
 * sound, shows the end panel, scores the elapsed time against three thresholds for zero to three
 * stars, saves the best result and unlocks the next level. A collider without the tag makes the
 * active touch control call MakeSapanGreatAgain. Awake finds the UI and required blocks by name,
 * and Start fetches the touch controls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof (AudioSource))]
public class TargetScript : MonoBehaviour {
	/// <summary>
	/// Taken from the AudioSource's clip in Awake; when null, the win plays no sound.
	/// </summary>
	private AudioClip basketSound;
	
	private Transform canvas;
	private GameObject touchObj;
	
	[SerializeField]
	public string requiredTag;
	
	[SerializeField]
	private float threeStarTime;
	[SerializeField]
	private float twoStarTime;
	[SerializeField]
	private float oneStarTime;
	
	[SerializeField]
	private bool resetBall;
	
	/// <summary>
	/// Seconds since level load, minus NextLevel.menuElapsedTime.
	/// </summary>
	private float elapsedTime;
	
	private Image starMid;
	private Image starLeft;
	private Image starRight;
	
	private Animation starMidAnim;
	private Animation starLeftAnim;
	private Animation starRightAnim;
	
	[HideInInspector]
	public static bool isGameFinished;
	
	private GameObject levelEnd;
	private GameObject pause;
	private GameObject finger;
	
	private Text threeStar;
	private Text twoStar;
	private Text oneStar;
	
	private Text timeElapsedText;
	
	private Transform requiredBlockTransform;
	//We need two types of arrays since we store both
	//certain blocks' colliders and block scripts.
	private Collider2D[] requiredBlockColliders;
	private Block[] requiredBlocks;
	
	private AudioSource audioSource;
	
	
	private bool checkBlock;
	
	private TouchControl touchCont;
	private OneFingerTouchControl oneFingerTouchCont;
	
	private BallCollisionSound freeBall;
	
	/// <summary>
	/// Stays 1 unless the GameSound object reports sound off, in which case it is 0; it scales the
	/// basket sound and each star sound.
	/// </summary>
	private float volume = 1f;
	
	void Awake() 
	{
		// Resets the static Block.Order counter each time a level loads.
		Block.Order = 0;
		touchObj = GameObject.Find("Touch Control");
		canvas = GameObject.Find("Canvas").transform;
		
		starMid = GameObject.Find("StarMid").GetComponent<Image>();
		starLeft = GameObject.Find("StarLft").GetComponent<Image>();
		starRight = GameObject.Find("StarRgt").GetComponent<Image>();
		starMidAnim = starMid.gameObject.GetComponent<Animation>();
		starLeftAnim = starLeft.gameObject.GetComponent<Animation>();
		starRightAnim = starRight.gameObject.GetComponent<Animation>();
		
		// Stars start hidden; only the Star…Play methods for earned stars enable them.
		starLeft.enabled = false;
		starMid.enabled = false;
		starRight.enabled = false;
		
		levelEnd = canvas.FindChild("End").gameObject;
		timeElapsedText = levelEnd.transform.FindChild("Image").FindChild("TimeElapsedEnd").GetComponent<Text>();
		
		pause = canvas.FindChild("PauseMenu").gameObject;
		finger = canvas.FindChild("FingerSelect").gameObject;
		
		Transform check = pause.transform.FindChild("StarCheck");
		threeStar = check.FindChild("ThreeStar").GetComponent<Text>();
		twoStar = check.FindChild("TwoStar").GetComponent<Text>();
		oneStar = check.FindChild("OneStar").GetComponent<Text>();
		
		// Fills the pause menu's threshold labels, so a threeStarTime of 5 shows "< 5s". The same
		// three fields are then reused for the end panel's labels.
		threeStar.text = "< " + threeStarTime + "s";
		twoStar.text = "< " + twoStarTime + "s";
		oneStar.text = "< " + oneStarTime + "s";
		
		
		check = canvas.FindChild("End").FindChild("Image").FindChild("StarCheck");
		threeStar = check.FindChild("ThreeStar").GetComponent<Text>();
		twoStar = check.FindChild("TwoStar").GetComponent<Text>();
		oneStar = check.FindChild("OneStar").GetComponent<Text>();

		threeStar.text = "< " + threeStarTime + "s";
		twoStar.text = "< " + twoStarTime + "s";
		oneStar.text = "< " + oneStarTime + "s";
		
		// Without a Required object, checkBlock stays false and both arrays stay null, so
		// CheckBlocks never reads them.
		requiredBlockTransform = GameObject.Find ("Required") == null ? null : GameObject.Find ("Required").transform;
		if (requiredBlockTransform != null) {
			// Both arrays are index-aligned: entry i holds the collider and Block of child i, or
			// of that child's first child.
			requiredBlockColliders = new Collider2D[requiredBlockTransform.childCount];
			requiredBlocks = new Block[requiredBlockColliders.Length];
			for (int i = 0; i < requiredBlockColliders.Length; i++) {
				Transform currentChild = requiredBlockTransform.GetChild(i);
				requiredBlockColliders[i] = currentChild.GetComponent<Collider2D>();
				if(requiredBlockColliders[i] == null) {
					//It means that there's an empty parent object for the block.
					requiredBlockColliders[i] = currentChild.GetChild(0).GetComponent<Collider2D>();
					requiredBlocks[i] = currentChild.GetChild(0).GetComponent<Block>();
				} else {
					requiredBlocks[i] = currentChild.GetComponent<Block>();					
				}
			}
			//We don't want to mess with checkBlocks function if we
			//don't need it, so checkBlock bool is used.
			checkBlock = true;
		}
		
		
		audioSource = GetComponent<AudioSource>();
		// The clip is kept for PlayOneShot, so it must not play by itself at load.
		audioSource.playOnAwake = false;
		basketSound = audioSource.clip;
		
		if(GameObject.Find("GameSound") != null && !GameObject.Find("GameSound").GetComponent<Sound>().IsOn()) {
			volume = 0f;
		}
		
	}
	
	void Start () {
		touchCont = touchObj.GetComponent<TouchControl>();
		oneFingerTouchCont = touchObj.GetComponent<OneFingerTouchControl>();
		
		// freeBall is only looked up when resetBall is set, which matches its only use in
		// CheckBlocks.
		if(resetBall) {
			freeBall = GameObject.Find("Free Ball").GetComponent<BallCollisionSound>();
		}

	}
	
	/// <summary>
	/// Returns true at the first required collider still enabled. Before returning, it warns the
	/// active blocks and, if resetBall is set, restores the free ball. Returns false when there is
	/// no Required object or every collider is disabled.
	/// </summary>
	private bool CheckBlocks() {
		if(checkBlock) {
			for(int i = 0; i < requiredBlockColliders.Length; i++) {
				if (requiredBlockColliders[i].enabled) {
					WarningBlocks();
					if(resetBall) {
						freeBall.Restore();
					}
					return true;
				}
			}
		}
		return false;
	}
	
	private void WarningBlocks() {
		for(int i = 0; i < requiredBlockColliders.Length; i++) {
			// Only active and enabled blocks are warned.
			if(requiredBlocks[i].isActiveAndEnabled) {
				requiredBlocks[i].Warn();
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		// Runs before the tag check, so any entering collider only triggers the warning while a
		// required block remains.
		if(CheckBlocks()) {
			return;
		}
		
		if (other.CompareTag(requiredTag)) {
			//Sound
			if(basketSound != null) {
				audioSource.PlayOneShot(basketSound, 0.15f * volume);
			}
			//Calculate time;
			elapsedTime = Time.timeSinceLevelLoad - NextLevel.menuElapsedTime;
			
			canvas.GetComponent<Canvas>().enabled = true;
			touchObj.SetActive(false);
			levelEnd.SetActive(true);
			pause.SetActive(false);
			finger.SetActive(false);
			
			timeElapsedText.text = elapsedTime.ToString("0.0") + "s";
			
			isGameFinished = true;
			
			// The one-finger branch tolerates a missing OneFingerTouchControl; the other branch
			// assumes a TouchControl exists.
			if(LevelPrefs.OneFingerEnabled) {
				if(oneFingerTouchCont != null) {
					oneFingerTouchCont.touchAreaWarning.SetActive(false);
					oneFingerTouchCont.dottedLine.color = oneFingerTouchCont.defDottedLineColor;
				}
			} else {
				touchCont.touchAreaWarning.SetActive(false);
				touchCont.dottedLine.color = touchCont.defDottedLineColor;
			}
			
			other.GetComponent<Rigidbody2D>().drag = 0.7f;
			
			// Levels are 1-based here: with buildIndex 5 and prevSceneCount 2, the level is 3.
			// LevelCodes[2] is then this level and LevelCodes[3] the next one.
			int currentLevel = (SceneManager.GetActiveScene().buildIndex - CurrentLevel.prevSceneCount);
			
			// Thresholds are tested in order. With 5, 10 and 15, a time of 7.2 earns two stars and
			// 20 earns none. Extra stars start 0.3 s apart through Invoke.
			if(elapsedTime <= threeStarTime) {
				LevelPrefs.starsEarned = 3;
				
				StarLeftPlay();
				Invoke("StarRightPlay" ,0.3f);
				Invoke("StarMidPlay" ,0.6f);
			}
			else if (elapsedTime <= twoStarTime) {
				RectTransform starRect = starLeft.gameObject.GetComponent<RectTransform>();
				RectTransform starRect2 = starRight.gameObject.GetComponent<RectTransform>();
				starRect.localPosition = new Vector3(-40,284,0);
				starRect2.localPosition = new Vector3(40,284,0);
				
				StarLeftPlay();
				Invoke("StarRightPlay" ,0.3f);
				LevelPrefs.starsEarned = 2;
			}
			else if (elapsedTime <= oneStarTime) {
				RectTransform starRect = starMid.gameObject.GetComponent<RectTransform>();
				// A single star is resized to 70 by 70 and placed at x 0, y 284.
				starRect.sizeDelta = new Vector2 (70,70);
				starRect.localPosition = new Vector3(0,284,0);
				
				StarMidPlay();
				LevelPrefs.starsEarned = 1;
			}
			else {
				LevelPrefs.starsEarned = 0;
			}
			
			//Save progression
			if(LevelPrefs.starsEarned > LevelPrefs.LevelStatus[LevelPrefs.LevelCodes[currentLevel-1]]) {
				LevelPrefs.LevelStatus[LevelPrefs.LevelCodes[currentLevel-1]] = LevelPrefs.starsEarned;
			}
			
			//unlock next level
			if(LevelPrefs.LevelStatus[LevelPrefs.LevelCodes[currentLevel]] == 255) {
				LevelPrefs.LevelStatus[LevelPrefs.LevelCodes[currentLevel]] = 0;
			}
			
			// LevelStatus is a byte array, stored as Base64 under the "LevelStatus" key.
			PlayerPrefs.SetString("LevelStatus", System.Convert.ToBase64String (LevelPrefs.LevelStatus));
			
			// Disabling the trigger stops later entries from scoring the level twice.
			GetComponent<Collider2D>().enabled = false;
			UnityEngine.Analytics.Analytics.CustomEvent("LevelPassed_Android");
			// Milestone events fire only for these exact level numbers.
			if(currentLevel == 64) {
				UnityEngine.Analytics.Analytics.CustomEvent("Completed_Half_Android");
			} else if(currentLevel == 128) {
				UnityEngine.Analytics.Analytics.CustomEvent("Completed_All_Android");
			} else if(currentLevel == 132) {
				UnityEngine.Analytics.Analytics.CustomEvent("Completed_Secrets_Android");	
			}
			
		} else {	
			if(LevelPrefs.OneFingerEnabled && oneFingerTouchCont != null) {
				oneFingerTouchCont.MakeSapanGreatAgain();
			} else {
				touchCont.MakeSapanGreatAgain();
			}
		}
	}
	
	void StarLeftPlay() {
		starLeft.enabled = true;
		starLeftAnim.Play(PlayMode.StopAll);
		AudioSource sound = starLeft.transform.GetComponent<AudioSource>();
		// Each play multiplies the star's AudioSource volume by the script volume, then starts the
		// sound 0.65 s later.
		sound.volume *= volume;
		sound.PlayDelayed(0.65F);
	}
	
	void StarRightPlay() {
		starRight.enabled = true;
		starRightAnim.Play(PlayMode.StopAll);
		AudioSource sound = starRight.transform.GetComponent<AudioSource>();
		sound.volume *= volume;
		sound.PlayDelayed(0.65F);
	}
	
	void StarMidPlay() {
		starMid.enabled = true;
		starMidAnim.Play(PlayMode.StopAll);
		AudioSource sound = starMid.transform.GetComponent<AudioSource>();
		sound.volume *= volume;
		sound.PlayDelayed(0.65F);
	}
	
}
