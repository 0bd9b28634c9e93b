using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Plays the game as a player would and prints what the scripts did. Progress stays in game.prefs.</summary>
public static class Program
{
    public static void Main()
    {
        Engine.Reset("game.prefs");
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Run(0.5f);
        Console.WriteLine($"Menu: tap hint shown {GameObject.Find("TapInfo") != null}");

        Click("Tap");
        Engine.Run(2f);
        int scene = SceneManager.GetActiveScene().buildIndex;
        Console.WriteLine($"Tapped: scene {scene} loaded");
        if (scene == 2)
        {
            Shot();
            Engine.Run(1f);
            GameObject ball = GameObject.Find("Main Ball");
            Engine.Send(GameObject.Find("Target"), "OnTriggerEnter2D", ball.GetComponent<CircleCollider2D>());
            Console.WriteLine($"End panel: {Text("TimeElapsedEnd")}, {LevelPrefs.starsEarned} stars; saved LevelStatus {PlayerPrefs.GetString("LevelStatus").Substring(0, 8)}...");
            Engine.Run(1f);
            Click("Next");
            Engine.Run(1.5f);
            Console.WriteLine($"Next: scene {SceneManager.GetActiveScene().buildIndex}, level {Text("Level")}");

            Click("Pause");
            Engine.Run(1f);
            Console.WriteLine($"Paused: time scale {Time.timeScale}, play time {Text("TimeElapsed")}");
            Click("Continue");
            Engine.Run(1f);
            Console.WriteLine($"Continued: time scale {Time.timeScale}");
            Click("Exit");
            Engine.Run(1.5f);
        }
        Console.WriteLine($"Level selection: scene {SceneManager.GetActiveScene().buildIndex}");
        foreach (Transform icon in GameObject.Find("Levels").transform.Children().Where(t => t.name.EndsWith("(Clone)") || t.name == "Icon"))
            Console.WriteLine($"  level {icon.GetChild(0).GetComponent<Text>().text}: {icon.GetChild(1).Children().Count(s => s.gameObject.activeSelf)} stars, "
                + (icon.GetComponent<Button>().interactable ? "open" : "locked"));
        Application.Quit();
        Console.WriteLine("Quit");
    }

    static System.Collections.Generic.IEnumerable<Transform> Children(this Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static void Click(string name)
    {
        var button = GameObject.Find(name).GetComponent<Button>();
        if (button.interactable) button.onClick.Invoke();
    }

    /// <summary>One finger: touch in the Touch area, drag down, release.</summary>
    static void Shot()
    {
        Camera cam = Camera.main;
        Vector2 a = cam.WorldToScreenPoint(new Vector3(0, -3)), b = cam.WorldToScreenPoint(new Vector3(0.3f, -4));
        Input.SetTouches(new Touch(0, a, TouchPhase.Began));
        Engine.Step();
        Input.SetTouches(new Touch(0, b, TouchPhase.Moved, b - a));
        Engine.Step();
        Input.SetTouches(new Touch(0, b, TouchPhase.Ended));
        Engine.Step();
        Input.SetTouches();
        Console.WriteLine($"Shot: ball launched with velocity {GameObject.Find("Main Ball").GetComponent<Rigidbody2D>().velocity}");
    }
}
