using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_StartRunsLevelPrefsAdsAndTheTapHint()
    {
        PlayerPrefs.SetString("LevelStatus", System.Convert.ToBase64String(new byte[] { 3, 1, 0, 255 }));
        Application.systemLanguage = SystemLanguage.German;
        Play();

        Assert.Equal(new byte[] { 3, 1, 0, 255 }, LevelPrefs.LevelStatus);
        Assert.Equal(1, PlayerPrefs.GetInt("FingerType"));
        Assert.True(LevelPrefs.OneFingerEnabled);
        Assert.Equal(SystemLanguage.German, LevelPrefs.language);
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Equal(1, Facebook.Unity.FB.activations);
        Assert.NotNull(LevelPrefs.bannerView);
        Assert.False(LevelPrefs.bannerView.visible);
        Assert.True(AdManager.interstitial.IsLoaded());
        Assert.Null(GameObject.Find("TapInfo"));
        Engine.Run(0.4f);
        Assert.NotNull(GameObject.Find("TapInfo"));
    }

    [Theory]
    [InlineData(false, 2)]
    [InlineData(true, 1)]
    public void J2_TapZoomsOutAndLoadsLevelOneOrLevelSelection(bool returning, int expected)
    {
        if (returning) PlayerPrefs.SetString("LevelStatus", System.Convert.ToBase64String(new byte[] { 1, 0 }));
        Play();
        var loads = new List<int>();
        SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.buildIndex);
        Engine.Run(0.5f);
        Click("Tap");
        Engine.Run(0.3f);
        Assert.True(Camera.main.orthographicSize < 5);
        Assert.Null(GameObject.Find("Sides"));
        Engine.Run(2f);
        Assert.Equal(new[] { expected }, loads);
        Assert.Equal(expected, Scene);
    }
}
