// Stand-in for the game engine's scene manager (UnityEngine.SceneManagement): one builder per build index, loads at the end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<Action> builders = new List<Action>();
        static int active = -1;
        internal static int pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => builders.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>Host: registers the builder of the next build index; it makes the scene's objects.</summary>
        public static void AddScene(Action builder) => builders.Add(builder);

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void Build()
        {
            active = pending;
            pending = -1;
            Time.sinceLoad = 0;
            Engine.building++;
            try
            {
                builders[active]();
            }
            finally
            {
                Engine.building--;
            }
            Engine.WakeAll();
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            builders.Clear();
            active = pending = -1;
            sceneLoaded = null;
        }
    }
}
