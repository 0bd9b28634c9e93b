/*
 * Moves one primary MovingBlock every frame and, when one is assigned, an opposite block as well.
 * It disables itself if no primary is assigned.
 */
using UnityEngine;

public class MovingBlockController : MonoBehaviour {

    [SerializeField]
    private Transform primaryBody;
    [SerializeField]
    private Transform oppositeBody;

    [SerializeField]
    private float moveSpeed;

    MovingBlock primaryBodyControl;
    MovingBlock oppositeBodyControl;
    bool hasOpposite;

    float movement;

	// Use this for initialization
	void Start () {
        if(primaryBody == null)
        {
            this.enabled = false;
            return;
        }
        primaryBodyControl = primaryBody.GetComponent<MovingBlock>();
        if(oppositeBody != null)
        {
            hasOpposite = true;
            oppositeBodyControl = oppositeBody.GetComponent<MovingBlock>();
        }
	}
	
	// Update is called once per frame
	void Update () {
        // For example, speed 2, deltaTime 0.02 and a primary direction of -1 give -0.04.
        movement = moveSpeed * Time.deltaTime * primaryBodyControl.direction;
        primaryBodyControl.Move(movement);
        if (hasOpposite)
        {
            // The opposite follows the primary's current direction, multiplied by its own
            // startDirection. With startDirection -1 it receives 0.04 in the example above and
            // moves mirrored; its own direction field is not used.
            oppositeBodyControl.Move(movement * oppositeBodyControl.startDirection);
        }       
	}
}
