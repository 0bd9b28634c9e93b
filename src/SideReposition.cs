/*
 * At Start, moves the left and right edge objects just outside the camera's view. Each left
 * transform goes 0.19 world units past the screen's left edge and each right transform 0.19 past
 * the right edge, keeping its x distance from the first entry in its array. The moved objects and
 * their direct children are then marked static.
 */
using UnityEngine;

public class SideReposition : MonoBehaviour
{
    private Camera mCam;
    [SerializeField] private Transform[] left;
    [SerializeField] private Transform[] right;
    private float positionDiff = .19f;
    private void Start()
    {
        mCam = Camera.main;

        // Both arrays need a first entry; if either is null, nothing is moved.
        if (left[0] == null || right[0] == null)
            return;

        float prevPos = left[0].position.x;
        for (int i = 0; i < left.Length; i++)
        {
            // For example, with the first left entry at x -5 and another at -6, diffFirst is 1, so
            // the second lands 1 unit further out than the first.
            float diffFirst = prevPos - left[i].position.x;

            left[i].position = new Vector3(mCam.ScreenToWorldPoint(Vector3.zero).x - positionDiff - diffFirst, left[i].position.y, left[i].position.z);
            left[i].gameObject.isStatic = true;
            for (int j = 0; j < left[i].childCount; j++)
            {
                left[i].GetChild(j).gameObject.isStatic = true;
            }
        }

        prevPos = right[0].position.x;
        for (int i = 0; i < right.Length; i++)
        {
            // The sign is reversed on this side: an entry at 6 behind a first entry at 5 gives -1,
            // which also pushes it outward.
            float diffFirst = prevPos - right[i].position.x;
            right[i].position = new Vector3(mCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x + positionDiff - diffFirst, right[i].position.y, right[i].position.z);

            right[i].gameObject.isStatic = true;
            for (int j = 0; j < right[i].childCount; j++)
            {
                right[i].GetChild(j).gameObject.isStatic = true;
            }
        }
    }
}
