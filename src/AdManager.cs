using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

	public static InterstitialAd interstitial;

	void Awake() {
		if (LevelPrefs.Paid)
			return;

		if(!Advertisement.isInitialized)
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");

		RequestInterstitial ();

		if(LevelPrefs.bannerView != null)
			LevelPrefs.bannerView.Hide ();
	}

	void RequestInterstitial() {
		#if UNITY_ANDROID
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "sdakdn";
		#else
		string adUnitId = "asdasd";
		#endif

		if(interstitial == null)
			interstitial = new InterstitialAd (adUnitId);

		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);
	}
}
