/*
 * Persists one audio object across scenes. Its first AudioSource is enabled or disabled for sound
 * effects, and its second is paused or resumed as music.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
	
	private AudioSource[] audioSource;
	private bool soundOn = true;
	
	private void Awake() {
		DontDestroyOnLoad(transform.gameObject);
		
		// The count includes this object, so only later duplicates destroy themselves.
		if(FindObjectsOfType(GetType()).Length > 1) {
			Destroy(gameObject);
		}
		
		audioSource = this.GetComponents<AudioSource>();
		
	}
	
	public void SoundOff() {
		audioSource[0].enabled = false;
		soundOn = false;
	}
	
	public void SoundOn() {
		audioSource[0].enabled = true;
		soundOn = true;
	}
	
	public void MusicOnOff() {
		if(audioSource[1].isPlaying) {
			audioSource[1].Pause();
		}
		else {
			audioSource[1].Play();
		}
	}
	
	public bool IsOn() {
		return soundOn;
	}
	
	public bool IsMusicOn() {
		return audioSource[1].isPlaying;
	}
}
