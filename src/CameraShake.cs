using UnityEngine;

public class CameraShake : MonoBehaviour {

    private Transform camTransform;

    // How long the object should shake for.
	private float defaultShakeDuration;
	private float shakeDuration = 0.04f;

    // Amplitude of the shake. A larger value shakes the camera harder.
    private float shakeAmount = 0.04f;
    private float decreaseFactor = 1f;

    private Vector3 originalPos;

    void Awake() {
        camTransform = transform;
        originalPos = camTransform.localPosition;
		defaultShakeDuration = shakeDuration;

        // Update runs only while shaking. Shake enables it, and Update disables it when the time
        // is up.
        enabled = false;
    }

    void Update()
    {
		if(shakeDuration > 0) {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            // With decreaseFactor 1, a shake lasts 0.04 s, about 2–3 frames at 60 fps.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        } else {
            shakeDuration = 0f;
            // Restores the exact start position so offsets never build up.
            camTransform.localPosition = originalPos;
            enabled = false;
        }
    }

    public void Shake() {
		// Reset the time period
		shakeDuration = defaultShakeDuration;
        enabled = true;
    }
}
