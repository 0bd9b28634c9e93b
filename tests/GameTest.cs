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

    public void Dispose() => File.Delete(prefs);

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

    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Engine.Step();
    }

    protected static void Click(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo f) return (T)f.GetValue(target);
        throw new MissingFieldException(name);
    }
}
