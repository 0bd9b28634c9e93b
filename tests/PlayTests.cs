/*
 * Plays levels through fake touches given in world units and converted to pixels. It covers
 * two-finger and one-finger launches, warnings, the swipe-down pause and scoring at the target. It
 * also covers saved stars and unlocks, the pause menu and the in-level finger-mode toggle. Level 1
 * serves most checks, with levels 3 and 8 used for required blocks and the free ball.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    Rigidbody2D Ball => ball.GetComponent<Rigidbody2D>();
    /// <summary>
    /// The warning shown for a touch outside the play area is the first child of the Warning
    /// object.
    /// </summary>
    static GameObject Warning => GameObject.Find("Warning").transform.GetChild(0).gameObject;

    /// <summary>
    /// Fakes the ball entering the target's trigger.
    /// </summary>
    void Target() => Engine.Send(GameObject.Find("Target"), "OnTriggerEnter2D", Ball.GetComponent<Collider2D>());

    /// <summary>A finger put down at (x, y) that moves by (dx, dy) pixels in the next frame.</summary>
    static void Swipe(float x, float y, float dx, float dy)
    {
        Touch(new Touch(0, Px(x, y), TouchPhase.Began));
        Touch(new Touch(0, Px(x, y) + new Vector2(dx, dy), TouchPhase.Moved, new Vector2(dx, dy)));
    }

    [Fact]
    public void J12_TwoFingers_AimAndDragLaunchTheBall_WarnOutside_SwapRoles_PauseOnASwipeDown()
    {
        OpenLevel(1, twoFinger: true);
        Engine.Run(0.3f);
        var control = Find<TouchControl>("Touch Control");
        Vector2 a = new Vector2(0.5f, -3), b = new Vector2(-0.5f, -4.5f);
        // With mass 2, the expected velocity is (a - b) times 3 over 2: (1, 1.5) times 1.5 gives
        // (1.5, 2.25).
        Ball.mass = 2;
        Touch(new Touch(0, Px(a.x, a.y), TouchPhase.Began));
        // Finger 0 aims and finger 1 drags; lifting the second finger fires, and one step lets the
        // velocity take effect.
        Touch(new Touch(0, Px(a.x, a.y), TouchPhase.Stationary), new Touch(1, Px(b.x, b.y), TouchPhase.Began));
        Touch(new Touch(0, Px(a.x, a.y), TouchPhase.Stationary), new Touch(1, Px(b.x, b.y), TouchPhase.Ended));
        Engine.Step();
        Assert.Equal((a - b) * 3f / 2f, Ball.velocity);
        Assert.Equal("Release", control.GetComponent<AudioSource>().played.Last().clip.name);

        Engine.Run(0.3f);
        // A sideways swipe started at x -1 shows the warning at local x 217.
        Swipe(-1, 0, 30, 5);
        Assert.True(Warning.activeSelf);
        Assert.Equal(217f, Warning.transform.localPosition.x);
        Touch(new Touch(0, Px(-1, 0), TouchPhase.Ended));

        // When the lower finger lands first and the upper one second, finger 0 sets the direction
        // and finger 1 is the target finger.
        Touch(new Touch(0, Px(0, -4), TouchPhase.Began));
        Touch(new Touch(0, Px(0, -4), TouchPhase.Stationary), new Touch(1, Px(0, -2.5f), TouchPhase.Began));
        Assert.Equal(0, Field<int>(control, "dirFinger"));
        Assert.Equal(1, Field<int>(control, "targetFinger"));
        Engine.Run(0.3f);

        // A 40-pixel swipe down pauses the game within a second and sets time scale to 0.
        Swipe(1, 0, 2, -40);
        Engine.Run(1f);
        Assert.True(NextLevel.gamePaused);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void J13_OneFinger_DragAndReleaseLaunch_ATouchOutsideHidesTheHeldBall_ASwipeDownPauses()
    {
        OpenLevel(1);
        Engine.Run(0.3f);
        Vector2 a = new Vector2(0, -3), b = new Vector2(0.6f, -4.4f);
        Shot(a, b);
        // One finger gives (a - b) times 3: (-0.6, 1.4) times 3 gives (-1.8, 4.2).
        Assert.Equal((a - b) * 3f, Ball.velocity);
        Assert.Equal("Release", Find<AudioSource>("Touch Control").played.Last().clip.name);

        Engine.Run(0.5f);
        Touch(new Touch(0, Px(a.x, a.y), TouchPhase.Began));
        Touch(new Touch(0, Px(b.x, b.y), TouchPhase.Moved, new Vector2(50, -50)));
        // While held, the ball is active and kinematic; a new touch at (1, 1) hides it.
        Assert.True(Ball.gameObject.activeSelf && Ball.isKinematic);
        Touch(new Touch(0, Px(1, 1), TouchPhase.Began));
        Assert.False(Ball.gameObject.activeSelf);

        Swipe(-1, 1, 30, 5);
        Assert.True(Warning.activeSelf);
        Swipe(1, 1, 0, -40);
        Engine.Run(1f);
        Assert.True(NextLevel.gamePaused);
    }

    [Fact]
    public void J14_TheBallInTheTargetScoresSavesAndUnlocksButNotWhileARequiredBlockStands_ThatSendsTheFreeBallBack()
    {
        Play();
        LoadLevel(1);
        Engine.Run(1.2f);
        // A clear after 1.2 s gives 3 stars and shows 1.2s; level 1 saves 3, level 2 goes from 255
        // to 0, and level 3 stays 255.
        Target();
        Assert.True(GameObject.Find("End").activeSelf);
        Assert.Equal("1.2s", Find<Text>("TimeElapsedEnd").text);
        Assert.Equal(3, LevelPrefs.starsEarned);
        // The status array is stored in PlayerPrefs as a Base64 string.
        byte[] saved = Convert.FromBase64String(PlayerPrefs.GetString("LevelStatus"));
        Assert.Equal(new byte[] { 3, 0, 255 }, saved.Take(3));

        // A 5 s clear earns 1 star, but the saved best of 3 is kept.
        LoadLevel(1);
        Engine.Run(5f);
        Target();
        Assert.Equal(1, LevelPrefs.starsEarned);
        Assert.Equal(3, Convert.FromBase64String(PlayerPrefs.GetString("LevelStatus"))[0]);

        LoadLevel(3);
        Engine.Run(0.5f);
        GameObject block = GameObject.Find("Block1");
        // While Block1 stands, the target ends nothing and Block1 plays BoxLeft; once both blocks
        // are hit and switched off, the target ends the level.
        Target();
        Assert.Null(GameObject.Find("End"));
        Assert.True(block.GetComponent<Animation>()["BoxLeft"].enabled);
        Engine.Send(block, "OnCollisionEnter2D", new Collision2D(Ball.gameObject, Vector2.zero));
        Engine.Send(GameObject.Find("Block2"), "OnCollisionEnter2D", new Collision2D(Ball.gameObject, Vector2.zero));
        Engine.Run(0.4f);
        Assert.False(block.GetComponent<Collider2D>().enabled);
        Target();
        Assert.NotNull(GameObject.Find("End"));

        LoadLevel(8);
        Engine.Run(0.3f);
        var free = Find<Rigidbody2D>("Free Ball");
        // After the free ball is hit and moved, reaching the target ends nothing and puts the free
        // ball back at (-1, 0).
        Engine.Send(free.gameObject, "OnCollisionEnter2D", new Collision2D(Ball.gameObject, new Vector2(0, 1)));
        free.position = new Vector2(1, 1);
        Target();
        Assert.Null(GameObject.Find("End"));
        Assert.Equal(new Vector2(-1, 0), free.position);
    }

    [Fact]
    public void J21_PauseStopsTimeAndShowsThePlayTime_ContinueSwipeUpAndEscapeResume_MenuButtonsLoad()
    {
        Play();
        LoadLevel(1);
        Engine.Run(1f);
        Click("Pause");
        Engine.Run(1f);
        Assert.Equal(0, Time.timeScale);
        // Paused time does not count: timeSinceLevelLoad stays the same through a second of pause,
        // and the shown time has one decimal.
        float played = Time.timeSinceLevelLoad;
        Assert.Equal(played.ToString("0.0") + "s", Find<Text>("TimeElapsed").text);
        // The banner shows while paused and is hidden again on Continue.
        Assert.True(LevelPrefs.bannerView.visible);
        Engine.Run(1f);
        Assert.Equal(played, Time.timeSinceLevelLoad);
        Click("Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.False(LevelPrefs.bannerView.visible);
        Engine.Run(1f);

        Click("Pause");
        Engine.Run(1f);
        // A 40-pixel swipe up resumes, and Escape then switches between pause and resume.
        Touch(new Touch(0, Px(0, 0), TouchPhase.Moved, new Vector2(2, 40), 1 / 60f));
        Assert.Equal(1, Time.timeScale);
        Engine.Run(1f);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Engine.Run(1f);

        Click("Pause");
        Engine.Run(0.15f);
        Click("Continue");
        Target();
        Assert.Equal(Time.timeSinceLevelLoad.ToString("0.0") + "s", Find<Text>("TimeElapsedEnd").text);

        // Next from level one loads index 3 and resets menuElapsedTime; Replay reloads the same
        // scene; Exit from the pause menu goes to the level list at index 1.
        Click("Next");
        Engine.Run(1.5f);
        Assert.Equal(3, Scene);
        Assert.Equal(0, NextLevel.menuElapsedTime);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Click("Replay");
        Engine.Run(1.5f);
        Assert.Equal(3, Scene);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Click("Exit");
        Engine.Run(1.5f);
        Assert.Equal(1, Scene);

        // Next from the scene at index 9 goes back to the level list.
        Load(9);
        Find<NextLevel>("Canvas").Next();
        Engine.Run(1.5f);
        Assert.Equal(1, Scene);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J22_TheTogglesFirstTapSwitchesTheFingerModeAndResumes(bool twoFinger)
    {
        OpenLevel(1, twoFinger);
        Engine.Run(0.3f);
        var touch = GameObject.Find("Touch Control");
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        var toggle = Find<Toggle>("FingerSelect");
        // Flipping the toggle once swaps which touch control is enabled and the stored mode, and
        // resumes at once; the new mode's tutorial appears only after 0.3 s.
        toggle.isOn = !toggle.isOn;
        Assert.Equal(!twoFinger, touch.GetComponent<TouchControl>().enabled);
        Assert.Equal(twoFinger, touch.GetComponent<OneFingerTouchControl>().enabled);
        Assert.Equal(twoFinger, LevelPrefs.OneFingerEnabled);
        Assert.Equal(1, Time.timeScale);
        Transform canvas = GameObject.Find("Canvas").transform;
        GameObject tutorial = twoFinger ? canvas.FindChild("TutorialOneFing").gameObject : canvas.FindChild("TwoFingerSwitch").GetChild(0).GetChild(0).gameObject;
        Assert.False(tutorial.activeInHierarchy);
        Engine.Run(0.3f);
        Assert.True(tutorial.activeInHierarchy);
    }
}
