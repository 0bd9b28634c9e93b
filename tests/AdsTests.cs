/*
 * Drives the game through menu and level loads and checks what the ad services record: which ads
 * show and when, the banner's visibility, a saved remove-ads purchase that outlasts a restart, and
 * app activations around a pause.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Level n is build index n + 1; each Load's frame ends by building its scene, so the Step
    /// after the last load is that scene's first frame, while each earlier scene gets its first
    /// frame in the next Load.
    /// </summary>
    static void Open(int level, int times = 1)
    {
        for (int i = 0; i < times; i++) Load(level + 1);
        Engine.Step();
    }

    [Fact]
    public void J24_AdsComeByTheLevelCountFromLevelSevenAndTheBannerFollowsPlay()
    {
        Play();
        Open(7);
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowForcedAd"));
        Assert.True(LevelPrefs.bannerView.visible);

        Open(1, 5);
        Open(7);
        Assert.Equal(new[] { "rewardedVideo", "video" }, Advertisement.shown);
        Open(7, 5);
        Assert.Equal(0, AdManager.interstitial.shows);
        Open(7);
        Assert.Equal(1, AdManager.interstitial.shows);
        Assert.Equal(12, PlayerPrefs.GetInt("LevelPlayed"));

        Open(1, 6);
        Assert.False(LevelPrefs.ShowSkippable);
        Assert.Equal(2, Advertisement.shown.Count);
        Assert.Equal(1, AdManager.interstitial.shows);

        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(LevelPrefs.bannerView.visible);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.False(LevelPrefs.bannerView.visible);
        Open(7);
        Load(1);
        Engine.Step();
        Assert.False(LevelPrefs.bannerView.visible);
        Open(7);
        Load(0);
        Engine.Step();
        Assert.False(LevelPrefs.bannerView.visible);
    }

    [Fact]
    public void J25_RemoveAdsIsSavedAndAPaidPlayerGetsNoAds()
    {
        Play();
        BannerView banner = LevelPrefs.bannerView;
        // Shown first so that the check below proves RemoveAds hides a visible banner.
        banner.Show();
        GameObject button = GameObject.Find("RemoveAds");
        button.GetComponent<IAP_Buy>().RemoveAds();
        Assert.True(LevelPrefs.Paid);
        Assert.Equal(1, PlayerPrefs.GetInt("Paid"));
        Assert.False(banner.visible);
        Assert.False(button.activeSelf);

        Open(7);
        Assert.False(banner.visible);
        Assert.Empty(Advertisement.shown);

        // Restart keeps the prefs but resets the game's statics, so only the saved Paid flag can
        // keep the button and the banner away.
        Restart();
        Play();
        Assert.Null(GameObject.Find("RemoveAds"));
        Open(7, 6);
        Assert.Empty(Advertisement.shown);
        Assert.Null(LevelPrefs.bannerView);
    }

    [Fact]
    public void J27_TheAppIsActivatedAtStartAndAgainHalfASecondAfterComingBack()
    {
        Play();
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Equal(1, Facebook.Unity.FB.activations);
        Engine.ApplicationPause(true);
        Engine.ApplicationPause(false);
        // 0.45 s stays just short of the half second after resuming; the next 0.1 s, 0.55 in all,
        // passes it.
        Engine.Run(0.45f);
        Assert.Equal(1, Facebook.Unity.FB.activations);
        Engine.Run(0.1f);
        Assert.Equal(2, Facebook.Unity.FB.activations);
    }
}
