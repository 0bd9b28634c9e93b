/*
 * Replaces the text of the Text component on this object with one of several Inspector-entered
 * translations, picked from LevelPrefs.language. Awake stores the text the component starts with
 * as the Turkish version, so that string never needs to be typed twice. Each time the object is
 * enabled, SetLanguage is scheduled and then writes the chosen string. Start also lightens the
 * text color once when dark mode is on, unless disableColorSwitch is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Not serialized; filled in Awake from the component's starting text. It only keeps the
    /// Turkish string while SetLanguage has not yet replaced that text.
    /// </summary>
    private string turkish;
    [SerializeField]
    private bool disableColorSwitch;
    [SerializeField]
    [Multiline]
    private string english;
    [SerializeField]
    [Multiline]
    private string french;
    [SerializeField]
    [Multiline]
    private string german;
    [SerializeField]
    [Multiline]
    private string spanish;
    [SerializeField]
    [Multiline]
    private string portuguese;
    [SerializeField]
    [Multiline]
    private string chinese;
    [SerializeField]
    [Multiline]
    private string japanese;
    [SerializeField]
    [Multiline]
    private string korean;
    [SerializeField]
    [Multiline]
    private string russian;

    Text textArea;
    // Use this for initialization
    void Awake()
    {
        textArea = GetComponent<Text>();
        // This must run before any SetLanguage call, because after one the component holds a
        // translated string.
        turkish = textArea.text;
    }

    void Start()
    {
        // Checked only once, in Start, so changing dark mode later does not recolor this text.
        if (!disableColorSwitch && LevelPrefs.darkMode)
        {
            textArea.color = new Color32(237, 237, 237, 255);
        }
    }

    void OnEnable()
    {
        // Deferred through Invoke, so the text changes on a later frame rather than during enable.
        // Code that reads the text in the same frame still sees the previous string.
        Invoke("SetLanguage", 0.001f);
    }

    void SetLanguage()
    {
        string selectedLanguage = string.Empty;
        // Several languages share a field: Catalan uses spanish, Dutch uses german, and all three
        // Chinese values use chinese. Unknown and any unlisted language fall back to english.
        switch (LevelPrefs.language)
        {
            case SystemLanguage.Catalan:
                selectedLanguage = spanish;
                break;
            case SystemLanguage.Spanish:
                selectedLanguage = spanish;
                break;
            case SystemLanguage.Chinese:
                selectedLanguage = chinese;
                break;
            case SystemLanguage.German:
                selectedLanguage = german;
                break;
            case SystemLanguage.English:
                selectedLanguage = english;
                break;
            case SystemLanguage.French:
                selectedLanguage = french;
                break;
            case SystemLanguage.Dutch:
                selectedLanguage = german;
                break;
            case SystemLanguage.Japanese:
                selectedLanguage = japanese;
                break;
            case SystemLanguage.Korean:
                selectedLanguage = korean;
                break;
            case SystemLanguage.Portuguese:
                selectedLanguage = portuguese;
                break;
            case SystemLanguage.Russian:
                selectedLanguage = russian;
                break;
            case SystemLanguage.Turkish:
                selectedLanguage = turkish;
                break;
            case SystemLanguage.ChineseSimplified:
                selectedLanguage = chinese;
                break;
            case SystemLanguage.ChineseTraditional:
                selectedLanguage = chinese;
                break;
            case SystemLanguage.Unknown:
                selectedLanguage = english;
                break;
            default:
                selectedLanguage = english;
                break;
        }
        textArea.text = selectedLanguage;
    }
}
