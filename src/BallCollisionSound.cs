/*
 * Handles a ball's collisions: plays a sound on Block, Breaker and Player contacts and counts
 * consecutive Breaker hits in a counter shared by every ball. Once that count exceeds hitToBreak
 * it swaps the ball for its first child effect and resets the sling through the active touch
 * control. After a Player contact it polls speed and, if the ball nearly stops, returns it to its
 * starting position.
 */
using UnityEngine;

public class BallCollisionSound : MonoBehaviour {

    private AudioSource audioSource;
    private AudioClip clip;
    private GameObject tempObject;
    private GameObject effect;
    private Transform effectTf;
    private TouchControl tc;
    private OneFingerTouchControl oftc;
    [SerializeField] private bool freeBall;
    private float volume = 1f;
    /// <summary>
    /// Shared by all instances; any non-Breaker contact resets it to zero.
    /// </summary>
    public static int hitCount = 0;
    /// <summary>
    /// Debounce flag: cleared after each handled contact and set again 0.01 s later by JustHit, so
    /// contacts in that window are ignored.
    /// </summary>
    private bool ready = true;
    [SerializeField] private int hitToBreak = 3;
    private Vector2 beginPosition;
    private Rigidbody2D rb;
    /// <summary>
    /// False while the ball is in play after a contact; Restore only acts while it is false, so
    /// several scheduled Restore calls reset the ball once.
    /// </summary>
    private bool restored = true;
	
	void Start () {

        if(!freeBall)
            this.gameObject.SetActive(false);
        
        // LevelManager kontrol etmiyor (Main Menu. Burdan sesini ayarlıyor.)
		if(GameObject.Find ("GameSound") != null && !GameObject.Find ("GameSound").GetComponent<Sound> ().IsOn ())
			volume = 0f;
		
        audioSource = GetComponent<AudioSource> ();
        clip = audioSource.clip;
        oftc = GameObject.Find("Touch Control").GetComponent<OneFingerTouchControl>();
        tc = GameObject.Find("Touch Control").GetComponent<TouchControl>();
        rb = GetComponent<Rigidbody2D> ();

        effectTf.GetComponent<AudioSource> ().volume = volume;

        // Solving the early collision problem
        Invoke ("UncheckStatic", 0.2f);
    }

    void UncheckStatic() {
		gameObject.isStatic = false;
		// Restore returns the ball here, so the start point is where it sits 0.2 s after Start.
		beginPosition = transform.position;
	}

    void Awake() {
        effectTf = transform.GetChild (0);
        effect = effectTf.gameObject;
    }

    void OnEnable() {
        // Reseting the effect location.
        effect.SetActive(false);
        // The effect is unparented when the ball breaks; re-enabling reattaches it at the ball's
        // centre.
        effectTf.parent = transform;
        effectTf.localPosition = Vector3.zero;
    }

    void OnCollisionEnter2D(Collision2D coll) {
        tempObject = coll.gameObject;
        if(ready) {
            // Hileli ses bug'ının çözümü
            if(!freeBall && !TouchControl.ballReleased)
                return;

            restored = false;

            if(tempObject.CompareTag("Block") || tempObject.CompareTag("Breaker")) {
                audioSource.PlayOneShot(clip, volume);

            // To hold the ball alive.
            } else if (tempObject.CompareTag("Player")) {
                CancelInvoke("CheckSpeed");
                // Restarts the 0.5 s speed poll instead of stacking a second one.
                InvokeRepeating("CheckSpeed", 0.5f, 0.5f);

                // We need to call because sometimes changes don't detected.
                audioSource.Play();
            }

            if(!tempObject.CompareTag("Breaker")) {
                hitCount = 0;
            } else {
                hitCount++ ;

                // Strictly greater: with hitToBreak 3, the fourth consecutive Breaker hit breaks
                // the ball.
                if(hitCount > hitToBreak) {
                    hitCount = 0;
                    // Detached first so the effect stays active when the ball is deactivated next.
                    effect.transform.parent = null;
                    effect.SetActive(true);
                    gameObject.SetActive(false);

                    // Yeterli değer kazandığında direk o kazancı yap.
                    if(LevelPrefs.OneFingerEnabled && oftc != null ) {
                        oftc.MakeSapanGreatAgain();
                    } else {
                        tc.MakeSapanGreatAgain();
                    }

                    // Serbest modda oyun devam ederse topu geri yolla.
                    if (freeBall)
                        Invoke ("Restore", 0.6f);
                }
            }
            
            ready = false;
            Invoke ("JustHit", 0.01f);
        }
    }

    void JustHit() {
        ready = true;
    }

    public void Restore() {
        if (!restored) {
            gameObject.SetActive (false);
            rb.velocity = Vector2.zero;
            if(LevelPrefs.OneFingerEnabled && oftc != null ) {
                oftc.MakeSapanGreatAgain();
            } else {
                tc.MakeSapanGreatAgain();
            }
            transform.position = beginPosition;
            gameObject.SetActive (true);
            restored = true;
            CancelInvoke("CheckSpeed");
        }
    }

    void CheckSpeed() {
        // Below 0.25 units per second the ball counts as stopped; polling ends and Restore follows
        // 0.6 s later.
        if(rb.velocity.magnitude < 0.25f) {
            Invoke ("Restore", 0.6f);
            CancelInvoke ("CheckSpeed");
        }
    }
}
