/*
 * Drives a one-finger slingshot. Finger 0 pressing a collider tagged "Touch" anchors the sapan at
 * that point. Dragging holds the ball at the finger, draws the pull line, and casts an aim line
 * the opposite way. Lifting the finger launches the ball with an impulse proportional to the pull.
 * Touches that begin elsewhere hide the sling, tint the dotted line red, and on a drag either
 * pause the level or show a side warning. After a launch, BallReleased and then ColliderEnable run
 * on delays, and each new pull re-enables the blocks listed under requiredBlocksTransform.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(AudioSource))]
public class OneFingerTouchControl : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private LineRenderer lineRenderer;
    private LineRenderer childLineRenderer;
    private Transform ballTf;
    private Rigidbody2D ballRb;
    private AudioSource audioSource;
    /// <summary>
    /// Multiplier for every sound this component plays; Start sets it to 0 when a GameSound object
    /// reports sound off.
    /// </summary>
    private float volume = 1f;
    private TrailRenderer trailRenderer;
    private Touch[] touch;
    private CircleCollider2D cCollider;

    [HideInInspector]
    public GameObject ball;
    [HideInInspector]
    public SpriteRenderer dottedLine;
    [HideInInspector]
    public GameObject touchAreaWarning;
    [HideInInspector]
    public AudioClip releaseSound;
    private AudioClip sound;
    [HideInInspector]
    public Color defDottedLineColor;
    [HideInInspector]
    public float ballForce = 3f;
    [HideInInspector]
    public Transform requiredBlocksTransform;
    /// <summary>
    /// Set by the first Moved of a pull; Ended applies force only when it is true, so a tap without
    /// a drag launches nothing.
    /// </summary>
    private bool moved;
    private bool soundPlaying;
    /// <summary>
    /// Cleared after each launch, so the next drag re-enables the required blocks once and then
    /// sets it again.
    /// </summary>
    private bool sapanIsGreat = true;
    /// <summary>
    /// True only when requiredBlocksTransform was assigned, which guards MakeSapanGreatAgain from
    /// touching a null requiredBlocks array.
    /// </summary>
    private bool sapanCanBeGreat;
    /// <summary>
    /// Decided at Began by whether the press landed on a "Touch" collider; it gates the Moved and
    /// Ended branches and is cleared at every Ended.
    /// </summary>
    private bool correctTouch;
    private Vector3 touchForcePosition;
    private Vector3 lineBeginPos;
    private Vector3 lineEndPos;
    /// <summary>
    /// Pull vector last sampled by SapanSound; comparing it with the current pull tells whether the
    /// drag is still changing.
    /// </summary>
    private Vector3 lineDifference;
    private Block[] requiredBlocks;
    private LayerMask defLayer;
    private RaycastHit2D touchHit;
    private RaycastHit2D targetHit;
    private NextLevel levelControl;
    private Vector3 defLocalScale;

    // Use this for initialization
    private void Start()
    {
        //Component assignments
        spriteRenderer = GetComponent<SpriteRenderer>();
        lineRenderer = GetComponent<LineRenderer>();
        // The first child must carry the LineRenderer used for the aim line.
        childLineRenderer = transform.GetChild(0).GetComponent<LineRenderer>();
        trailRenderer = ball.GetComponent<TrailRenderer>();
        // Requires a scene object named "Canvas" with a NextLevel component, used to pause on a
        // swipe.
        levelControl = GameObject.Find("Canvas").GetComponent<NextLevel>();
        ballTf = ball.transform;
        ballRb = ball.GetComponent<Rigidbody2D>();
        cCollider = ball.GetComponent<CircleCollider2D>();

        //Sound
        audioSource = GetComponent<AudioSource>();
        audioSource.playOnAwake = false;

        // Builds a mask containing only the Default layer, so the aim raycast ignores every other
        // layer.
        defLayer = 1 << LayerMask.NameToLayer("Default");

        sound = audioSource.clip;
        // The GameSound object is optional; without it, volume stays 1.
        if (GameObject.Find("GameSound") != null)
            if (!GameObject.Find("GameSound").GetComponent<Sound>().IsOn())
                volume = 0;

        // Kept so the dotted line can be restored after it has been tinted red.
        defDottedLineColor = dottedLine.color;

        if (requiredBlocksTransform != null)
        {
            sapanCanBeGreat = true;
            requiredBlocks = new Block[requiredBlocksTransform.childCount];
            for (int i = 0; i < requiredBlocks.Length; i++)
            {
                requiredBlocks[i] = requiredBlocksTransform.GetChild(i).GetComponent<Block>();
                // A child without its own Block falls back to its first child's Block.
                if (requiredBlocks[i] == null)
                    requiredBlocks[i] = requiredBlocksTransform.GetChild(i).GetChild(0).GetComponent<Block>();
            }
        }
    }

    private void Awake()
    {
        // Awake runs before OnEnable, so this stores the unhalved scale that OnEnable then halves
        // and OnDisable restores.
        defLocalScale = transform.localScale; //Awake is the latest which can be used without errors
    }

    private IEnumerator SapanSound()
    {
        soundPlaying = true;
        float interval = .25f;
        // Keeps clicking while the pull moved more than 0.5 units since the last tick. After
        // Began, lineDifference is zero, so any pull longer than 0.5 starts it. The waits run 0.2,
        // 0.15, 0.15 and so on, because each pass subtracts 0.05 and the clamp floors the wait at
        // 0.15.
        while (Vector3.Distance(lineEndPos - lineBeginPos, lineDifference) > .5f)
        {
            lineDifference = lineEndPos - lineBeginPos;
            float vol = Random.Range(0.3f, 0.6f);
            audioSource.PlayOneShot(sound, vol * volume);
            interval -= .05f;
            interval = Mathf.Clamp(interval, .15f, .25f);
            yield return new WaitForSeconds(interval);
        }
        // Clearing the flag lets the next Moved start a fresh coroutine.
        soundPlaying = false;
        yield return null;
    }

    // Update is called once per frame
    private void Update()
    {
        touch = Input.touches;
        for (int i = 0; i < touch.Length; i++)
        {
            // Only the touch with fingerId 0 steers the sling; other fingers are ignored.
            if (touch[i].fingerId == 0)
            {
                Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch[i].position);
                // With no direction, this acts as a point probe for what lies under the finger.
                touchHit = Physics2D.Raycast(touchPosition, Vector2.zero);
                switch (touch[i].phase)
                {
                    case TouchPhase.Began:
                        if (touchHit && touchHit.transform.CompareTag("Touch"))
                        {
                            transform.position = new Vector2(touchPosition.x, touchPosition.y); //Moving to touch position

                            //To make them visible
                            spriteRenderer.enabled = true;
                            dottedLine.color = defDottedLineColor;
                            touchAreaWarning.SetActive(false);

                            // The ball stays a trigger while it is held; ColliderEnable makes it
                            // solid again after a launch.
                            cCollider.isTrigger = true;

                            lineBeginPos = transform.position;
                            lineRenderer.SetPosition(0, lineBeginPos);
                            moved = false;

                            lineDifference = Vector3.zero;
                            
                            MakeSapanGreatAgain(); //Enabling required blocks' Block.cs components

                            correctTouch = true;
                        }
                        else
                        {
                            correctTouch = false;
                            //Hide everything
                            spriteRenderer.enabled = false;
                            lineRenderer.enabled = false;
                            childLineRenderer.enabled = false;
                            lineDifference = Vector3.zero;
                            // A kinematic ball is still held rather than in flight, so it is
                            // hidden and the release flag is cleared; a ball in flight is left
                            // alone and only the red line signals the wrong touch.
                            if (ballRb.isKinematic)
                            {
                                ball.SetActive(false);
                                TouchControl.ballReleased = false;
                            }
                            else
                            {
                                dottedLine.color = new Color(255, 0, 0, 255);
                            }
                        }
                        break;
                    case TouchPhase.Moved:
                        if (correctTouch)
                        {
                            touchForcePosition = Camera.main.ScreenToWorldPoint(touch[i].position);
                            lineEndPos = new Vector3(touchForcePosition.x, touchForcePosition.y, -4); //Needed for child lineRenderer, otherwise won't work
                            lineRenderer.SetPosition(1, lineEndPos);

                            //Show
                            dottedLine.color = defDottedLineColor;
                            touchAreaWarning.SetActive(false);
                            spriteRenderer.enabled = true;

                            TouchControl.ballReleased = false;

                            // Freezing the ball keeps physics from moving it while the finger
                            // holds it at lineEndPos.
                            ballRb.isKinematic = true;
                            ballRb.velocity = Vector3.zero;
                            BallCollisionSound.hitCount = 0;

                            ballTf.position = (Vector2)lineEndPos; //Moving ball opposite to sapan's drag

                            lineRenderer.enabled = true;
                            ball.SetActive(true);
                            // The trail stays off while dragging, so repositioning the ball draws
                            // no streak; AddForceToBall clears it and turns it back on.
                            trailRenderer.enabled = false;
                            moved = true;

                            // Ensures only one SapanSound coroutine runs at a time.
                            if (!soundPlaying)
                            {
                                StartCoroutine("SapanSound");
                            }

                            // Casts from the anchor in the launch direction, the reverse of the
                            // pull, up to 50 units on the Default layer; the hit point ends the
                            // aim line.
                            targetHit = Physics2D.Raycast(lineBeginPos, lineBeginPos - lineEndPos, 50, defLayer);

                            childLineRenderer.SetPosition(0, lineBeginPos);
                            childLineRenderer.SetPosition(1, targetHit.point);
                            childLineRenderer.enabled = true;

                            if (!sapanIsGreat)
                            {
                                sapanIsGreat = true;
                                MakeSapanGreatAgain(); //Enabling required blocks' Block.cs components
                            }
                        }
                        else
                        {
                            dottedLine.color = new Color(255, 0, 0, 255);

                            Vector2 delta = touch[i].deltaPosition;
                            // A zero horizontal delta gives an infinite slope, which counts as
                            // steep; if both deltas are zero the result is NaN and every
                            // comparison below fails.
                            float m = Mathf.Abs(delta.y / delta.x);

                            // A move mostly vertical and downward by more than 1 pixel pauses the
                            // level instead of showing the warning.
                            if ((m > 1) && (delta.y < -1))
                            {
                                touchAreaWarning.SetActive(false);
                                levelControl.Pause();
                            }
                            else if (touchPosition.x <= 0)
                            {
                                // The warning's local x is 217 when the touch is at world x ≤ 0
                                // and -217 otherwise.
                                touchAreaWarning.transform.localPosition = new Vector3(217, touchAreaWarning.transform.localPosition.y, 0);
                                touchAreaWarning.SetActive(true);
                            }
                            else
                            {
                                touchAreaWarning.transform.localPosition = new Vector3(-217, touchAreaWarning.transform.localPosition.y, 0);
                                touchAreaWarning.SetActive(true);
                            }
                        }
                        break;
                    case TouchPhase.Ended:
                        if (correctTouch)
                        {
                            lineRenderer.enabled = false;
                            childLineRenderer.enabled = false;
                            spriteRenderer.enabled = false;

                            // The ball returns to physics even without a drag; it then receives no
                            // impulse.
                            ballRb.isKinematic = false;

                            if (moved)
                            {
                                AddForceToBall();
                            }
                            moved = false;
                            lineDifference = Vector3.zero;
                            // Makes the next correct drag call MakeSapanGreatAgain.
                            sapanIsGreat = false;
                        }
                        else
                        {
                            dottedLine.color = defDottedLineColor;
                            touchAreaWarning.SetActive(false);
                        }
                        correctTouch = false;
                        break;
                }
            }
        }
    }

    public void MakeSapanGreatAgain()
    {
        if (sapanCanBeGreat)
            for (int i = 0; i < requiredBlocks.Length; i++)
            {
                requiredBlocks[i].enabled = true;
            }
    }

    private void AddForceToBall()
    {
        // Anchor minus ball gives a force pointing away from the pull. For example, anchor (0,0),
        // ball (-2,-1) and ballForce 3 give an impulse of (6,3).
        Vector3 forceVector = lineBeginPos - lineEndPos;

        ballRb.AddForce(new Vector2(forceVector.x * ballForce, forceVector.y * ballForce), ForceMode2D.Impulse);

        audioSource.PlayOneShot(releaseSound, 1f * volume);

        trailRenderer.Clear();
        trailRenderer.enabled = true;

        // Sets TouchControl.ballReleased after 0.1 s, and ColliderEnable follows 0.2 s after that,
        // so the ball passes through things for about 0.3 s after launch.
        Invoke("BallReleased", 0.1f);
    }

    private void BallReleased()
    {
        TouchControl.ballReleased = true;
        Invoke("ColliderEnable", 0.2f);
    }

    private void ColliderEnable()
    {
        cCollider.isTrigger = false;
    }

    private void OnEnable()
    {
        // While this component is enabled the object is shown at half its stored scale.
        transform.localScale = defLocalScale / 2;
    }

    private void OnDisable()
    {
        transform.localScale = defLocalScale;
    }
}
