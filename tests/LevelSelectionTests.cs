/*
 * Drives the level-selection scene through the shared test harness and checks its icons, tabs and
 * secret hint. Each test saves level statuses, starts the game and loads build index 1. It then
 * reads the icon hierarchy under the Levels object to check stars, locks, taps, tab scrolling and
 * the hint. The static helpers search the scene again on every call, so they always read the
 * current objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : GameTest
{
    /// <summary>
    /// Scans every child of Levels and returns the one active child that has a Button and whose
    /// first child's Text equals the level number; Single throws when none or several match, so a
    /// missing or duplicated icon fails here.
    /// </summary>
    static Transform Icon(int level) =>
        Enumerable.Range(0, GameObject.Find("Levels").transform.childCount).Select(GameObject.Find("Levels").transform.GetChild)
            .Single(t => t.gameObject.activeSelf && t.GetComponent<Button>() != null && t.GetChild(0).GetComponent<Text>().text == level.ToString());

    /// <summary>
    /// Counts which of the three star objects under the icon's second child are active; statuses 3,
    /// 1, 0 give 3, 1 and 0 stars for levels 1 to 3.
    /// </summary>
    static int Stars(int level) => Enumerable.Range(0, 3).Count(i => Icon(level).GetChild(1).GetChild(i).gameObject.activeSelf);
    /// <summary>
    /// A level counts as locked only when the lock overlay (third child) is shown and the button is
    /// not interactable; either one alone gives false.
    /// </summary>
    static bool Locked(int level) => Icon(level).GetChild(2).gameObject.activeSelf && !Icon(level).GetComponent<Button>().interactable;

    void OpenLevelSelection(params byte[] statuses)
    {
        // Statuses are saved before Play so that start-up reads them; the extra Step lets the
        // scene lay out its icons before any assertion.
        SaveStatuses(statuses);
        Play();
        Load(1);
        Engine.Step();
    }

    [Fact]
    public void J9_IconsShowSavedStarsAndLocksAndOpenTheirLevel()
    {
        OpenLevelSelection(3, 1, 0);
        Assert.Equal(new[] { 3, 1, 0 }, new[] { Stars(1), Stars(2), Stars(3) });
        Assert.True(Locked(4));
        Assert.False(Locked(5));
        Assert.True(new[] { 6, 7, 8, 9, 10, 11, 12 }.All(Locked));

        // Tapping a locked icon leaves the list open at index 1, while tapping level 2 loads build
        // index 3; the 1.5 s runs cover the fade before each load.
        Tap(Icon(4).GetComponent<Button>());
        Engine.Run(1.5f);
        Assert.Equal(1, Scene);
        Tap(Icon(2).GetComponent<Button>());
        Engine.Run(1.5f);
        Assert.Equal(3, Scene);

        Load(1);
        // Escape on the level list goes back to the menu at index 0.
        Input.PressKey(KeyCode.Escape);
        Engine.Run(1.5f);
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void J9_ANewPlayersListOpensAtLevelOnesRow()
    {
        Play();
        Load(1);
        // For a new player the list's y offset equals minus level 1's icon y, less 260, which
        // brings level one's row into view.
        Assert.Equal(-Icon(1).localPosition.y - 260, GameObject.Find("Levels").transform.localPosition.y);
    }

    /// <summary>
    /// Reads the tabs' interactable flags in Tab1, Tab2, Tab3 order; the tab for the part now shown
    /// is the disabled one.
    /// </summary>
    static bool[] Clickable => new[] { "Tab1", "Tab2", "Tab3" }.Select(t => Find<Button>(t).interactable).ToArray();

    [Fact]
    public void J10_EachTabFlingsTheListToItsPartAndTheTabsFollow()
    {
        OpenLevelSelection(0);
        Transform content = Find<ScrollRect>("Scroll").content;
        Click("Tab2");
        Engine.Run(3);
        // After three seconds the fling has settled at the negated two-ball start point, less 70.
        Assert.Equal(-LevelSelectionScript.twoBallStartPoint - 70f, content.localPosition.y);
        Assert.Equal(new[] { true, false, true }, Clickable);

        Click("Tab3");
        Engine.Run(3);
        Assert.Equal(new[] { true, true, false }, Clickable);

        Click("Tab1");
        Engine.Run(3);
        Assert.Equal(0, content.localPosition.y);
        Assert.Equal(new[] { false, true, true }, Clickable);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(255, false)]
    public void J11_TheSecretHintShowsOnlyWithFourOrFewerLevelsLocked(byte levelEight, bool shown)
    {
        // Eight statuses are saved, and only the eighth changes: 0 must show the hint and 255 must
        // not.
        OpenLevelSelection(0, 0, 0, 0, 0, 0, 0, levelEight);
        var hint = Find<Image>("SecretInfo");
        // The lock overlay of level 9 carries its own Button; in both cases the hint is off again
        // after 1.3 s.
        Tap(Icon(9).GetChild(2).GetComponent<Button>());
        Assert.Equal(shown, hint.enabled);
        Engine.Run(1.3f);
        Assert.False(hint.enabled);
    }
}
