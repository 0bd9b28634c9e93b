/*
 * Builds the level grid at wake time from LevelPrefs.LevelStatus in three groups. A first group
 * comes first, then a grey second group under a separator. Last comes a secret group that opens
 * only when every earlier level has three stars. AddLevelButton places each clone, shows its stars
 * or lock, and wires a click that fades out and loads a build index. The content is then scrolled
 * to the row of an open level with no stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour {
	
	LevelFade lvFade;
	RectTransform parentRect;
	[SerializeField]
	private GameObject levelIconObject;
	[SerializeField]
	private RectTransform seperate;
	[SerializeField]
	private RectTransform secretSeperate;
	[SerializeField]
	private GameObject secretLevelIconObject;
	private GameObject insantiateObj;
	[Header("If \"levelIconObject\" is stands for first level, check variable below")]
	[Tooltip("If levelIconObject is used for representing first level icon, check this variable.")]
	[SerializeField]
	private bool skipLevelIconObject;
	[SerializeField]
	private int firstBuildIndex;
	[SerializeField]
	private int iconNumberInARow;
	[SerializeField]
	private float horizontalSpaceBetweenIcons;
	[SerializeField]
	private float verticalSpaceBetweenIcons;
	[SerializeField]
	private int bLevelsBegin;
	[SerializeField]
	private int secretLevelCount;
	
	float theMostUpPoint = -20f;
	float theMostLeftPoint;
	float lockPoint;
	float savedLockPoint;
	public static float twoBallStartPoint = 0 ;
	Transform newIconTransform;
	public static int notOpenedLevelCount;
	int[] levelStatuses;
	int threeStarCount;
	
	void Awake()
	{
		notOpenedLevelCount = 0;
		
		lvFade = GameObject.Find("Fade").GetComponent<LevelFade>();
		parentRect = GetComponent<RectTransform>();
		
		int levelCount = SceneManager.sceneCountInBuildSettings;
		int breakPoint = 0;
		
		// The first level of the second group, status slot bLevelsBegin-1, is always unlocked.
		if(LevelPrefs.LevelStatus[bLevelsBegin-1] == 255)
		{
			LevelPrefs.LevelStatus[bLevelsBegin-1] = 0;
		}
		
		// Centers each row: 4 icons spaced 100 give -150 (icons at -150, -50, 50, 150), and 5
		// icons give -200.
		if(iconNumberInARow % 2 == 0)
		{
			theMostLeftPoint = -horizontalSpaceBetweenIcons * (iconNumberInARow / 2 - 1) - horizontalSpaceBetweenIcons / 2;
		}
		else
		{
			theMostLeftPoint = (int)(-horizontalSpaceBetweenIcons * (iconNumberInARow / 2));
		}
		
		
		// Here the template itself is the first icon. A clone is taken before it is styled, so
		// later icons don't inherit its stars or lock. With breakPoint 1, the loop starts at icon
		// 1 in the row reserved here.
		if(skipLevelIconObject)
		{
			insantiateObj = Instantiate(levelIconObject);
			firstBuildIndex++;
			breakPoint = 1;
			theMostUpPoint -= verticalSpaceBetweenIcons;
			parentRect.sizeDelta = new Vector2(0,parentRect.sizeDelta.y + verticalSpaceBetweenIcons);
			levelIconObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(theMostLeftPoint ,theMostUpPoint,0f);
			levelIconObject.GetComponent<Button>().onClick.AddListener(() => LoadLevel(firstBuildIndex-1));
			Transform ins = levelIconObject.transform;
			switch(LevelPrefs.LevelStatus[0])
			{
			case 255:
				ins.GetChild(0).gameObject.SetActive(false);
				ins.GetChild(1).gameObject.SetActive(false);
				ins.GetChild(2).gameObject.SetActive(true);
				levelIconObject.GetComponent<Button>().interactable = false;
				break;
			case 0:
				lockPoint = levelIconObject.transform.localPosition.y;
				break;
			case 1:
				ins.GetChild(1).GetChild(1).gameObject.SetActive(true);
				break;
			case 2:
				ins.GetChild(1).GetChild(0).gameObject.SetActive(true);
				ins.GetChild(1).GetChild(1).gameObject.SetActive(true);
				break;
			case 3:
				ins.GetChild(1).GetChild(0).gameObject.SetActive(true);
				ins.GetChild(1).GetChild(1).gameObject.SetActive(true);
				ins.GetChild(1).GetChild(2).gameObject.SetActive(true);
				threeStarCount++;
				break;
			default:
				break;
			}
			if(LevelPrefs.bannerView != null)
				LevelPrefs.bannerView.Hide();
		}
		else
		{
			insantiateObj = levelIconObject;
		}
		
		int aLevelCount;
		for(aLevelCount=breakPoint; aLevelCount<bLevelsBegin-1; aLevelCount++)
		{
			AddLevelButton(aLevelCount,0);
		}
		
		// Keeps the open row found in the first group, so that the second group's icons cannot
		// replace it; it is restored after that loop.
		if(lockPoint != 0)
		{
			savedLockPoint = lockPoint;
		}
		
		// Greys the template so every second-group clone is drawn dimmed.
		Transform insTran = insantiateObj.transform;
		insTran.GetComponent<Image>().color = new Color32(130,130,130,255);
		insTran.GetChild(0).GetComponent<Text>().color = new Color32(220,220,220,225);
		insTran.GetChild(1).GetChild(0).GetComponent<Image>().color = new Color32(220,220,220,225);
		insTran.GetChild(1).GetChild(1).GetComponent<Image>().color = new Color32(220,220,220,225);
		insTran.GetChild(1).GetChild(2).GetComponent<Image>().color = new Color32(220,220,220,225);
		
		// With verticalSpaceBetweenIcons 200, the separator sits 150 below the last row and, after
		// the +50, the first second-group row lands 300 below.
		theMostUpPoint -= verticalSpaceBetweenIcons - 50;
		parentRect.sizeDelta = new Vector2(0, parentRect.sizeDelta.y + verticalSpaceBetweenIcons - 50);
		seperate.anchoredPosition = new Vector2(0, theMostUpPoint);
		
		twoBallStartPoint = theMostUpPoint;
		
		theMostUpPoint += 50;
		
		// Worked count: 50 scenes, firstBuildIndex 2, no skip, 20 first-group icons and 3 secret
		// levels give 50-2-20-3-1 = 24 icons here. The secret loop then gets 50-2-20-24-1 = 3.
		int bLevelPassedCount;
		for(bLevelPassedCount = 0; bLevelPassedCount < levelCount - firstBuildIndex + breakPoint - aLevelCount - secretLevelCount - 1; bLevelPassedCount++)
		{
			AddLevelButton(bLevelPassedCount,aLevelCount);
		}
		
		if(savedLockPoint != 0)
		{
			lockPoint = savedLockPoint;
		}
		
		theMostUpPoint -= verticalSpaceBetweenIcons - 50;
		parentRect.sizeDelta = new Vector2(0, parentRect.sizeDelta.y + verticalSpaceBetweenIcons - 50);
		secretSeperate.anchoredPosition = new Vector2(0, theMostUpPoint);
		
		theMostUpPoint += 50;
		
		insantiateObj = Instantiate(secretLevelIconObject);
		insantiateObj.SetActive(true);

		bool hiddenLevelNotOpened = false;
		// The right side counts the first and second group levels (44 in the example above), so a
		// single level below three stars keeps every secret level locked.
		if(threeStarCount < levelCount - firstBuildIndex + breakPoint - secretLevelCount - 1)
		{
			hiddenLevelNotOpened = true;
		}
		
		for(int i=0; i<levelCount - firstBuildIndex+breakPoint - aLevelCount - bLevelPassedCount - 1; i++)
		{
			// Status is rewritten before drawing: locked while hidden, and otherwise any byte
			// above 3 becomes 0 so the level is playable.
			if(hiddenLevelNotOpened)
				LevelPrefs.LevelStatus[i+aLevelCount+bLevelPassedCount] = 255;
			else if(LevelPrefs.LevelStatus[i+aLevelCount+bLevelPassedCount] > 3)
				LevelPrefs.LevelStatus[i+aLevelCount+bLevelPassedCount] = 0;
			
			AddLevelButton(i,aLevelCount + bLevelPassedCount);
		}
		
		// If no open row was found and the last second-group level is unlocked, the scroll target
		// falls back to the last icon created.
		if(LevelPrefs.LevelStatus[aLevelCount + bLevelPassedCount - 1] < 4 && lockPoint == 0)
		{
			lockPoint = newIconTransform.localPosition.y;
		}
		
		// Moves the content up by the chosen row's depth plus 260 so that row is in view.
		transform.localPosition = new Vector3(0, -lockPoint - 260, 0);
	}
	
	void AddLevelButton(int i, int begin)
	{
		// A new row starts every iconNumberInARow icons, growing the content height by one row.
		if(i % iconNumberInARow == 0)
		{
			theMostUpPoint -= verticalSpaceBetweenIcons;
			parentRect.sizeDelta = new Vector2(0,parentRect.sizeDelta.y + verticalSpaceBetweenIcons);
		}
		
		GameObject obj = Instantiate(insantiateObj,transform);
		obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(theMostLeftPoint + horizontalSpaceBetweenIcons * (i % iconNumberInARow) ,theMostUpPoint,0f);
		
		newIconTransform = obj.transform;
		// The label is the running level number; icon 0 of a group starting at 20 shows 21.
		newIconTransform.GetChild(0).GetComponent<Text>().text = (begin + i + 1).ToString();
		// Status 0 records this row as the scroll target. A status of 1 to 3 lights that many
		// stars, and 3 also counts toward the secret unlock. Any other value shows the lock and
		// disables the button.
		switch(LevelPrefs.LevelStatus[LevelPrefs.LevelCodes[i + begin]])
		{
		case 0:
			lockPoint = newIconTransform.localPosition.y;
			break;
		case 1:
			newIconTransform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			break;
		case 2:
			newIconTransform.GetChild(1).GetChild(0).gameObject.SetActive(true);
			newIconTransform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			break;
		case 3:
			newIconTransform.GetChild(1).GetChild(0).gameObject.SetActive(true);
			newIconTransform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			newIconTransform.GetChild(1).GetChild(2).gameObject.SetActive(true);
			threeStarCount++;
			break;
		default:
			newIconTransform.GetChild(0).gameObject.SetActive(false);
			newIconTransform.GetChild(1).gameObject.SetActive(false);
			newIconTransform.GetChild(2).gameObject.SetActive(true);
			newIconTransform.GetComponent<Button>().interactable = false;
			notOpenedLevelCount++;
			break;
		}
		
		// A fresh local per call gives each click handler its own index; with firstBuildIndex 2
		// and begin 0, icon 0 loads build index 1.
		int buildIndex = (i -1) + firstBuildIndex + begin;
		newIconTransform.GetComponent<Button>().onClick.AddListener(() => LoadLevel(buildIndex));
	}
	
	public void LoadLevel(int levelNumber)
	{
		StartCoroutine(FadeOut(levelNumber));
	}
	
	private IEnumerator FadeOut(int levelNumber)
	{
		float fadeTime = lvFade.BeginLevelFade(1);
		yield return new WaitForSeconds(fadeTime);
		SceneManager.LoadScene(levelNumber);
	}
	
	void Update()
	{
		// Escape, which Android's back key maps to, fades out and returns to build index 0.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			StartCoroutine(FadeOut(0));
		}
	}
}
