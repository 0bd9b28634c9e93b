/*
 * Turns on the TwoFingerTutorial component of the parent as soon as this object starts.
 */
using UnityEngine;

public class Lv21Enabler : MonoBehaviour
{
    void Start()
    {
        transform.parent.GetComponent<TwoFingerTutorial>().enabled = true;
    }
}
