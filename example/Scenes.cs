using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's scenes, built in code as the scene files would hold them: 0 the menu, 1 level
/// selection, 2 to 9 levels 1 to 8, 10 to 13 the secret levels, 14 the tutorial scene.
/// </summary>
public static class Scenes
{
    static readonly Material sides = new Material { name = "Sides" }, ring = new Material { name = "Ring" };
    static readonly Texture2D blank = new Texture2D(1, 1);

    public static void Register()
    {
        SceneManager.AddScene(Menu);
        SceneManager.AddScene(LevelSelection);
        for (int level = 1; level <= 12; level++)
        {
            int n = level;
            SceneManager.AddScene(() => Level(n));
        }
        SceneManager.AddScene(TutorialScreen);
    }

    /// <summary>Sets a field as the scene file would, private ones included.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f)
            {
                f.SetValue(target, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
                return;
            }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var g = new GameObject(name, types);
        g.transform.SetParent(parent, false);
        return g;
    }

    static GameObject UI(string name, Transform parent, params Type[] types) => Obj(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

    static GameObject At(this GameObject g, float x, float y, float scaleX = 1, float scaleY = 1)
    {
        g.transform.localPosition = new Vector3(x, y, 0);
        g.transform.localScale = new Vector3(scaleX, scaleY, 1);
        return g;
    }

    static T With<T>(this T component, params object[] fields) where T : Component
    {
        for (int i = 0; i < fields.Length; i += 2) Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static GameObject Button(string name, Transform parent, UnityEngine.Object target, string method, object argument = null)
    {
        GameObject g = UI(name, parent, typeof(Image), typeof(Button));
        if (target != null) g.GetComponent<Button>().onClick.AddPersistentListener(target, method, argument);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static AnimationClip Clip(string name, float length, WrapMode wrapMode = WrapMode.Once) =>
        new AnimationClip { name = name, length = length, wrapMode = wrapMode };

    static Animation Animate(GameObject g, params AnimationClip[] clips)
    {
        var a = g.AddComponent<Animation>();
        foreach (AnimationClip c in clips) a.AddClip(c, c.name);
        a.clip = clips[0];
        return a;
    }

    static AudioSource Audio(GameObject g, string clip)
    {
        var a = g.AddComponent<AudioSource>();
        a.clip = new AudioClip(clip);
        return a;
    }

    static Camera MainCamera()
    {
        var cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.GetComponent<Camera>().backgroundColor = new Color32(237, 237, 237, 255);
        return cam.GetComponent<Camera>();
    }

    static void Sides()
    {
        GameObject side = Obj("Side", Obj("Sides", null).transform, typeof(MeshRenderer));
        side.GetComponent<MeshRenderer>().sharedMaterial = sides;
    }

    static GameObject Fade()
    {
        GameObject g = Obj("Fade", null);
        g.AddComponent<LevelFade>().With("fadeOutTexture", blank, "levelFadeSpeed", 1f);
        return g;
    }

    static void Menu()
    {
        GameObject sound = Obj("GameSound", null, typeof(Sound));
        Audio(sound, "Opening");
        Audio(sound, "Music").Play();
        new GameObject("LevelPrefs", typeof(LevelPrefs), typeof(AdManager));
        MainCamera();
        Sides();
        Obj("circle_shadow", null, typeof(SpriteRenderer));
        GameObject circle = Obj("TargetCircle", null, typeof(SpriteRenderer)).At(0, 2);
        Obj("Inner", circle.transform, typeof(SpriteRenderer));

        GameObject fade = Fade();
        var menu = fade.AddComponent<Menu>();
        Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
        Text title = Label("Title", canvas, "Slingshot");
        Text tap = Label("TapInfo", canvas, "Tap to begin");
        GameObject soundButton = Button("Sound", canvas, menu, "SoundOnOff");
        GameObject musicButton = Button("Music", canvas, menu, "MusicOnOff");
        GameObject tryMe = UI("TryMe", canvas);
        tryMe.SetActive(false);
        menu.With("title", title, "tapInfo", tap.gameObject, "targetCircle", circle.transform, "soundButton", soundButton.GetComponent<Image>(),
            "musicButton", musicButton.GetComponent<Image>(), "tryMe", tryMe);
        Button("Tap", canvas, menu, "TapToBegin");

        GameObject dark = Button("Dark", canvas, null, null);
        dark.GetComponent<Button>().onClick.AddPersistentListener(menu, "SwitchColorButton", dark.GetComponent<Image>());
        GameObject info = Button("Info", canvas, null, null).At(900, 1750);
        info.GetComponent<Button>().onClick.AddPersistentListener(menu, "Info", info);
        UI("Icon", info.transform, typeof(Image));
        Label("Label", info.transform, "i");
        UI("View", info.transform).SetActive(false);
        Button("Link", canvas, menu, "OpenLink", "https://example.com/more-games");
        GameObject site = Button("Site", canvas, null, null);
        site.GetComponent<Button>().onClick.AddPersistentListener(site.AddComponent<OpenLink>(), "OpenURL", "https://example.com");
        UI("Finger", canvas, typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddPersistentListener(menu, "OneFingerEnable");

        var fingers = UI("FingerSelection", canvas, typeof(FingerSelection)).GetComponent<FingerSelection>();
        Button("OneFinger", fingers.transform, fingers, "OneFingerEnable");
        Button("TwoFinger", fingers.transform, fingers, "TwoFingerEnable");
        Button("Play", fingers.transform, fingers, "Continue");

        Transform rate = UI("RateRoot", canvas).transform;
        var rateUs = UI("RateUs", UI("RatePanel", rate).transform, typeof(RateUs)).GetComponent<RateUs>();
        Button("Rate", rateUs.transform, rateUs, "Rate");
        Button("Later", rateUs.transform, rateUs, "Later");
        UI("Stars", rate);

        UI("RemoveAds", canvas, typeof(Image), typeof(Button), typeof(IAP_Buy));

        GameObject texts = UI("Texts", null, typeof(Canvas));
        Label("Slogan", texts.transform, "Hedefi vur").gameObject.AddComponent<Localization>()
            .With("english", "Hit the target", "spanish", "Da en el blanco", "german", "Triff das Ziel", "french", "Touche la cible");
        GameObject language = UI("Language", canvas, typeof(Dropdown));
        var select = language.AddComponent<LanguageSelect>().With("canvas", texts);
        language.GetComponent<Dropdown>().onValueChanged.AddPersistentListener(select, "Language");
    }

    static void LevelSelection()
    {
        MainCamera();
        Fade();
        Sides();
        Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
        GameObject scroll = UI("Scroll", canvas, typeof(ScrollRect));
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(0, 300);
        GameObject levels = UI("Levels", scroll.transform);
        scroll.GetComponent<ScrollRect>().content = (RectTransform)levels.transform;
        var selection = levels.AddComponent<LevelSelectionScript>();
        GameObject icon = Icon("Icon", levels.transform);
        icon.transform.GetChild(0).GetComponent<Text>().text = "1";
        GameObject secret = Icon("SecretIcon", levels.transform);
        secret.SetActive(false);
        selection.With("levelIconObject", icon, "seperate", UI("Separator", levels.transform).transform, "secretSeperate", UI("SecretSeparator", levels.transform).transform,
            "secretLevelIconObject", secret, "skipLevelIconObject", true, "firstBuildIndex", 2, "iconNumberInARow", 4,
            "horizontalSpaceBetweenIcons", 120f, "verticalSpaceBetweenIcons", 130f, "bLevelsBegin", 5, "secretLevelCount", 4);
        Label("Sapan", canvas, "Levels");
        GameObject back = Button("Back", canvas, null, null);
        back.GetComponent<Button>().onClick.AddPersistentListener(back.AddComponent<OpenLink>(), "LoadMenu");

        var tabs = scroll.AddComponent<MenuTabAndColor>();
        Button[] buttons = new[] { "GoToOneBall", "GoToTwoBall", "GoToSecret" }.Select((m, i) => Button("Tab" + (i + 1), canvas, tabs, m).GetComponent<Button>()).ToArray();
        tabs.With("tab1", buttons[0], "tab2", buttons[1], "tab3", buttons[2], "lrLines", new[] { UI("Line1", canvas, typeof(Image)).GetComponent<Image>(), UI("Line2", canvas, typeof(Image)).GetComponent<Image>() });
        scroll.GetComponent<ScrollRect>().onValueChanged.AddPersistentListener(tabs, "ScrollChange");

        GameObject hint = UI("SecretInfo", canvas, typeof(Image), typeof(SecretLevelInfo));
        Label("Hint", hint.transform, "Get three stars in every level");
        secret.transform.GetChild(2).gameObject.AddComponent<Button>().onClick.AddPersistentListener(hint.GetComponent<SecretLevelInfo>(), "ShowInfo", secret);
    }

    /// <summary>A level icon: child 0 the number, child 1 three stars, child 2 the lock.</summary>
    static GameObject Icon(string name, Transform parent)
    {
        GameObject icon = UI(name, parent, typeof(Image), typeof(Button));
        Label("Number", icon.transform);
        Transform stars = UI("Stars", icon.transform).transform;
        for (int i = 1; i <= 3; i++) UI("Star" + i, stars, typeof(Image)).SetActive(false);
        UI("Lock", icon.transform, typeof(Image)).SetActive(false);
        return icon;
    }

    static void Level(int number)
    {
        new GameObject("Managers", typeof(LevelPrefs), typeof(ThemeSwitch), typeof(AdManager), typeof(AdEnabler));
        MainCamera().gameObject.AddComponent<CameraShake>();
        GameObject fade = Fade();
        Sides();

        GameObject touch = Obj("Touch Control", null, typeof(SpriteRenderer), typeof(LineRenderer)).At(0, -3.5f);
        Audio(touch, "Stretch");
        Obj("Aim", touch.transform, typeof(LineRenderer));
        GameObject dotted = Obj("Dotted Line", null, typeof(SpriteRenderer)).At(0, -2);
        dotted.GetComponent<SpriteRenderer>().color = new Color32(120, 120, 120, 255);
        touch.AddComponent<TouchControl>().With("dottedLine", dotted.GetComponent<SpriteRenderer>(), "releaseSound", new AudioClip("Release"), "ballForce", 3f);
        touch.AddComponent<OneFingerTouchControl>();
        GameObject area = Obj("Touch Area", null, typeof(BoxCollider2D)).At(0, -3.5f, 5.625f, 3);
        area.tag = "Touch";
        area.layer = 8;
        Obj("Play Area", null, typeof(BoxCollider2D)).At(0, 1.5f, 5.625f, 7).layer = 8;

        GameObject ball = Obj("Main Ball", null, typeof(SpriteRenderer), typeof(TrailRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D)).At(0, -3.5f, 0.3f, 0.3f);
        ball.tag = "Player";
        Audio(ball, "Hit");
        ball.AddComponent<BallCollisionSound>();
        Audio(Obj("Break Effect", ball.transform), "Break");

        GameObject target = Obj("Target", null).At(0, 3);
        Audio(target, "Basket");
        target.AddComponent<BoxCollider2D>().isTrigger = true;
        target.AddComponent<TargetScript>().With("requiredTag", "Player", "threeStarTime", 2f, "twoStarTime", 4f, "oneStarTime", 6f);
        Obj("Ring", target.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = ring;

        GameObject canvas = UI("Canvas", null, typeof(Canvas));
        var next = canvas.AddComponent<NextLevel>();
        Transform tutorial = UI("Tutorial", canvas.transform).transform;
        tutorial.gameObject.SetActive(false);
        GameObject[] steps = Enumerable.Range(1, 4).Select(i => UI("Step" + i, tutorial)).ToArray();
        Array.ForEach(steps, s => s.SetActive(false));
        canvas.AddComponent<TwoFingerTutorial>().With("tutos", steps, "touchObj", touch).enabled = false;
        GameObject oneFinger = UI("TutorialOneFing", canvas.transform);
        oneFinger.SetActive(number == 1);
        GameObject tutor1 = UI("Tutor1", oneFinger.transform), tutor2 = UI("Tutor2", oneFinger.transform);
        AnimationClip fadeAndHide = Clip("FadeAndHide", 6);
        fadeAndHide.SetCurve("", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 1), new Keyframe(6, 0)));
        Animate(tutor2, fadeAndHide);
        Animate(UI("Arrow", tutor2.transform), Clip("Lv1Arrow", 1, WrapMode.Loop));
        tutor1.SetActive(false);
        tutor2.SetActive(false);
        oneFinger.AddComponent<OneFingerTutorial>().With("touchObj", touch, "tutor1", tutor1, "tutor2", tutor2);

        GameObject pause = UI("PauseMenu", canvas.transform, typeof(PauseSwipeUp));
        pause.GetComponent<PauseSwipeUp>().enabled = false;
        Panel(pause, 600, 300);
        Label("TimeElapsed", pause.transform);
        StarCheck(pause.transform);
        Button("Continue", pause.transform, next, "Continue");
        Button("Replay", pause.transform, next, "Replay");
        Button("Exit", pause.transform, next, "Exit");

        GameObject finger = UI("FingerSelect", canvas.transform, typeof(Toggle));
        Panel(finger, 200, -100);
        GameObject switchTutorial = UI("TwoFingerSwitch", canvas.transform);
        Transform switchSteps = UI("Steps", switchTutorial.transform).transform;
        switchTutorial.AddComponent<TwoFingerTutorial>().With("tutos", Enumerable.Range(1, 4).Select(i => UI("Step" + i, switchSteps)).ToArray(), "touchObj", touch, "switchable", false);
        switchTutorial.SetActive(false);
        var enabler = finger.AddComponent<OneFingerEnabler>().With("oneFingTutorial", oneFinger, "twoFingTutorial", switchTutorial);
        finger.AddComponent<PauseMenuFingerSelection>();
        UI("FingerMask", finger.transform, typeof(Image), typeof(FingerMaskDisabler));
        finger.GetComponent<Toggle>().onValueChanged.AddPersistentListener(enabler, "FingerChange");

        GameObject end = UI("End", canvas.transform);
        Transform image = UI("Image", end.transform).transform;
        Label("TimeElapsedEnd", image);
        StarCheck(image);
        Label("WellDone", end.transform, "Tebrikler").gameObject.AddComponent<Localization>().With("english", "Well done", "spanish", "Bien hecho");
        Button("Next", end.transform, next, "Next");
        Button("Replay", end.transform, next, "Replay");
        Button("Exit", end.transform, next, "Exit");
        end.SetActive(false);

        UI("Arrow", UI("Warning", canvas.transform).transform).SetActive(false);
        foreach (string star in new[] { "StarMid", "StarLft", "StarRgt" })
        {
            GameObject s = UI(star, canvas.transform, typeof(Image));
            Animate(s, Clip("StarPop", 0.5f)).playAutomatically = false;
            Audio(s, "Star");
        }
        Button("Pause", canvas.transform, next, "Pause");
        UI("Level", canvas.transform, typeof(Text), typeof(CurrentLevel));

        if (number == 3)
        {
            Required(new Vector2(-1, 0), new Vector2(1, 0));
            Obj("Old Block", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(OldBlock)).At(0, 1, 1, 0.3f).tag = "Block";
        }
        else if (number == 1) Button("Back", canvas.transform, fade.GetComponent<LevelFade>(), "Back");
        else if (number == 2) UI("TutorialEnabler", canvas.transform, typeof(Lv21Enabler));
        else if (number == 4) Tips(canvas.transform);
        else if (number == 5) MovingBlocks();
        else if (number == 6) Turning();
        else if (number == 7)
        {
            Portals();
            GameObject highlight = UI("PauseHighlight", canvas.transform);
            highlight.SetActive(false);
            UI("Lv7Tip", canvas.transform, typeof(Lv7TutorialHide)).GetComponent<Lv7TutorialHide>().With("buttonHeadlight", highlight);
        }
        else if (number == 8) Pieces(target.GetComponent<TargetScript>());
    }

    /// <summary>Required blocks under "Required": the target counts only once their BoxHit has played.</summary>
    static void Required(params Vector2[] places)
    {
        Transform required = Obj("Required", null).transform;
        for (int i = 0; i < places.Length; i++)
        {
            GameObject block = Obj("Block" + (i + 1), required, typeof(SpriteRenderer), typeof(BoxCollider2D)).At(places[i].x, places[i].y, 1, 0.3f);
            block.tag = "Block";
            AnimationClip hit = Clip("BoxHit", 0.3f), back = Clip("BoxHitReverse", 0.3f);
            hit.SetCurve("", typeof(Block), "m_Enabled", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.3f, 0)));
            back.SetCurve("", typeof(SpriteRenderer), "m_Enabled", new AnimationCurve(new Keyframe(0, 1)));
            Animate(block, back, hit, Clip("BoxLeft", 0.3f)).playAutomatically = false;
            block.AddComponent<Block>();
        }
    }

    /// <summary>Level 4's tutorial hints: the pause swipe, one shown for 2 s, one hidden, the two-finger advice.</summary>
    static void Tips(Transform canvas)
    {
        GameObject pauseHint = UI("PauseHint", canvas), swipeHint = UI("SwipeHint", canvas), oldHint = UI("OldHint", canvas);
        pauseHint.SetActive(false);
        swipeHint.SetActive(false);
        UI("PauseTip", canvas, typeof(PauseTutorial)).GetComponent<PauseTutorial>().With("tutor", pauseHint);
        UI("TipShower", canvas, typeof(OtherTutorialCodes)).GetComponent<OtherTutorialCodes>().With("tut", swipeHint);
        UI("TipHider", canvas, typeof(OtherTutorialCodes)).GetComponent<OtherTutorialCodes>().With("tut", oldHint, "useForDisablingTutorial", true);
        UI("TwoFingerTip", canvas, typeof(TwoFingerRecommend));
    }

    static void MovingBlocks()
    {
        GameObject primary = Obj("Moving Block", null, typeof(Rigidbody2D), typeof(BoxCollider2D)).At(0, 1, 1, 0.3f), partner = Obj("Moving Partner", null, typeof(Rigidbody2D), typeof(BoxCollider2D)).At(0, -1, 1, 0.3f);
        primary.AddComponent<MovingBlock>();
        partner.AddComponent<MovingBlock>().startDirection = -1;
        primary.tag = partner.tag = "Block";
        Obj("Left Stop", null, typeof(BoxCollider2D)).At(-2, 0, 0.3f, 3).tag = "Block";
        Obj("Right Stop", null, typeof(BoxCollider2D)).At(2, 0, 0.3f, 3).tag = "Block";
        Obj("Moving Controller", null, typeof(MovingBlockController)).GetComponent<MovingBlockController>()
            .With("primaryBody", primary.transform, "oppositeBody", partner.transform, "moveSpeed", 2f);
    }

    static void Turning()
    {
        GameObject main = Obj("Rotating Block", null, typeof(Rigidbody2D), typeof(BoxCollider2D)).At(-1, 1, 1.5f, 0.3f);
        GameObject connected = Obj("Rotating Shadow", null, typeof(SpriteRenderer)).At(-1, 1, 1.5f, 0.3f);
        Obj("Rotator", null, typeof(RotatingBlock)).GetComponent<RotatingBlock>()
            .With("rotateSpeed", 90f, "mainObject", main.transform, "connectedObject", connected.transform);
        Obj("Hitting Block", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(HittingBlock)).At(1, 0, 1.5f, 0.3f)
            .GetComponent<HittingBlock>().With("hitSpeed", 5f, "hitAngle", 30f, "nextHitTime", 1f);
        Obj("Tracker", null, typeof(Rigidbody2D), typeof(TrackObject)).At(1, 2).GetComponent<TrackObject>()
            .With("target", Obj("Tracked", null, typeof(Rigidbody2D)).At(0, 2).GetComponent<Rigidbody2D>());
    }

    static void Portals()
    {
        GameObject portalIn = Portal("Portal In", -1, 1, 0), portalOut = Portal("Portal Out", 1.5f, 2, 90);
        portalIn.GetComponent<Portal>().With("portalOut", portalOut.transform);
        portalOut.GetComponent<Portal>().With("portalOut", portalIn.transform);
    }

    static GameObject Portal(string name, float x, float y, float angle)
    {
        GameObject portal = Obj(name, null, typeof(BoxCollider2D)).At(x, y);
        portal.transform.eulerAngles = new Vector3(0, 0, angle);
        portal.GetComponent<BoxCollider2D>().isTrigger = true;
        Audio(portal, "Portal");
        portal.AddComponent<Portal>();
        Obj("Point", Obj("Pivot", portal.transform).transform);
        return portal;
    }

    /// <summary>Level 8: a free ball the target sends back while its required block stands, breakers, a moving ball, and the level's look.</summary>
    static void Pieces(TargetScript target)
    {
        target.With("resetBall", true);
        Required(new Vector2(0, 1.5f));
        GameObject free = Obj("Free Ball", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D)).At(-1, 0, 0.3f, 0.3f);
        Audio(free, "Hit");
        free.AddComponent<BallCollisionSound>().With("freeBall", true);
        Audio(Obj("Free Break Effect", free.transform), "Break");
        Obj("Breaker", null, typeof(BoxCollider2D)).At(2, 0, 0.3f, 2).tag = "Breaker";
        Obj("Moving Ball", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BallMovement)).At(1, -1, 0.3f, 0.3f);
        BallMovement.movementDirection = new Vector3(1.8f, 1.2f, 0);

