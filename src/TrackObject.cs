/*
 * Keeps this kinematic body at the offset from the target body measured in Start, moving it there
 * with MovePosition every frame.
 */
using UnityEngine;

public class TrackObject : MonoBehaviour {

    [SerializeField]
    private Rigidbody2D target;
    private Rigidbody2D rb;
    private Vector2 offset;
	void Start ()
    {
        gameObject.isStatic = false;
        rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = true;
        rb.simulated = true;
        offset = target.position - rb.position;
    }
    void Update()
    {
        rb.MovePosition(target.position - offset);
    }
}
