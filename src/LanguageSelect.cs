/*
 * Drives a language dropdown. On start it selects the entry for the current language. On a choice
 * it sets the shared language and saves the index if it differs from the starting one. It then
 * toggles the canvas off and on so its contents refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelect : MonoBehaviour {

	[SerializeField]
	private GameObject canvas;

	private Dropdown dd;

	private int beginIndex;

	void Start () 
	{
		dd = GetComponent<Dropdown>();
		beginIndex = GetIndex();
		dd.value = beginIndex;
	}
	
	/// <summary>
	/// The index order here must match the table in LevelPrefs.SetLanguage, since that method reads
	/// the saved value back on the next launch.
	/// </summary>
	public void Language(int i)
	{
		switch(i)
		{
		case 0:
			LevelPrefs.language = SystemLanguage.Turkish;
			break;
		case 1:
			LevelPrefs.language = SystemLanguage.English;
			break;
		case 2:
			LevelPrefs.language = SystemLanguage.Spanish;
			break;
		case 3:
			LevelPrefs.language = SystemLanguage.German;
			break;
		case 4:
			LevelPrefs.language = SystemLanguage.French;
			break;
		case 5:
			LevelPrefs.language = SystemLanguage.Portuguese;
			break;
		case 6:
			LevelPrefs.language = SystemLanguage.Chinese;
			break;
		case 7:
			LevelPrefs.language = SystemLanguage.Japanese;
			break;
		case 8:
			LevelPrefs.language = SystemLanguage.Korean;
			break;
		case 9:
			LevelPrefs.language = SystemLanguage.Russian;
			break;
		default:
			LevelPrefs.language = SystemLanguage.English;
			break;
		}
		
		if(beginIndex != i)
		{
			PlayerPrefs.SetInt("Language", i);
			// Once a change is saved, -99 matches no index, so every later choice is saved too,
			// including a return to the starting entry.
			beginIndex = -99;
		}
		
		canvas.SetActive(false);
		canvas.SetActive(true);
	}
	
	private int GetIndex()
	{
		// Languages outside the list fall to English (1); Catalan shares the Spanish entry and
		// Dutch the German one.
		switch(LevelPrefs.language)
		{
		case SystemLanguage.Catalan:
			return 2;
		case SystemLanguage.Chinese:
			return 6;
		case SystemLanguage.Dutch:
			return 3;
		case SystemLanguage.English:
			return 1;
		case SystemLanguage.French:
			return 4;
		case SystemLanguage.German:
			return 3;
		case SystemLanguage.Japanese:
			return 7;
		case SystemLanguage.Korean:
			return 8;
		case SystemLanguage.Portuguese:
			return 5;
		case SystemLanguage.Spanish:
			return 2;
		case SystemLanguage.Turkish:
			return 0;
		case SystemLanguage.ChineseSimplified:
			return 6;
		case SystemLanguage.ChineseTraditional:
			return 6;
		case SystemLanguage.Russian:
			return 9;
		case SystemLanguage.Unknown:
			return 1;
		default:
			return 1;
		}
		
	}
}
