/*
 * Exercises standalone components, each in a scene built on the fly rather than reached through
 * the game's flow. LoadScene resets EngineHost and registers one scene whose build delegate
 * creates the objects and sets their fields. It then loads that scene at build index 0 and
 * advances a frame. Tests then step simulated time with Run or Frame and read back transforms,
 * material colours and input results. Touches, scrolls and the safe area set on EngineHost are
 * what the components read.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Tweening, MaterialTweening, MouseInput, SafeArea, CursorControl and DevPreload.</summary>
public class ComponentTests : HostTest
{
    /// <summary>Loads a scene of its own, whose objects get their fields before Awake.</summary>
    static void LoadScene(Action build)
    {
        // Reset drops scenes registered by earlier tests, so the scene added next is the only one
        // and takes build index 0, which LoadScene(0) relies on.
        EngineHost.Reset();
        EngineHost.AddScene("Test", build);
        SceneManager.LoadScene(0);
        // In Unity a LoadScene call completes on the following frame, so this frame is what makes
        // the built objects exist before the method returns.
        EngineHost.Frame();
    }

    static Tweening NewTweening()
    {
        Tweening tweening = null;
        // The lambda runs while the scene is built, so the local holds the component only once
        // LoadScene has returned.
        LoadScene(() => tweening = new GameObject("Tweened").AddComponent<Tweening>());
        return tweening;
    }

    [Fact]
    public void TweeningMoveToReachesItsTargetAfterItsTime()
    {
        var tweening = NewTweening();
        var ended = false;

        tweening.MoveTo(new Vector3(4f, 0f, -2f), 0.5f, Space.World, MyMath.EaseType.EaseOutCubic, null, () => ended = true);
        EngineHost.Run(0.25f);
        Assert.True(tweening.Moving);
        var halfway = tweening.transform.position;
        EngineHost.Run(0.3f);

        // At half time an ease-out cubic has covered 0.875 × 4 = 3.5 on x; the 2.5 to 3.9 range
        // excludes both the linear 2.0 and the target itself.
        Assert.InRange(halfway.x, 2.5f, 3.9f);
        Assert.Equal(new Vector3(4f, 0f, -2f), tweening.transform.position);
        Assert.False(tweening.Moving);
        Assert.True(ended);
    }

    [Fact]
    public void TweeningStopMoveLeavesTheObjectWhereItWas()
    {
        var tweening = NewTweening();

        // With no ease given, the 1 s move to x = 10 is sampled at 0.2 s; the 1 to 3 range around
        // the linear 2 leaves room for whatever ease MoveTo uses by default.
        tweening.MoveTo(new Vector3(10f, 0f, 0f), 1f);
        EngineHost.Run(0.2f);
        tweening.StopMove();
        var stoppedAt = tweening.transform.position;
        // A full second more outlasts the whole tween, so any motion left after StopMove would
        // show as a changed position.
        EngineHost.Run(1f);

        Assert.False(tweening.Moving);
        Assert.InRange(stoppedAt.x, 1f, 3f);
        Assert.Equal(stoppedAt, tweening.transform.position);
    }

    [Fact]
    public void TweeningScaleToAndRotateToEndOnTheirTargetsAndScaleToTakesItsEase()
    {
        var tweening = NewTweening();
        // A quarter turn about y: both nonzero components are sin 45° = cos 45° ≈ 0.7071068.
        var turned = new Quaternion(0f, 0.7071068f, 0f, 0.7071068f);

        tweening.ScaleTo(new Vector3(2f, 3f, 4f), 0.6f, MyMath.EaseType.EaseOutCubic);
        // Both tweens run at once; the 0.3 s rotation ends at the first sample while the 0.6 s
        // scale is half done.
        tweening.RotateTo(turned, 0.3f);
        EngineHost.Run(0.3f);
        var halfway = tweening.transform.localScale;
        EngineHost.Run(0.4f);

        // Eased out, half the time covers about seven eighths of the way.
        Assert.InRange(halfway.x, 1.8f, 1.95f);
        Assert.Equal(new Vector3(2f, 3f, 4f), tweening.transform.localScale);
        // Unity's Quaternion == compares by dot product within a tolerance, so the rotation need
        // not match the constant bit for bit.
        Assert.True(tweening.transform.rotation == turned);
        Assert.False(tweening.InterpolatingAnything);
    }

    [Fact]
    public void TweeningPingpongOrMoveByStartedOverAPingpongStopsIt()
    {
        var tweening = NewTweening();

        // Each new movement starts while the previous one is still running; only the final y of 2
        // is checked, since x and z depend on where the pingpongs were cut off.
        tweening.MoveByPingpong(new Vector3(4f, 0f, 0f), 0.5f);
        EngineHost.Run(0.2f);
        tweening.MoveByPingpong(new Vector3(0f, 0f, 4f), 0.5f);
        EngineHost.Run(0.2f);
        tweening.MoveBy(new Vector3(0f, 2f, 0f), 0.2f);
        EngineHost.Run(0.3f);
        var end = tweening.transform.position;
        // Another 0.5 s with no change shows no pingpong resumed after the MoveBy ended.
        EngineHost.Run(0.5f);

        Assert.Equal(2f, end.y, 4);
        Assert.Equal(end, tweening.transform.position);
        Assert.False(tweening.Moving);
    }

    [Fact]
    public void MaterialTweeningColorToEndsOnTheTargetColourAndCallsItsEndFunction()
    {
        MaterialTweening tweening = null;
        LoadScene(() =>
        {
            var go = new GameObject("Board");
            // The colour is set on the renderer's sharedMaterial, the same material read back
            // below, so the tween's writes are visible through it.
            go.AddComponent<MeshRenderer>().sharedMaterial.SetColor("_MainColor", new Color(0f, 0f, 0f, 1f));
            tweening = go.AddComponent<MaterialTweening>();
        });
        var material = tweening.GetComponent<MeshRenderer>().sharedMaterial;
        var ended = false;

        tweening.ColorTo("_MainColor", new Color(1f, 0.5f, 0f, 0f), 0.4f, MyMath.EaseType.Linear, null, () => ended = true);
        // Linear over 0.4 s, the 0.2 s sample puts red near 0.5 on its way from 0 to 1, while
        // alpha runs from 1 down to 0.
        EngineHost.Run(0.2f);
        var halfway = material.GetColor("_MainColor");
        EngineHost.Run(0.3f);

        Assert.InRange(halfway.r, 0.4f, 0.6f);
        var end = material.GetColor("_MainColor");
        Assert.Equal((1f, 0.5f, 0f, 0f), (end.r, end.g, end.b, end.a));
        Assert.True(ended);
    }

    [Fact]
    public void MouseInputReportsPressMoveHoldReleaseAndAWheelWithNoButton()
    {
        EngineHost.Reset();
        // MouseInput is built without a scene; each CollectInput call reads the touch or scroll
        // currently set on EngineHost.
        var mouse = new MouseInput();

        EngineHost.SetTouch(new Vector2(100f, 200f), TouchPhase.Began);
        var press = mouse.CollectInput();
        // Moving from (100, 200) to (130, 260) gives the (30, 60) delta checked below.
        EngineHost.SetTouch(new Vector2(130f, 260f), TouchPhase.Moved);
        var move = mouse.CollectInput();
        EngineHost.SetTouch(new Vector2(130f, 260f), TouchPhase.Stationary);
        var hold = mouse.CollectInput();
        EngineHost.SetTouch(new Vector2(130f, 260f), TouchPhase.Ended);
        var release = mouse.CollectInput();
        EngineHost.ClearTouch();
        // Clearing the touch and advancing a frame leaves no button held, so the following scroll
        // is reported on its own.
        EngineHost.Frame();
        EngineHost.Scroll(new Vector2(0f, -1f));
        var wheel = mouse.CollectInput();
        // A new frame without scrolling gives an empty result, so a wheel delta lasts only for its
        // own frame.
        EngineHost.Frame();
        var nothing = mouse.CollectInput();

        Assert.Equal(InputPhase.Began, press.Phase);
        Assert.Equal(new Vector2(100f, 200f), press.Position);
        Assert.Equal(InputPhase.Moved, move.Phase);
        Assert.Equal(new Vector2(30f, 60f), move.DeltaPosition);
        Assert.Equal(InputPhase.Stationary, hold.Phase);
        Assert.Equal(InputPhase.Ended, release.Phase);
        Assert.True(wheel.Anything);
        Assert.Equal(new Vector2(0f, -1f), wheel.WheelDelta);
        Assert.False(nothing.Anything);
    }

    [Fact]
    public void SafeAreaSetsThePanelsAnchorsFromASmallerSafeArea()
    {
        RectTransform panel = null;
        LoadScene(() =>
        {
            // The safe area is set before the panel exists so SafeArea sees it when it
            // initialises. The expected anchors fit a 1080 by 1920 screen: 96 / 1920 = 0.05 and
            // (96 + 1728) / 1920 = 0.95, with x spanning the full width.
            EngineHost.SetSafeArea(new Rect(0f, 96f, 1080f, 1728f));
            var go = new GameObject("SafePanel", typeof(RectTransform));
            go.AddComponent<SafeArea>();
            panel = (RectTransform)go.transform;
        });

        Assert.Equal(new Vector2(0f, 0.05f), panel.anchorMin);
        Assert.Equal(new Vector2(1f, 0.95f), panel.anchorMax);
    }

    [Fact]
    public void CursorControlOnceActivatedFollowsTheMouseAndTakesItsDownLookOnAPress()
    {
        CursorControl control = null;
        LoadScene(() =>
        {
            control = new GameObject("Cursor").AddComponent<CursorControl>();
            control._cursor = (RectTransform)new GameObject("Image", typeof(RectTransform), typeof(Image)).transform;
            control._cursor.SetParent(control.transform);
            control._downColor = new Color(1f, 0f, 0f, 1f);
        });
        Assert.False(control.gameObject.activeSelf);

        control.gameObject.SetActive(true);
        EngineHost.SetTouch(new Vector2(300f, 400f), TouchPhase.Began);
        EngineHost.Frame();
        Assert.Equal(new Vector3(300f, 400f, 0f), control._cursor.position);

        EngineHost.SetTouch(new Vector2(320f, 450f), TouchPhase.Stationary);
        // Holding still for 0.2 s is expected to give the pressed look: a 48 by 48 size and the
        // red _downColor assigned during the build.
        EngineHost.Run(0.2f);

        Assert.Equal(new Vector3(320f, 450f, 0f), control._cursor.position);
        Assert.Equal(new Vector2(48f, 48f), control._cursor.sizeDelta);
        Assert.Equal(1f, control._cursor.GetComponent<Image>().color.r);
        Assert.Equal(0f, control._cursor.GetComponent<Image>().color.g);
    }

    [Theory]
    [InlineData(false, "Preload")]
    [InlineData(true, "Dev")]
    public void DevPreloadLoadsThePreloadSceneOnlyWithoutAnAppObject(bool withApp, string expected)
    {
        EngineHost.Reset();
        EngineHost.AddScene("Preload", () => new GameObject("Loaded"));
        EngineHost.AddScene("Dev", () =>
        {
            // The two theory cases differ only in whether an object named App also exists in the
            // Dev scene.
            new GameObject("DevPreload").AddComponent<DevPreload>().Preload = true;
            if (withApp)
            {
                new GameObject("App");
            }
        });

        // Loaded by name, Dev becomes active; 0.1 s later it has either been replaced by Preload
        // or stayed.
        SceneManager.LoadScene("Dev");
        EngineHost.Run(0.1f);

        Assert.Equal(expected, SceneManager.GetActiveScene().name);
    }
}