        GameObject left = Obj("Left Wall", null, typeof(BoxCollider2D)).At(-2, 0, 0.3f, 10), right = Obj("Right Wall", null, typeof(BoxCollider2D)).At(2, 0, 0.3f, 10);
        Obj("Walls", null, typeof(SideReposition)).GetComponent<SideReposition>().With("left", new[] { left.transform }, "right", new[] { right.transform });
        Obj("Shadow", null, typeof(SpriteRenderer), typeof(ShadowColorFade));
        Obj("FPS", null, typeof(FPSDisplay));
        Obj("ScreenShot", null, typeof(TakeScreenShot)).GetComponent<TakeScreenShot>().With("time", 1f);
        Label("Tip", GameObject.Find("Canvas").transform, "Push the free ball").gameObject.AddComponent<ObjFader>()
            .With("objectType", 2, "fadeType", 0, "targetColor", new Color(1, 1, 1, 0), "fadeSpeed", 1f);
    }

    static void Panel(GameObject g, float height, float y)
    {
        var rt = (RectTransform)g.transform;
        rt.sizeDelta = new Vector2(0, height);
        rt.anchoredPosition = new Vector2(0, y);
    }

    static void StarCheck(Transform parent)
    {
        Transform check = UI("StarCheck", parent).transform;
        foreach (string s in new[] { "ThreeStar", "TwoStar", "OneStar" }) Label(s, check);
    }

    static void TutorialScreen()
    {
        MainCamera();
        Fade();
        Text tap = Label("Tap", UI("Canvas", null, typeof(Canvas)).transform, "Tap to continue");
        tap.enabled = false;
        GameObject scene = Obj("TutorialScene", null);
        scene.AddComponent<TutorialScene>().With("tap", tap);
        AnimationClip intro = Clip("Intro", 2);
        intro.AddEvent(new AnimationEvent { time = 2, functionName = "MakeReady" });
        Animate(scene, intro);
    }
}
