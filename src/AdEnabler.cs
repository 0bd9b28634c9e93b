/*
 * On enable, unless the game is paid, shows the banner and, when LevelPrefs allows an ad past
 * level 6, plays one full-screen ad. A format that isn't ready falls back in turn from Unity
 * rewarded to Unity skippable to the AdMob interstitial. Levels played are then saved to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class AdEnabler : MonoBehaviour {

	void OnEnable() {
		if (LevelPrefs.Paid)
			return;

		LevelPrefs.bannerView.Show ();
		// Same level number CurrentLevel shows; e.g. build index 9 with prevSceneCount 1 gives 8,
		// which passes the > 6 check.
		int currentLevel = (SceneManager.GetActiveScene().buildIndex - CurrentLevel.prevSceneCount);
		LevelPrefs.LevelPassed ();
		if (LevelPrefs.ShowAd) {
			if (currentLevel > 6) {
				if (PlayerPrefs.GetInt ("ShowForcedAd") == 1) {
					ShowRewardedAd ();

				} else if (LevelPrefs.ShowSkippable) {
					ShowSkippableAd ();

				} else {
					// Normal interstitial ad.
					ShowInterstitialAd ();
				}
				LevelPrefs.ShowAd = false;
			} else {
				LevelPrefs.ShowSkippable = false;
				PlayerPrefs.SetInt ("ShowForcedAd", 0);
			}
		}
		PlayerPrefs.SetInt ("LevelPlayed", LevelPrefs.levelPlayed);
	}

	void ShowInterstitialAd() {
		// Polls every 0.02 s from now until the interstitial has loaded; ShowInterstitialRepeat
		// cancels the polling once it shows.
		InvokeRepeating ("ShowInterstitialRepeat", 0f, 0.02f);
	}

	void ShowRewardedAd() {
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			Advertisement.Show ("rewardedVideo", options);
			Analytics.CustomEvent ("Ad_Unity_Rewarded");
			LevelPrefs.levelPlayed = 0;
		} else {
			ShowSkippableAd ();
		}
	}

	void ShowSkippableAd() {
		if (Advertisement.IsReady()) {
			Advertisement.Show ();
			Analytics.CustomEvent ("Ad_Unity_Skippable");
			LevelPrefs.ShowSkippable = false;
		} else {
			ShowInterstitialAd ();
		}
	}

	void ShowInterstitialRepeat() {
		if (AdManager.interstitial.IsLoaded ()) {
			AdManager.interstitial.Show ();
			CancelInvoke ("ShowInterstitialRepeat");
			Analytics.CustomEvent ("Ad_Admob_Interstitial");
		}
	}

	void HandleShowResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			// Only a finished view clears the forced-ad flag; skipped or failed results leave it
			// set for the next level.
			PlayerPrefs.SetInt ("ShowForcedAd", 0);
			break;
		}
	}
}
