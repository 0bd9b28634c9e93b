using UnityEngine;

public class BallMovement : MonoBehaviour {

	// Script bu değeri gerekli yerlerde değiştirecek.
	public static Vector3 movementDirection;
	private Rigidbody2D rb;
	private Transform tf;

	void Start () {
		rb = GetComponent<Rigidbody2D> ();
		tf = transform;
	}

	void Update () {
        // Moves by the shared movementDirection each second, but only while the body is not
        // kinematic.
        if (!rb.isKinematic)
			rb.MovePosition(tf.position + movementDirection * Time.deltaTime);
    }

    void OnCollisionEnter2D (Collision2D coll) {
		// Mirrors the direction about the first contact normal. Because it is static, every ball's
		// direction changes.
		movementDirection = Vector3.Reflect(movementDirection, coll.contacts[0].normal);
    }
}
