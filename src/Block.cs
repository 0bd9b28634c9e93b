/*
 * Makes blocks appear in a stagger: each block hides its sprite and disables itself on wake, then
 * activates after 0.16 s times a shared counter, playing its return animation and enabling its
 * collider. Hits from objects with the required tag play the break animation and shake the main
 * camera.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	public static int Order = 0;
	private Animation anim;
	private AnimationClip destroy;
	private AnimationClip comeBack;
	private AnimationClip imHere;
    [SerializeField] private string HitAnim = "BoxHit";
	[SerializeField] private string HitReverseAnim = "BoxHitReverse";
	[SerializeField] private string WarningAnim = "BoxLeft";
	[SerializeField] private string requiredTag;
	private Collider2D coll2D;
	private CameraShake camShake;

	void Awake () {

		// Direk yok etmek istenirse.
		enabled = false;
		GetComponent<SpriteRenderer> ().enabled = false;

		coll2D = GetComponent<Collider2D> ();

		anim = GetComponent<Animation> ();
        destroy = anim.GetClip(HitAnim);
		comeBack = anim.GetClip(HitReverseAnim);
		imHere = anim.GetClip (WarningAnim);

		// An empty tag set in the Inspector falls back to the Target object's requiredTag.
		if(requiredTag == string.Empty)
			requiredTag = GameObject.Find("Target").GetComponent<TargetScript>().requiredTag;

		// Kombolar oluştuğu için blockları bekletiyoruz tam olarak ayrı ayrı düşerler.
		Invoke ("Activate", 0.16f * Order);
        Order++;
    }

	void Start() {

		// Written for Skip In Turn
		if(GetComponent<Rigidbody2D> () == null)
			Invoke ("UncheckStatic", 0.2f);

		Order++;
		camShake = Camera.main.GetComponent<CameraShake>();
	}

	void Activate() {
		enabled = true;
		anim.clip = comeBack;
		anim.Play();
	}

	void UncheckStatic() {
		gameObject.isStatic = false;
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if(coll.gameObject.CompareTag(requiredTag)) {
			anim.clip = destroy;
			anim.Play ();
			camShake.Shake();
        }
    }

	void OnEnable() {

		// Enable veya disable animasyonu
		anim.clip = comeBack;
		anim.Play();
		// The collider is only live while the component is enabled; OnDisable switches it off.
		coll2D.enabled = true;
    }

    void OnDisable () {
		if(coll2D != null)
			coll2D.enabled = false;
    }

	// LevelManager çağırır. Tp animasyon immonent.
	public void Warn() {
		anim.clip = imHere;
		anim.Play ();
	}
}
