/*
 * Hides the remove-ads button once paid; on purchase it sets the paid flag, hides the banner and
 * saves the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class IAP_Buy : MonoBehaviour {

	void Start () {
		if(LevelPrefs.Paid)
			this.gameObject.SetActive(false);
	}

	public void RemoveAds()
	{
		LevelPrefs.Paid = true;
		LevelPrefs.bannerView.Hide();
		PlayerPrefs.SetInt("Paid", 1);
		this.gameObject.SetActive(false);
	}
 }
