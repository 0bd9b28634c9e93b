/*
 * Exercises the level pieces one kind at a time in levels 3 and 5 to 8, then the shared look of a
 * level. The pieces are required blocks, old blocks, moving and rotating blocks, portals,
 * breakers, free balls and moving balls. Collisions and triggers are faked by sending the Unity
 * message straight to an object with a built Collision2D, so each test decides when a piece is hit
 * and by what. Expected motion uses 1/60 s per Step.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests : GameTest
{
    /// <summary>
    /// Sends a collision to the named object as if the ball, or the given object, had hit it with a
    /// zero normal.
    /// </summary>
    void Hit(string name, GameObject by = null) => Engine.Send(GameObject.Find(name), "OnCollisionEnter2D", new Collision2D(by ?? ball, Vector2.zero));

    [Fact]
    public void J15_RequiredBlocksComeInTurnTakeTheirHitWarnAndComeBackOnTheNextShot()
    {
        OpenLevel(3);
        var first = Find<Block>("Block1");
        var second = Find<Block>("Block2");
        // Required blocks switch on in turn: the first after 0.1 s and the second after another
        // 0.1 s.
        Engine.Run(0.1f);
        Assert.True(first.enabled);
        Assert.False(second.enabled);
        Engine.Run(0.1f);
        Assert.True(second.enabled);

        // A hit starts BoxHit and the camera shake; 0.35 s later the block and its collider are
        // off.
        Hit("Block1");
        Assert.True(first.GetComponent<Animation>()["BoxHit"].enabled);
        Assert.True(Camera.main.GetComponent<CameraShake>().enabled);
        Engine.Run(0.35f);
        Assert.False(first.enabled);
        Assert.False(first.GetComponent<Collider2D>().enabled);

        // The touch that begins the next shot brings hit blocks back together with their
        // colliders.
        Touch(new Touch(0, Px(0, -3), TouchPhase.Began));
        Assert.True(first.enabled);
        Assert.True(first.GetComponent<Collider2D>().enabled);
        // Warn plays BoxLeft, the same animation that flags a standing block when the ball reaches
        // the target.
        first.Warn();
        Assert.True(first.GetComponent<Animation>()["BoxLeft"].enabled);
    }

    [Fact]
    public void J16_AnOldBlockFadesAndGrowsAwayComesBackWhenEnabledAndWarnsByPulsing()
    {
        OpenLevel(3);
        GameObject old = GameObject.Find("Old Block");
        var sprite = old.GetComponent<SpriteRenderer>();
        Engine.Run(0.3f);
        // The hit turns the collider off at once; the fade and growth run for about a second, and
        // then the object is deactivated.
        Hit("Old Block");
        Assert.False(old.GetComponent<Collider2D>().enabled);
        Engine.Run(0.1f);
        Assert.True(sprite.color.a < 1 && old.transform.localScale.x > 1);
        Engine.Run(1f);
        Assert.False(old.activeSelf);

        // Re-activating the block restores scale (1, 0.3, 1), white colour and the collider.
        old.SetActive(true);
        Engine.Run(1f);
        Assert.Equal(new Vector3(1, 0.3f, 1), old.transform.localScale);
        Assert.Equal(Color.white, sprite.color);
        Assert.True(old.GetComponent<Collider2D>().enabled);

        // After Warn and a 2 s pulse, the disabled Block1 is enabled again and the old block's
        // scale is back at rest.
        Find<Block>("Block1").enabled = false;
        old.GetComponent<OldBlock>().Warn();
        Engine.Step();
        Assert.True(old.transform.localScale.x > 1);
        Engine.Run(2f);
        Assert.Equal(new Vector3(1, 0.3f, 1), old.transform.localScale);
        Assert.True(Find<Block>("Block1").enabled);
    }

    [Fact]
    public void J17_AMovingBlockSlidesReversesOnTheBlockAtItsTrackEndAndItsPartnerMirrorsIt()
    {
        OpenLevel(5);
        Transform primary = GameObject.Find("Moving Block").transform, partner = GameObject.Find("Moving Partner").transform, stop = GameObject.Find("Left Stop").transform;
        Engine.Step();
        float x = primary.position.x;
        Engine.Step();
        // One 1/60 s step moves the block 2/60 to the left, so it slides at 2 units per second;
        // the partner stays at the mirrored x.
        Assert.Equal(x - 2f / 60, primary.position.x, 4);
        Assert.Equal(-primary.position.x, partner.position.x, 4);
        while (primary.position.x - primary.localScale.x / 2 > stop.position.x + stop.localScale.x / 2) Engine.Step();
        // The loop above steps until the block's left edge meets the stop's right edge; a hit from
        // the stop then reverses the slide to +2 units per second, and the partner keeps
        // mirroring.
        Assert.True(primary.GetComponent<Collider2D>().enabled);
        Hit("Moving Block", stop.gameObject);
        x = primary.position.x;
        Engine.Step();
        Assert.Equal(x + 2f / 60, primary.position.x, 4);
        Assert.Equal(-primary.position.x, partner.position.x, 4);
    }

    [Fact]
    public void J18_RotatingHittingAndTrackingBlocks()
    {
        OpenLevel(6);
        Transform main = GameObject.Find("Rotating Block").transform, connected = GameObject.Find("Rotating Shadow").transform;
        Engine.Step();
        float angle = main.eulerAngles.z;
        Engine.Step();
        // The block turns 90 degrees per second, which is 1.5 degrees per 1/60 s step.
        Assert.Equal(angle + 90f / 60, main.eulerAngles.z, 3);
        // With the block deactivated, one step still sets its angle to the shadow's 45 degrees
        // plus one step's 1.5.
        connected.eulerAngles = new Vector3(0, 0, 45);
        main.gameObject.SetActive(false);
        Engine.Step();
        Assert.Equal(45 + 90f / 60, main.eulerAngles.z, 3);

        var hitting = Find<Rigidbody2D>("Hitting Block");
        Engine.Run(1f);
        // The hitting block spins at 50 degrees per second and keeps spinning at 350; at 40 it
        // stops, and within half a second it settles back to 0.
        Assert.Equal(50f, hitting.angularVelocity);
        hitting.rotation = 350;
        Engine.Step();
        Assert.Equal(50f, hitting.angularVelocity);
        hitting.rotation = 40;
        Engine.Step();
        Assert.Equal(0f, hitting.angularVelocity);
        Engine.Run(0.5f);
        Assert.Equal(0f, hitting.rotation);
        // From 320 it must be inside 321 to 359 after two steps.
        hitting.rotation = 320;
        Engine.Step();
        Engine.Step();
        Assert.InRange(hitting.rotation, 321f, 359f);

        var tracked = Find<Rigidbody2D>("Tracked");
        // The tracker ends at (0, 3) after the tracked body is moved to (-1, 3).
        tracked.position = new Vector2(-1, 3);
        Engine.Step();
        Assert.Equal(new Vector2(0, 3), Find<Rigidbody2D>("Tracker").position);
    }

    [Fact]
    public void J19_APortalSendsTheBallOutOfItsPairMirroredAndTurned()
    {
        OpenLevel(7);
        var rb = ball.GetComponent<Rigidbody2D>();
        Engine.Step();
        // The ball is activated and placed by hand so the portal sees a known position and
        // velocity.
        ball.SetActive(true);
        rb.position = new Vector2(-0.8f, 1.1f);
        rb.velocity = new Vector2(1, 2);
        Engine.Send(GameObject.Find("Portal In"), "OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        // Worked case: entering at (-0.8, 1.1) with velocity (1, 2), the ball leaves at (1.4, 1.8)
        // with velocity (2, -1).
        Assert.Equal(new Vector2(1.4f, 1.8f), rb.position);
        Assert.Equal(new Vector2(2, -1), rb.velocity);
        // During the jump the physics body, sprite and trail are all off; physics is back after
        // 0.1 s, the sprite after 0.15 s and the trail after 0.25 s.
        Assert.False(rb.simulated || ball.GetComponent<SpriteRenderer>().enabled || ball.GetComponent<TrailRenderer>().enabled);
        Engine.Run(0.1f);
        Assert.True(rb.simulated);
        Engine.Run(0.05f);
        Assert.True(ball.GetComponent<SpriteRenderer>().enabled);
        Assert.False(ball.GetComponent<TrailRenderer>().enabled);
        Engine.Run(0.1f);
        Assert.True(ball.GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void J20_BreakersBreakTheBall_AStoppedFreeBallGoesBack_TheMovingBallMovesAndReflects()
    {
        OpenLevel(8);
        Engine.Run(0.3f);
        Shot(new Vector2(0, -3), new Vector2(0, -4));
        Engine.Run(0.2f);
        GameObject effect = ball.transform.GetChild(0).gameObject;
        // Three breaker hits, one step apart, leave the ball active; the fourth hit deactivates
        // it.
        for (int i = 0; i < 3; i++)
        {
            Engine.Send(ball, "OnCollisionEnter2D", new Collision2D(GameObject.Find("Breaker"), Vector2.left));
            Engine.Step();
        }
        Assert.True(ball.activeSelf);
        Engine.Send(ball, "OnCollisionEnter2D", new Collision2D(GameObject.Find("Breaker"), Vector2.left));
        Assert.False(ball.activeSelf);
        // The break effect is unparented from the ball so it stays active after the ball is gone.
        Assert.True(effect.activeSelf);
        Assert.Null(effect.transform.parent);

        var free = Find<Rigidbody2D>("Free Ball");
        free.position = new Vector2(1, 1);
        // After being hit, the free ball stays at (1, 1) for a second and is back at (-1, 0) by
        // 1.2 s.
        Engine.Send(free.gameObject, "OnCollisionEnter2D", new Collision2D(ball, new Vector2(0, 1)));
        Engine.Run(1f);
        Assert.Equal(new Vector2(1, 1), free.position);
        Engine.Run(0.2f);
        Assert.Equal(new Vector2(-1, 0), free.position);

        Transform moving = GameObject.Find("Moving Ball").transform;
        Vector3 direction = BallMovement.movementDirection, at = moving.position;
        Engine.Step();
        Assert.NotEqual(Vector3.zero, direction);
        // The moving ball advances by its direction divided by 60 each step; a breaker hit flips
        // the direction's x, and a 1/30 s step moves it twice as far.
        Assert.Equal(at + direction / 60, moving.position);
        Engine.Send(moving.gameObject, "OnCollisionEnter2D", new Collision2D(GameObject.Find("Breaker"), Vector2.left));
        Assert.Equal(new Vector3(-direction.x, direction.y, 0), BallMovement.movementDirection);
        at = moving.position;
        Engine.Step(1 / 30f);
        Assert.Equal(at + BallMovement.movementDirection / 30, moving.position);
    }

    [Fact]
    public void J26_TheLevelsLook()
    {
        OpenLevel(8);
        Engine.Step();
        // The level fades in under a GUI overlay that is nearly opaque on the first frame and
        // fully transparent after 1.1 s.
        Assert.True(GUI.color.a > 0.9f);
        Engine.Run(1.1f);
        Assert.Equal(0f, GUI.color.a);
        Assert.Equal("8", Find<Text>("Level").text);
        // Exactly one GUI label is drawn, holding the frame time and the frame rate, such as 16.7
        // ms (60 fps).
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.labels.Single());
        // Each wall sits 0.19 outside a half-width of 2.8125.
        Assert.Equal(-2.8125f - 0.19f, GameObject.Find("Left Wall").transform.position.x, 4);
        Assert.Equal(2.8125f + 0.19f, GameObject.Find("Right Wall").transform.position.x, 4);
        // Opening a level writes a screenshot file; it is deleted so a later run starts without
        // it.
        Assert.True(File.Exists("Screenshot.png"));
        File.Delete("Screenshot.png");

        var shadow = Find<SpriteRenderer>("Shadow");
        int lowest = 255;
        // Over 120 steps, the shadow's red channel must dip to the theme's shadow offset or below.
        for (int i = 0; i < 120; i++, Engine.Step()) lowest = System.Math.Min(lowest, ((Color32)shadow.color).r);
        Assert.InRange(lowest, 0, ThemeSwitch.BlockShadowColorOffset);

        var tip = Find<ObjFader>("Tip");
        Assert.Equal(0f, tip.GetComponent<Text>().color.a);
        // Fading in and then straight out ends transparent, and fading out and then straight in
        // ends opaque white, so the later call wins.
        tip.TextFadeIn();
        Engine.Step();
        tip.TextFadeOut();
        Engine.Run(1.1f);
        Assert.Equal(0f, tip.GetComponent<Text>().color.a);
        tip.TextFadeIn();
        Engine.Run(1.1f);
        Assert.Equal(Color.white, tip.GetComponent<Text>().color);
        tip.TextFadeOut();
        Engine.Step();
        tip.TextFadeIn();
        Engine.Run(1.1f);
        Assert.Equal(Color.white, tip.GetComponent<Text>().color);

        // Exit fades out, and half a second in, the overlay alpha is about halfway.
        Click("Exit");
        Engine.Run(0.5f);
        Assert.InRange(GUI.color.a, 0.4f, 0.6f);
    }
}
