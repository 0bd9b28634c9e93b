/*
 * Checks the start menu: what start-up loads from saved preferences and ad and social services,
 * how the first tap leads to level one or to the level list, and what each menu button changes and
 * saves. Several tests call Restart and then Play again. This proves that values written to
 * PlayerPrefs are read back on the next start, not just kept in static state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_StartRunsLevelPrefsAdsAndTheTapHint()
    {
        // Three saved statuses come back padded with 255 in the fourth slot, so levels without a
        // saved status load as 255.
        SaveStatuses(3, 1, 0);
        // The system language is set before Play so that start-up can read it when no language has
        // been saved.
        Application.systemLanguage = SystemLanguage.German;
        Play();

        Assert.Equal(new byte[] { 3, 1, 0, 255 }, LevelPrefs.LevelStatus.Take(4));
        // With no finger type saved, start-up ends with 1 stored and one-finger mode on.
        Assert.Equal(1, PlayerPrefs.GetInt("FingerType"));
        Assert.True(LevelPrefs.OneFingerEnabled);
        Assert.Equal(SystemLanguage.German, LevelPrefs.language);
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Equal(1, Facebook.Unity.FB.activations);
        Assert.NotNull(LevelPrefs.bannerView);
        // The banner is created but stays hidden on the menu; the pause menu in a level shows it.
        Assert.False(LevelPrefs.bannerView.visible);
        Assert.True(AdManager.interstitial.IsLoaded());
        // The tap hint is created only after a delay: absent at first, present after 0.4 s.
        Assert.Null(GameObject.Find("TapInfo"));
        Engine.Run(0.4f);
        Assert.NotNull(GameObject.Find("TapInfo"));
    }

    [Theory]
    [InlineData(false, 2)]
    [InlineData(true, 1)]
    public void J2_TapZoomsOutAndLoadsLevelOneOrLevelSelection(bool returning, int expected)
    {
        // A returning player with saved progress goes to the level list (index 1); a new player
        // goes straight to level one (index 2).
        if (returning) SaveStatuses(1, 0);
        Play();
        var loads = new List<int>();
        // Records every scene load so the test can prove that exactly one load happens.
        SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.buildIndex);
        Engine.Run(0.5f);
        Click("Tap");
        Engine.Run(0.3f);
        // Mid-zoom, the camera's orthographic size is below 5 and the side walls are already gone,
        // before the load.
        Assert.True(Camera.main.orthographicSize < 5);
        Assert.Null(GameObject.Find("Sides"));
        Engine.Run(2f);
        Assert.Equal(new[] { expected }, loads);
        Assert.Equal(expected, Scene);
    }
}

public class MenuButtonTests : GameTest
{
    /// <summary>
    /// Buttons that are switched off are tinted grey and buttons that are switched on are tinted
    /// white, both at alpha 180.
    /// </summary>
    static Color Dim => new Color32(100, 100, 100, 180);
    static Color Bright => new Color32(255, 255, 255, 180);

    [Fact]
    public void J3_SoundAndMusicButtonsSwitchAndALevelPlaysItsEffectsAtVolumeZero()
    {
        Play();
        var sound = Find<Sound>("GameSound");
        // The second AudioSource on the sound object plays the music.
        AudioSource music = sound.GetComponents<AudioSource>()[1];
        Click("Music");
        Assert.False(music.isPlaying);
        Assert.Equal(Dim, Find<Image>("Music").color);
        Click("Music");
        Assert.True(music.isPlaying);
        Assert.Equal(Bright, Find<Image>("Music").color);
        Click("Sound");
        Assert.False(sound.IsOn());
        Assert.Equal(Dim, Find<Image>("Sound").color);

        Load(2);
        // The same sound object survives the load into level one, so its off state carries over.
        Assert.Same(sound, Find<Sound>("GameSound"));
        Engine.Step();
        // The shot makes the touch control play its Release clip; with sound off, the last
        // recorded play must have volume 0.
        Shot(new Vector2(0, -3), new Vector2(0, -4));
        (AudioClip clip, float volume) = Find<AudioSource>("Touch Control").played.Last();
        Assert.Equal("Release", clip.name);
        Assert.Equal(0f, volume);
    }

    [Fact]
    public void J4_DarkModeIsSavedReadAtTheNextStartAndRecoloursLevelsAndLevelSelection()
    {
        Play();
        Click("Dark");
        // A short run lets the switch finish before the saved flag is read.
        Engine.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Dark"));
        // The expected dark background and the dark side colour differ only in the green channel.
        Color dark = new Color32(40, 40, 46, 255), darkSides = new Color32(40, 42, 46, 255);

        Restart();
        Play();
        Assert.True(LevelPrefs.darkMode);
        Assert.Equal(dark, Camera.main.backgroundColor);
        Load(2);
        Assert.Equal(darkSides, GameObject.Find("Sides").transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color);
        // Dark mode sets the block shadow offset to 150; after switching back, light mode uses 10.
        Assert.Equal(150, ThemeSwitch.BlockShadowColorOffset);
        Load(1);
        Engine.Step();
        Assert.Equal(dark, Camera.main.backgroundColor);
        Assert.Equal((Color)new Color32(237, 237, 237, 255), Find<Text>("Sapan").color);

        // Clicking Dark again on the menu switches back, and the next level then loads with its
        // side walls in light grey.
        Load(0);
        Click("Dark");
        Load(2);
        Assert.Equal(10, ThemeSwitch.BlockShadowColorOffset);
        Assert.Equal((Color)new Color32(237, 237, 237, 255), GameObject.Find("Sides").transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color);
    }

    [Fact]
    public void J5_InfoOpensAPanelThatATapOrEscapeClosesAndEscapeQuitsOtherwise()
    {
        Play();
        Engine.Run(0.5f);
        Transform info = GameObject.Find("Info").transform;
        Vector3 home = info.position;
        GameObject view = info.FindChild("View").gameObject;
        Click("Info");
        Engine.Run(1.2f);
        Assert.True(view.activeSelf);
        // The open panel moves to the screen position of the target circle.
        Assert.Equal(Camera.main.WorldToScreenPoint(GameObject.Find("TargetCircle").transform.position), info.position);

        // A tap closes the panel and restores its position and scale without leaving the menu.
        Click("Tap");
        Engine.Run(1.2f);
        Assert.False(view.activeSelf);
        Assert.Equal(home, info.position);
        Assert.Equal(Vector3.one, info.localScale);
        Assert.Equal(0, Scene);

        Click("Info");
        Engine.Run(1.2f);
        Input.PressKey(KeyCode.Escape);
        Engine.Run(1.2f);
        Assert.False(view.activeSelf);
        // Escape first closes the open panel without quitting; only a second press, with the panel
        // closed, quits.
        Assert.Equal(0, Application.quits);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(1, Application.quits);
    }

    [Fact]
    public void J6_TheDropdownSavesTheLanguageAndTextsFollowItAfterARestart()
    {
        Play();
        // Setting the value fires the dropdown's change; index 2 is Spanish, is saved as 2, and
        // appears in the slogan after one step.
        Find<Dropdown>("Language").value = 2;
        Engine.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("Language"));
        Assert.Equal("Da en el blanco", Find<Text>("Slogan").text);

        Restart();
        Play();
        Engine.Step();
        // After a restart, the saved index decides the language rather than the system language.
        Assert.Equal(SystemLanguage.Spanish, LevelPrefs.language);
        Assert.Equal("Da en el blanco", Find<Text>("Slogan").text);
    }

    [Fact]
    public void J7_LinksOpenAndTheWayBackFadesToTheSceneBefore()
    {
        Play();
        Click("Link");
        // Each link button opens its own address; Rate opens a store address, removes the RateUs
        // prompt and keeps Stars under RatePanel.
        Assert.Equal("https://example.com/more-games", Application.openedURLs.Last());
        Click("Site");
        Assert.Equal("https://example.com", Application.openedURLs.Last());
        Transform panel = GameObject.Find("RatePanel").transform;
        Click("Rate");
        Assert.StartsWith("market://details", Application.openedURLs.Last());
        Assert.Null(GameObject.Find("RateUs"));
        Assert.Same(panel, GameObject.Find("Stars").transform.parent);

        // Back fades to the scene before: from the level list to the menu, and from level one to
        // the level list.
        Load(1);
        Click("Back");
        Engine.Run(1.5f);
        Assert.Equal(0, Scene);

        Load(2);
        Click("Back");
        Engine.Run(1.5f);
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void J8_FingerModeChoiceIsSavedAndContinueOpensBuildIndexSeven()
    {
        Play();
        // Turning the Finger toggle on selects two-finger mode and stores 0; the OneFinger and
        // TwoFinger buttons store 1 and 0.
        Find<Toggle>("Finger").isOn = true;
        Assert.False(LevelPrefs.OneFingerEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt("FingerType"));
        Click("OneFinger");
        Assert.Equal(1, PlayerPrefs.GetInt("FingerType"));
        Click("TwoFinger");
        Assert.Equal(0, PlayerPrefs.GetInt("FingerType"));
        // Play then fades into build index 7.
        Click("Play");
        Engine.Run(1.5f);
        Assert.Equal(7, Scene);
    }
}
