using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine and a fresh game, as at the app's first start on a new phone.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid() + ".prefs");

    protected GameTest() => Restart();

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Debug.exceptions);
    }

    /// <summary>Saves level statuses as TargetScript does: 500 bytes, the first ones given, the rest locked.</summary>
    protected static void SaveStatuses(params byte[] first)
    {
        byte[] all = Enumerable.Repeat((byte)255, 500).ToArray();
        first.CopyTo(all, 0);
        PlayerPrefs.SetString("LevelStatus", Convert.ToBase64String(all));
    }

    static readonly List<(FieldInfo field, object value)> statics = new List<(FieldInfo, object)>();

    static GameTest()
    {
        foreach (Type t in typeof(LevelPrefs).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                statics.Add((f, f.GetValue(null)));
        }
    }

    /// <summary>Quits and starts the app again: the game's statics start over, the saved prefs stay.</summary>
    protected void Restart()
    {
        foreach ((FieldInfo f, object v) in statics)
            f.SetValue(null, v is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length)
                : v == null || v is string || v.GetType().IsValueType ? v : Activator.CreateInstance(v.GetType()));
        Engine.Reset(prefs);
        Facebook.Unity.FB.Reset();
    }

    /// <summary>Starts the game: the example's scenes, the menu loaded and its first frame run.</summary>
    protected static void Play()
    {
        Scenes.Register();
        Load(0);
        Engine.Step();
    }

    protected GameObject ball;

    /// <summary>Starts the game and opens a level, level 1 being build index 2.</summary>
    protected void OpenLevel(int level, bool twoFinger = false)
    {
        if (twoFinger) PlayerPrefs.SetInt("FingerType", 0);
        Play();
        LoadLevel(level);
    }

    /// <summary>Loads a level and keeps its ball, which hides itself at the first frame.</summary>
    protected void LoadLevel(int level)
    {
        Load(level + 1);
        ball = GameObject.Find("Main Ball");
    }

    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Engine.Step();
    }

    /// <summary>A tap on a button: it takes the click only while interactable.</summary>
    protected static void Tap(UnityEngine.UI.Button button)
    {
        if (button.interactable) button.onClick.Invoke();
    }

    protected static void Click(string name) => Tap(Find<UnityEngine.UI.Button>(name));

    /// <summary>The pixel where a world point shows on the screen.</summary>
    protected static Vector2 Px(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y));

    /// <summary>The fingers on the screen for one frame.</summary>
    protected static void Touch(params Touch[] touches)
    {
        Input.SetTouches(touches);
        Engine.Step();
        Input.SetTouches();
    }

    /// <summary>One finger: down at a, moved to b, lifted.</summary>
    protected static void Shot(Vector2 a, Vector2 b)
    {
        Touch(new Touch(0, Px(a.x, a.y), TouchPhase.Began));
        Touch(new Touch(0, Px(b.x, b.y), TouchPhase.Moved, Px(b.x, b.y) - Px(a.x, a.y)));
        Touch(new Touch(0, Px(b.x, b.y), TouchPhase.Ended));
    }

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo f) return (T)f.GetValue(target);
        throw new MissingFieldException(name);
    }
}
