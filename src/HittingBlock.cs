using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class HittingBlock : MonoBehaviour {

    [SerializeField] private float hitSpeed; // The actual power.
    [SerializeField] private float hitAngle; // The difference between the gameObjects default angle and maximum point for the swing
    [SerializeField] private float nextHitTime; // Time delay between hits

    private Rigidbody2D rb;
    private Transform tf;
    private float defaultAngle;
    private bool ready;
    private bool revertAngle;

    void Start() {
        rb = GetComponent<Rigidbody2D>();
        // Frozen position and a mass of 999 leave the block only swinging; the ball can't push it
        // away.
        rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        rb.mass = 999;
        rb.centerOfMass = new Vector2(0, 0);

        tf = transform;
        defaultAngle = tf.localEulerAngles.z;
        // The inspector value is scaled by 10, so a hitSpeed of 5 gives a torque impulse of 50.
        hitSpeed *= 10;

        // A new swing becomes ready every nextHitTime seconds, the first after that same delay.
        InvokeRepeating("MakeReady", nextHitTime , nextHitTime);

		// Solving the early collision problem
		Invoke ("UncheckStatic", 0.2f);
	}

	void UncheckStatic() {
		gameObject.isStatic = false;
	}

    void MakeReady() {
        ready = true;
    }

    void Update() {
        // If it can not reach its default position in time revert back manually.
        if(revertAngle) {
            // Return to default rotation
            rb.MoveRotation(Mathf.LerpAngle(tf.eulerAngles.z, defaultAngle, 10 / nextHitTime * Time.deltaTime));

            // If it reaches near enough to its default angle, fix it.
            if(Mathf.Abs(Mathf.DeltaAngle(tf.eulerAngles.z, defaultAngle)) < 0.2f) {
                rb.MoveRotation(defaultAngle);
                revertAngle = false;
            }
        } else if(ready) {
            ready = false;
            rb.AddTorque(hitSpeed, ForceMode2D.Impulse);
        } else if(Mathf.Abs(Mathf.DeltaAngle(defaultAngle, tf.eulerAngles.z)) > hitAngle) {

            // Stop the object.
            rb.angularVelocity = 0;
            revertAngle = true;
        }
    }
}
