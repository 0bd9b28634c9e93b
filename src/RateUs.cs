/*
 * Rate opens a store URL and then does what Later does: it hides this prompt and moves the
 * grandparent's "Stars" child under this object's parent.
 */
using UnityEngine;

public class RateUs : MonoBehaviour {
    public void Rate()
    {
        Application.OpenURL("market://details?id=com.Alrania.Sapan");

        Later();
    }

    public void Later()
    {
        gameObject.SetActive(false);
        transform.parent.parent.FindChild("Stars").SetParent(transform.parent);
    }
}
