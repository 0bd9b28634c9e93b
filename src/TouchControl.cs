/*
 * Drives a two-finger slingshot. One finger must stay on a collider tagged Touch; it sets the aim
 * point and moves this object. The other finger holds the kinematic ball at the drag point. Update
 * reads all touches each frame and routes them by fingerId, then redraws the sling line and a
 * raycast guide line and keeps a drag sound coroutine running. When the dragging finger lifts,
 * LastStepOfUpdate fires the ball toward the aim point if the locked and readyToSend flags allow
 * it, and timed Invoke calls then set the static ballReleased and make the collider solid again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class TouchControl : MonoBehaviour
{
    /// <summary>
    /// Static, so other scripts can read it. It is cleared when the dragging finger touches down
    /// and set 0.1 s after a launch force is applied.
    /// </summary>
    public static bool ballReleased;
    private SpriteRenderer spriteRenderer;
    private LineRenderer lineRenderer, childLineRenderer;
    private Transform ballTf;
    private Transform selfTf;
    private Rigidbody2D ballRb;
    private AudioSource audioSource;
    private TrailRenderer trailRenderer;
    private Touch[] touch;
    private GameObject ball;
    private OneFingerTouchControl oneFingerTouchControl;
    [SerializeField]
    public SpriteRenderer dottedLine;
    [HideInInspector]
    public GameObject touchAreaWarning;
    private AudioClip sound;
    /// <summary>
    /// volume multiplies every sound played here, and Awake sets it to 0 when the GameSound
    /// object's Sound reports off. The two begin times feed the finger-swap check.
    /// </summary>
    private float volume = 1, id0beginTime, id1beginTime;
	[SerializeField]
	private AudioClip releaseSound;
    [SerializeField]
    private float ballForce=3;
	private Vector3 id0beginPos;
    //targetFinger reserved for left handers
    private int dirFinger = 1, targetFinger = 0;
    [HideInInspector]
    public Color defDottedLineColor;
    /// <summary>
    /// A launch needs locked and readyToSend both true when LastStepOfUpdate runs. locked is
    /// cleared when the aiming finger leaves the Touch area. readyToSend is cleared by JustReleased
    /// 0.2 s after that finger lifts, or 0.01 s after all touches end.
    /// </summary>
    private bool locked, soundPlaying, readyToSend, checkBlocks;
    /// <summary>
    /// lineBeginPos is the aim point and lineEndPos is the ball's drag point at z -4.
    /// lineDifference holds the drag vector last sampled by SapanSound.
    /// </summary>
    private Vector3 touchForcePosition, lineBeginPos, lineEndPos, lineDifference;
    //Block requiring stuffs
    private Transform requiredBlocksTransform;
    private Block[] requiredBlocks;
    private LayerMask defLayer;
    private RaycastHit2D touchHit, targetHit;
    private CircleCollider2D cCollider;

    void Awake()
    {
        ball = GameObject.FindGameObjectWithTag("Player");
        spriteRenderer = GetComponent<SpriteRenderer>();
        lineRenderer = GetComponent<LineRenderer>();
        childLineRenderer = transform.GetChild(0).GetComponent<LineRenderer>();
        trailRenderer = ball.GetComponent<TrailRenderer>();
        selfTf = transform;
        ballTf = ball.transform;
        ballRb = ball.GetComponent<Rigidbody2D>();
        cCollider = ball.GetComponent<CircleCollider2D>();
        audioSource = GetComponent<AudioSource>();
        audioSource.playOnAwake = false;
        defLayer = 1 << LayerMask.NameToLayer("Default");
        sound = audioSource.clip;
        defDottedLineColor = dottedLine.color;

        requiredBlocksTransform = (GameObject.Find("Required") == null) ? null : GameObject.Find("Required").transform;
        if (requiredBlocksTransform != null)
        {
            requiredBlocks = new Block[requiredBlocksTransform.childCount];
            for (int i = 0; i < requiredBlocks.Length; i++)
            {
                requiredBlocks[i] = requiredBlocksTransform.GetChild(i).GetComponent<Block>();
                // A child without its own Block falls back to the Block on its first child.
                if (requiredBlocks[i] == null)
                {
                    requiredBlocks[i] = requiredBlocksTransform.GetChild(i).GetChild(0).GetComponent<Block>();
                }
            }
            checkBlocks = true;
        }

        touchAreaWarning = GameObject.Find("Warning").transform.GetChild(0).gameObject;
        if (GameObject.Find("GameSound") != null)
        {
            if (!GameObject.Find("GameSound").GetComponent<Sound>().IsOn())
            {
                volume = 0;
            }
        }

        // If a OneFingerTouchControl is present, it gets the same ball, line, warning, force,
        // sound and block parent. It stays disabled unless LevelPrefs.OneFingerEnabled is set, in
        // which case it takes over and this component turns itself off.
        if (GetComponent<OneFingerTouchControl>() != null)
        {
            oneFingerTouchControl = GetComponent<OneFingerTouchControl>();
            oneFingerTouchControl.enabled = false;
            oneFingerTouchControl.ball = ball;
            oneFingerTouchControl.dottedLine = dottedLine;
            oneFingerTouchControl.touchAreaWarning = touchAreaWarning;
            oneFingerTouchControl.ballForce = ballForce;
            oneFingerTouchControl.releaseSound = releaseSound;
            oneFingerTouchControl.requiredBlocksTransform = requiredBlocksTransform;
            if (LevelPrefs.OneFingerEnabled)
            {
                oneFingerTouchControl.enabled = true;
                this.enabled = false;
            }
        }
        else
        {
            LevelPrefs.TwoFingerEnable();
        }
    }
    /// <summary>
    /// Repeats the drag sound at a random 0.3 to 0.6 of volume while the drag vector differs by
    /// more than 0.5 units from the last sample. Each wait drops by 0.05 and is clamped to
    /// 0.15..0.25, giving 0.2 s and then 0.15 s thereafter. soundPlaying stops Update from starting
    /// a second copy.
    /// </summary>
    IEnumerator SapanSound()
    {
        soundPlaying = true;
        float interval = 0.25f;
        while (Vector3.Distance(lineEndPos - lineBeginPos, lineDifference) > 0.5f)
        {
            lineDifference = lineEndPos - lineBeginPos;
            float vol = Random.Range(0.3f, 0.6f);
            audioSource.PlayOneShot(sound, vol * volume);
            interval -= 0.05f;
            interval = Mathf.Clamp(interval, 0.15f, 0.25f);
			yield return new WaitForSeconds(interval);
        }
        soundPlaying = false;
        yield return null;
    }
    /// <summary>
    /// Casts from the aim point in the launch direction (aim minus drag point) for up to 50 units
    /// on the Default layer only, then draws the child guide line from the aim point to the hit
    /// point.
    /// </summary>
    void CalculateRay()
    {
        targetHit = Physics2D.Raycast(lineBeginPos, lineBeginPos - lineEndPos, 50f, defLayer);
        childLineRenderer.SetPosition(0, lineBeginPos);
        childLineRenderer.SetPosition(1, targetHit.point);
    }
    void SetSapanLine()
    {
        lineRenderer.SetPosition(0, lineBeginPos);
        lineRenderer.SetPosition(1, lineEndPos);
    }
    void Update()
    {
        touch = Input.touches;
        for (int i = 0; i < touch.Length; i++)
        {
            if (touch[i].fingerId == targetFinger)
            {
                Vector2 touchPos = Camera.main.ScreenToWorldPoint(touch[i].position);
                // A ray with no direction reports only a collider it starts inside. This therefore
                // works as a hit test for the "Touch" area under the finger.
                touchHit = Physics2D.Raycast(touchPos, Vector2.zero);
                // Only a touch over a Touch-tagged collider sets the aim. Anywhere else, the else
                // branch hides the sling and clears locked.
                if (touchHit && touchHit.transform.CompareTag("Touch"))
                {
                    switch (touch[i].phase)
                    {
                        // Began records its time and position so that the other finger's Began can
                        // test for a quick swipe that swaps the roles.
                        case TouchPhase.Began:
                            lineBeginPos = new Vector2(touchPos.x, touchPos.y);
                            selfTf.position = lineBeginPos;
                            spriteRenderer.enabled = true;
                            // The ball is shown only while it is kinematic, which it is from the
                            // dragging finger's touch-down until LastStepOfUpdate.
                            if (ballRb.isKinematic)
                            {
                                ball.SetActive(true);
                                lineRenderer.enabled = true;
                                trailRenderer.enabled = false;
                            }
                            locked = true;
                            //id0beginTime and id0beginPos are for quick swipes from top
                            id0beginTime = Time.time;
                            id0beginPos = touchPos;
                            readyToSend = true;
                            break;
                        case TouchPhase.Moved:
                            lineBeginPos = new Vector2(touchPos.x, touchPos.y);
                            selfTf.position = lineBeginPos;
                            spriteRenderer.enabled = true;
                            if (ballRb.isKinematic)
                            {
                                ball.SetActive(true);
                                lineRenderer.enabled = true;
                                childLineRenderer.enabled = true;
                                trailRenderer.enabled = false;
                            }
                            dottedLine.color = defDottedLineColor;
                            touchAreaWarning.SetActive(false);
                            locked = true;
                            break;
                        case TouchPhase.Stationary:
                            locked = true;
                            lineBeginPos = new Vector2(touchPos.x, touchPos.y);
                            selfTf.position = lineBeginPos;
                            readyToSend = true;
                            break;
                        // readyToSend stays true here until JustReleased clears it 0.2 s later, so
                        // the dragging finger can still launch if it lifts within that window.
                        // CancelInvoke keeps only the latest timer.
                        case TouchPhase.Ended:
                            readyToSend = true;
                            dottedLine.color = defDottedLineColor;
                            touchAreaWarning.SetActive(false);
                            spriteRenderer.enabled = false;
                            lineRenderer.enabled = false;
                            childLineRenderer.enabled = false;
                            CancelInvoke("JustReleased");
                            Invoke("JustReleased", .2f);
                            if (ballRb.isKinematic)
                            {
                                ball.SetActive(false);
                            }
                            break;
                    }
                }
                else
                {
                    //Using different kind of controls together will require rework on this part
                    spriteRenderer.enabled = false;
                    lineRenderer.enabled = false;
                    childLineRenderer.enabled = false;
                    // Clearing locked blocks any launch until the aiming finger is back on the
                    // Touch area.
                    locked = false;
                    if (ballRb.isKinematic)
                    {
                        ball.SetActive(false);
                    }
                    // This handles a single touch moving outside the area while no launch is
                    // pending. A mostly downward swipe, with |dy/dx| > 1 and dy < -1, pauses
                    // through the Canvas NextLevel; for example, delta (2, -5) gives slope 2.5. A
                    // purely vertical delta gives an infinite slope, which still counts. Otherwise
                    // the warning is placed at local x 217 when the finger's world x is <= 0, and
                    // at -217 otherwise.
                    if(readyToSend == false && touch.Length == 1 && touch[i].phase == TouchPhase.Moved)
                    {
                        dottedLine.color = new Color(255, 0, 0, 255);
                        Vector2 delta = touch[i].deltaPosition;
                        float absSlope = Mathf.Abs(delta.y / delta.x);
                        if(absSlope > 1 && delta.y < -1)
                        {
                            GameObject.Find("Canvas").GetComponent<NextLevel>().Pause();
                        }
                        else if (touchPos.x <= 0)
                        {
                            touchAreaWarning.transform.localPosition = new Vector3(217, touchAreaWarning.transform.localPosition.y, 0);
                            touchAreaWarning.SetActive(true);
                        }
                        else
                        {
                            touchAreaWarning.transform.localPosition = new Vector3(-217, touchAreaWarning.transform.localPosition.y, 0);
                            touchAreaWarning.SetActive(true);
                        }
                    }
                    else if (touch[i].phase == TouchPhase.Ended)
                    {
                        touchAreaWarning.SetActive(false);
                        dottedLine.color = defDottedLineColor;
                    }
                    else
                    {
                        // Any other touch outside the area places and shows the warning once, on
                        // its first move, and keeps the dotted line in the warning colour.
                        if (touchAreaWarning.activeSelf == false && touch[i].phase == TouchPhase.Moved)
                        {
                            if (touchPos.x <= 0)
                            {
                                touchAreaWarning.transform.localPosition = new Vector3(217, touchAreaWarning.transform.localPosition.y, 0);
                                touchAreaWarning.SetActive(true);
                            }
                            else
                            {
                                touchAreaWarning.transform.localPosition = new Vector3(-217, touchAreaWarning.transform.localPosition.y, 0);
                                touchAreaWarning.SetActive(true);
                            }
                        }
                        dottedLine.color = new Color(255, 0, 0, 255);
                    }
                }
            }
            else if (touch[i].fingerId == dirFinger)
            {
                touchForcePosition = Camera.main.ScreenToWorldPoint(touch[i].position);
                switch (touch[i].phase)
                {
                    // Grabbing the ball makes it kinematic with zero velocity so it holds still,
                    // turns its collider into a trigger and resets the hit counter.
                    case TouchPhase.Began:
                        lineEndPos = new Vector3(touchForcePosition.x, touchForcePosition.y, -4);
                        ballRb.isKinematic = true;
                        ballRb.velocity = Vector3.zero;
                        cCollider.isTrigger = true;
                        BallCollisionSound.hitCount = 0;
                        ballTf.position = new Vector2(touchForcePosition.x, touchForcePosition.y);
                        trailRenderer.enabled = false;
                        // The sling lines and ball show only while the aim marker is visible, that
                        // is, while the aiming finger is on the Touch area.
                        if (spriteRenderer.enabled)
                        {
                            lineRenderer.enabled = true;
                            childLineRenderer.enabled = true;
                            ball.SetActive(true);
                        }
                        id1beginTime = Time.time;
                        // The roles swap when this finger lands less than 0.1 s after the aiming
                        // finger and above it. For example, aim at 1.00 s at y -2 and drag at 1.05
                        // s at y 3 give 0.05 < 0.1 and -2 < 3, so finger 0 drags and finger 1
                        // aims.
                        if (id1beginTime - id0beginTime < .1f && id0beginPos.y < touchForcePosition.y)
                        {
                            dirFinger = 0;
                            targetFinger = 1;
                        }
                        lineDifference = Vector3.zero;
                        MakeSapanGreatAgain();
                        ballReleased = false;
                        break;
                    case TouchPhase.Moved:
                        lineEndPos = new Vector3(touchForcePosition.x, touchForcePosition.y, -4);
                        ballTf.position = new Vector2(touchForcePosition.x, touchForcePosition.y);
                        if (spriteRenderer.enabled)
                        {
                            lineRenderer.enabled = true;
                            childLineRenderer.enabled = true;
                            ball.SetActive(true);
                        }
                        break;
                    case TouchPhase.Stationary:
                        ballTf.position = new Vector2(touchForcePosition.x, touchForcePosition.y);
                        lineEndPos = new Vector3(touchForcePosition.x, touchForcePosition.y, -4);
                        break;
                    // The launch decision is deferred 0.01 s. An Invoke cannot run before this
                    // Update finishes, so the aiming finger's handling later in the same loop is
                    // taken into account.
                    case TouchPhase.Ended:
                        Invoke("LastStepOfUpdate", 0.01f);
                        break;
                }
            }
        }
        // With no touches, both roles reset and readyToSend is cleared 0.01 s later. Otherwise the
        // lines, guide ray and drag sound are refreshed every frame.
        if (touch.Length == 0)
        {
            dirFinger = 1;
            targetFinger = 0;
            CancelInvoke("JustReleased");
            Invoke("JustReleased", 0.01f);
        }
        else
        {
            SetSapanLine();
            CalculateRay();
            if (!soundPlaying && lineRenderer.enabled == true)
            {
                StartCoroutine("SapanSound");
            }
        }
    }
    /// <summary>
    /// Hides the lines and hands the ball back to physics. The ball is fired only if locked and
    /// readyToSend are both still set; otherwise it is hidden.
    /// </summary>
    void LastStepOfUpdate()
    {
        lineRenderer.enabled = false;
        childLineRenderer.enabled = false;
        ballRb.isKinematic = false;
        if (locked == true && readyToSend == true)
        {
            AddForceToBall();
        }
        else
        {
            ball.SetActive(false);
        }
        lineDifference = Vector3.zero;
    }
    //This function calls every time a ball launched
    public void MakeSapanGreatAgain()
    {
        // Re-enables every required block's Block component each time the ball is grabbed. It is
        // skipped when no Required object was found.
        if(checkBlocks == true)
        {
            for (int i = 0; i < requiredBlocks.Length; i++)
            {
                requiredBlocks[i].enabled = true;   
            }
        }
    }
    /// <summary>
    /// The impulse is (aim point minus drag point) times ballForce: aim (0, 2), drag (0, -1) and
    /// ballForce 3 give (0, 9). Clearing locked and readyToSend means a fresh aim is needed for the
    /// next launch. The trail is cleared before it is re-enabled so it starts at the launch.
    /// </summary>
    void AddForceToBall()
    {
        ball.SetActive(true);
        locked = false;
        readyToSend = false;
        Invoke("BallReleased", 0.1f);
        Vector3 forceVec = lineBeginPos - lineEndPos;
        ballRb.AddForce(new Vector2(forceVec.x * ballForce, forceVec.y * ballForce), ForceMode2D.Impulse);
        audioSource.PlayOneShot(releaseSound, 1 * volume);
        trailRenderer.Clear();
        trailRenderer.enabled = true;
    }
    /// <summary>
    /// This is chained from AddForceToBall. ballReleased becomes true 0.1 s after the launch, and
    /// the collider turns solid 0.2 s after that.
    /// </summary>
    void BallReleased()
    {
        ballReleased = true;
        Invoke("ColliderEnable",0.2f);
    }
    void ColliderEnable()
    {
        cCollider.isTrigger = false;
    }
    void JustReleased()
    {
        readyToSend = false;
    }
}
