/*
 * Drives a dynamic Rigidbody2D block that moves along one axis. Awake gives it a very large mass
 * and no gravity. Start freezes rotation and the other axis. Move, called from outside, shifts the
 * block along moveVector. A hit on a Block or Breaker flips direction, after which there is a 0.1
 * s pause before another flip can happen.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MovingBlock : MonoBehaviour {

    private Rigidbody2D rb;

    #region Public Variables
    /// <summary>
    /// A horizontal block moves along Vector2.left and a vertical one along Vector2.down. A
    /// positive movement therefore goes left or down.
    /// </summary>
    public enum Orientation { horizontal, vertical };

    [SerializeField]
    public Orientation orientation;

    [SerializeField]
    public int startDirection = 1;

    [HideInInspector]
    public int direction;

    [HideInInspector]
    public Vector2 moveVector;
    #endregion

    private bool ready = true;

    void Start ()
    {
        direction = startDirection;
        if(orientation == Orientation.horizontal)
        {
            moveVector = Vector2.left;
            // Set in Start, so rb must already be assigned; Awake guarantees this.
            rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }
        else
        {
            moveVector = Vector2.down;
            rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
        Invoke("UncheckStatic", 0.2f);
	}

    void UncheckStatic()
    {
        this.gameObject.isStatic = false;
    }

    void Awake ()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.mass = 999999f;
        rb.isKinematic = false;
        rb.gravityScale = 0f;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // The 0.1 s lockout keeps several contacts from one impact from flipping direction twice
        // and cancelling out.
        if (ready) {

            if (coll.gameObject.CompareTag("Block") || coll.gameObject.CompareTag("Breaker"))
            {
                direction *= -1;
                ready = false;
                Invoke("MakeReady", 0.1f);
            }
        }
    }

    public void Move(float movement)
    {
        rb.MovePosition(rb.position + moveVector * movement);
    }

    void MakeReady()
    {
        ready = true;
    }
}
