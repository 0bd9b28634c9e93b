/*
 * Hides tut at start, or, when useForDisablingTutorial is false, shows it and hides it two seconds
 * later.
 */
using UnityEngine;

public class OtherTutorialCodes : MonoBehaviour
{
    [SerializeField] private GameObject tut;
    [SerializeField] private bool useForDisablingTutorial;

    // Use this for initialization
    private void Start()
    {
        if (useForDisablingTutorial)
        {
            tut.SetActive(false);
        }
        else
        {
            tut.SetActive(true);
            Invoke("Hide", 2);
        }
    }

    private void Hide()
    {
        tut.SetActive(false);
    }
}
