/*
 * Checks the tutorial overlays: the step-by-step two-finger guide on level 2 and the one-finger
 * guide on level 1. It also checks the pause tutorial on level 4, the hints that depend on scene,
 * finger mode and dark mode, and the separate tutorial scene at index 14. Step(i) is the i-th
 * child of Canvas/Tutorial. Aim and Drag give fixed touches for the aiming finger and the dragging
 * finger.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    static GameObject Step(int i) => GameObject.Find("Canvas").transform.FindChild("Tutorial").GetChild(i - 1).gameObject;
    static Touch Aim(TouchPhase phase) => new Touch(0, Px(0, -3), phase);
    static Touch Drag(TouchPhase phase) => new Touch(1, Px(0, -4.5f), phase);

    [Fact]
    public void TwoFingerTutorialStepsFollowTheFingers()
    {
        OpenLevel(2, twoFinger: true);
        Engine.Run(0.3f);
        var tutorial = Find<TwoFingerTutorial>("Canvas");
        // Holding the aiming finger shows step 2, and lifting it falls back to step 1.
        Touch(Aim(TouchPhase.Began));
        Touch(Aim(TouchPhase.Stationary));
        Assert.True(Step(2).activeSelf);
        Touch(Aim(TouchPhase.Ended));
        Assert.True(Step(1).activeSelf);
        Assert.False(Step(2).activeSelf);

        Touch(Aim(TouchPhase.Began));
        Touch(Aim(TouchPhase.Stationary));
        Touch(Aim(TouchPhase.Stationary), Drag(TouchPhase.Began));
        Assert.True(Step(3).activeSelf);
        // SetTouches keeps both fingers held still through the 2 s run, after which step 4 is
        // showing.
        Input.SetTouches(Aim(TouchPhase.Stationary), Drag(TouchPhase.Stationary));
        Engine.Run(2f);
        Assert.True(Step(4).activeSelf);
        // Releasing the drag finger ends the guide and disables its component.
        Touch(Aim(TouchPhase.Stationary), Drag(TouchPhase.Ended));
        Assert.False(tutorial.enabled);
        Assert.False(Step(4).activeSelf);

        // With one-finger mode saved, level 2 skips the two-finger guide and shows the one-finger
        // one.
        PlayerPrefs.SetInt("FingerType", 1);
        Restart();
        OpenLevel(2);
        Engine.Run(0.3f);
        Assert.False(Find<TwoFingerTutorial>("Canvas").enabled);
        Assert.NotNull(GameObject.Find("TutorialOneFing"));
    }

    [Fact]
    public void OneFingerTutorialMovesOnAfterALongDragStopsTheArrowAtTheEndOfALoopAndHidesItsHint()
    {
        OpenLevel(1);
        Engine.Run(0.3f);
        GameObject tutor1 = GameObject.Find("Tutor1");
        Vector2 a = Px(1.5f, -3), near = Px(1.7f, -3.2f), far = Px(-2, -4.5f);
        Touch(new Touch(0, a, TouchPhase.Began));
        // A tap without movement and a short move to near both keep Tutor1 up; only the long drag
        // to far replaces it with Tutor2.
        Touch(new Touch(0, a, TouchPhase.Ended));
        Assert.True(tutor1.activeSelf);
        Assert.True(Find<OneFingerTutorial>("TutorialOneFing").enabled);
        Touch(new Touch(0, a, TouchPhase.Began));
        Touch(new Touch(0, near, TouchPhase.Moved));
        Assert.True(tutor1.activeSelf);
        Touch(new Touch(0, far, TouchPhase.Moved));
        Assert.False(tutor1.activeSelf);
        GameObject tutor2 = GameObject.Find("Tutor2");
        Assert.NotNull(tutor2);

        Touch(new Touch(0, far, TouchPhase.Ended));
        // Release sets the fade speed to 3 and lets the arrow finish its current loop; the
        // 200-step cap ends the wait even if the arrow keeps playing.
        Assert.Equal(3, tutor2.GetComponent<Animation>()["FadeAndHide"].speed);
        var arrow = tutor2.transform.GetChild(0).GetComponent<Animation>();
        float last = 0;
        for (int i = 0; i < 200 && arrow.isPlaying; i++, Engine.Step()) last = arrow["Lv1Arrow"].time;
        Assert.False(arrow.isPlaying);
        // The fractional part of the last sampled clip time must be at least 0.95.
        Assert.True(last - (int)last >= 0.95f);
        Assert.True(tutor2.activeSelf);
        Engine.Run(2f);
        Assert.False(tutor2.activeSelf);
    }

    [Fact]
    public void PauseTutorialKeepsTheLevelUnwinnableUntilTheSwipeDown()
    {
        OpenLevel(4);
        Engine.Run(0.3f);
        var target = Find<TargetScript>("Target");
        // requiredTag starts as Untagged; a swipe down switches it to Player and removes the pause
        // hint.
        Assert.Equal("Untagged", target.requiredTag);
        Touch(new Touch(0, Px(1, 1), TouchPhase.Began));
        Touch(new Touch(0, Px(1, 0), TouchPhase.Moved, new Vector2(2, -40)));
        Assert.Equal("Player", target.requiredTag);
        Assert.Null(GameObject.Find("PauseHint"));
    }

    [Fact]
    public void OtherTutorialHints()
    {
        OpenLevel(4);
        Engine.Run(0.3f);
        Assert.NotNull(GameObject.Find("SwipeHint"));
        Assert.Null(GameObject.Find("OldHint"));
        Assert.NotNull(GameObject.Find("TwoFingerTip"));
        // The swipe hint is gone after 2 s.
        Engine.Run(2f);
        Assert.Null(GameObject.Find("SwipeHint"));

        Load(8);
        Engine.Step();
        Assert.NotNull(GameObject.Find("PauseHighlight"));
        // Pausing and resuming with Escape on scene 8 removes Lv7Tip and the pause highlight.
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Engine.Step();
        Assert.Null(GameObject.Find("Lv7Tip"));
        Assert.Null(GameObject.Find("PauseHighlight"));

        // With two-finger mode and dark mode set, scene 8 has no pause highlight and no finger
        // mask, scene 3 runs the two-finger guide, and scene 5 has no two-finger tip.
        LevelPrefs.TwoFingerEnable();
        PlayerPrefs.SetInt("Dark", 1);
        Load(0);
        Load(8);
        Engine.Step();
        Assert.Null(GameObject.Find("PauseHighlight"));
        Assert.False(Find<Image>("FingerMask").enabled);
        Load(3);
        Engine.Step();
        Assert.True(Find<TwoFingerTutorial>("Canvas").enabled);
        Load(5);
        Engine.Step();
        Assert.Null(GameObject.Find("TwoFingerTip"));
    }

    [Fact]
    public void TutorialSceneTakesATouchOnlyOnceItsClipHasEndedAndWrapsToTheMenu()
    {
        Play();
        Load(14);
        // A touch before the clip ends is ignored; the Tap text turns on after 2 s, and the next
        // touch goes back to the menu.
        Touch(new Touch(0, Px(0, 0), TouchPhase.Began));
        Engine.Run(1.5f);
        Assert.Equal(14, Scene);
        Assert.False(Find<Text>("Tap").enabled);
        Engine.Run(0.5f);
        Assert.True(Find<Text>("Tap").enabled);
        Touch(new Touch(0, Px(0, 0), TouchPhase.Began));
        Engine.Run(1.5f);
        Assert.Equal(0, Scene);
    }
}
