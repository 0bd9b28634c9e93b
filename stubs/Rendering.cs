// Stand-in for the game engine's rendering, legacy animation, audio and immediate GUI (UnityEngine): state only, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The size is ignored and no pixels are kept; Unity allocates a texture of that width and
        /// height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Renderer : Behaviour
    {
        bool instanced;
        public Material sharedMaterial;

        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
                instanced = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient = new Gradient();
        public void Clear() { }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        /// <summary>The labels drawn during the last frame's OnGUI.</summary>
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
        public static void DrawTexture(Rect position, Texture image) { }

        internal static void Clear()
        {
            color = Color.white;
            depth = 0;
            labels.Clear();
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Stepped: the value of the last key at or before the time.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;
        /// <summary>
        /// Unity interpolates between keys along their tangents; here the value only jumps at a
        /// key.
        /// </summary>
        public float Evaluate(float time) => keys.LastOrDefault(k => k.time <= time + 1e-5f, keys[0]).value;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        internal readonly List<(Type type, string property, AnimationCurve curve)> curves = new List<(Type, string, AnimationCurve)>();
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>Keys a property of a component on the animated object; "m_Enabled" is the enabled flag, "m_IsActive" the object's active flag.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves.Add((type, propertyName, curve));

        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    /// <summary>Calls functionName on the animated object's scripts when the playing clip passes time.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time;
        public bool enabled;
        public WrapMode wrapMode;
        public float length => clip.length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public bool isPlaying => states.Any(s => s.enabled);
        public AnimationClip GetClip(string name) => this[name]?.clip;

        public void AddClip(AnimationClip c, string newName) =>
            states.Add(new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode });

        public bool Play() => Play(PlayMode.StopSameLayer);

        /// <summary>
        /// The mode is ignored: every other state is stopped, as with StopAll, and the state played
        /// is the one whose clip is the clip field.
        /// </summary>
        public bool Play(PlayMode mode)
        {
            AnimationState state = states.FirstOrDefault(s => s.clip == clip);
            if (state == null) return false;
            foreach (AnimationState s in states.Where(s => s != state)) s.enabled = false;
            if (!state.enabled) state.time = 0;
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0;
            }
        }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Where(s => s.enabled).ToList())
            {
                float from = s.time;
                s.time += dt * s.speed;
                bool end = s.wrapMode != WrapMode.Loop && s.time >= s.length;
                float at = end ? s.length : s.wrapMode == WrapMode.Loop ? s.time % s.length : s.time;
                foreach (AnimationEvent e in s.clip.events.Where(e => e.time > from && e.time <= Math.Min(s.time, s.length)))
                    foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>()) Engine.Call(b, e.functionName);
                if (end) s.enabled = false;
                foreach (var c in s.clip.curves)
                    if (c.property == "m_IsActive") gameObject.SetActive(c.curve.Evaluate(at) > 0.5f);
                    else if (c.property == "m_Enabled" && gameObject.GetComponents<Behaviour>().FirstOrDefault(c.type.IsInstanceOfType) is Behaviour b)
                        b.enabled = c.curve.Evaluate(at) > 0.5f;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        /// <summary>
        /// Stays true after Play until Pause; Unity turns it false once the clip has finished.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>Everything this source played, with the volume it played at.</summary>
        public readonly List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            isPlaying = true;
            played.Add((clip, volume));
        }

        /// <summary>
        /// The delay is ignored and the clip plays at once; Unity starts it after delay seconds.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void Pause() => isPlaying = false;

        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (isActiveAndEnabled) played.Add((c, volume * volumeScale));
        }
    }

    public class Canvas : Behaviour { }
}
