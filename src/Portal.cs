/*
 * Teleports the ball between a pair of portals. When a "Player" collider enters this trigger, the
 * ball is hidden and taken out of simulation. It is then placed at the matching spot on portalOut,
 * with its entry velocity reversed and rotated by the difference between the two portals' z
 * angles. SendBall resumes physics 0.1 s later, after which the sprite comes back after 0.02 s and
 * the trail after 0.1 s.
 */
using UnityEngine;

/// <summary>
///     Extends the Vector2 class.
/// </summary>
public static class Vector2Extension
{
    /// <summary>
    ///     Rotates the Vector2 by the degree specified.
    /// </summary>
    /// <param name="v">The vector to rotate.</param>
    /// <param name="degrees">The amount to rotate the vector by in degrees.</param>
    /// <returns>Returns a new Vector that has been rotated by the specified degrees.</returns>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        var tx = v.x;
        var ty = v.y;
        // Standard 2D rotation; for example, (1,0) rotated by 90 degrees becomes (0,1).
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }
}

public class Portal : MonoBehaviour
{
    private Transform portalPivot;
    [SerializeField] private Transform portalOut;
    private Rigidbody2D ballRB;
    private Transform ballTransform;

    [SerializeField] private bool invertX = true, invertY;
    private AudioSource audioSource;
    private Transform self;
    private Vector2 offset;
    private TrailRenderer trail;
    private SpriteRenderer sr;
    private float outRotation, inRotation;
    private Vector2 velocity;
    private Transform portalPoint;

    private void Awake()
    {
        // Requires the ball to be tagged "Player" and to carry a Rigidbody2D.
        ballRB = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    private void Start()
    {
        self = transform;

        ballTransform = ballRB.transform;
        trail = ballTransform.GetComponent<TrailRenderer>();
        sr = ballTransform.GetComponent<SpriteRenderer>();

        audioSource = GetComponent<AudioSource>();
        if (GameObject.Find("GameSound") != null)
            if (!GameObject.Find("GameSound").GetComponent<Sound>().IsOn())
                audioSource.volume = 0;
        inRotation = self.localEulerAngles.z;
        // portalOut's first child is the pivot, and the pivot's first child is the point whose
        // local position places the exiting ball.
        portalPivot = portalOut.GetChild(0);
        portalPoint = portalPivot.GetChild(0);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!coll.CompareTag("Player"))
            return;

        audioSource.Play();

        sr.enabled = false;

        offset = coll.transform.position - self.position;

        // Negation sends the ball back the way it came before the rotation is applied.
        velocity = -ballRB.velocity;

        ballRB.simulated = false;
        ballRB.velocity = Vector3.zero;

        //Determining directions to reverse
        if (invertX) offset = new Vector2(-offset.x, offset.y);
        if (invertY) offset = new Vector2(offset.x, -offset.y);


        // The offset is rotated by this portal's angle and set in the pivot's local space, so the
        // pivot's own transform maps it to the exit.
        portalPoint.localPosition = offset.Rotate(inRotation);
        ballRB.position = portalPoint.position;
        ballTransform.position = ballRB.position;
        trail.Clear();
        trail.enabled = false;

        outRotation = portalOut.localEulerAngles.z;
        // For example, an entry angle of 0, an exit angle of 90 and an entry velocity of (2,0)
        // give (-2,0) after negation and (0,-2) after rotation.
        ballRB.velocity = velocity.Rotate(outRotation - inRotation);

        Invoke("SendBall", .1f);
    }

    private void SendBall()
    {
        ballRB.simulated = true;
        Invoke("EnableTrail", .1f);
        Invoke("EnableSprite", .02f);
    }

    private void EnableSprite()
    {
        sr.enabled = true;
    }

    private void EnableTrail()
    {
        trail.enabled = true;
        trail.Clear();
    }
}
