// Stand-in for the game engine's player loop (UnityEngine), with the host-side calls that build scenes and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int building;
        static long invokeOrder;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
            internal long order;
        }

        /// <summary>Unloads every object and resets time, input, the prefs file, the scenes and the services.</summary>
        public static void Reset(string prefsPath)
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            SceneManager.Clear();
            Time.Clear();
            Input.Clear();
            Screen.width = 1080;
            Screen.height = 1920;
            GUI.Clear();
            Application.Clear();
            Debug.exceptions.Clear();
            PlayerPrefs.Open(prefsPath);
            Advertisements.Advertisement.Clear();
            Analytics.Analytics.events.Clear();
        }

        /// <summary>Runs one frame of dt seconds: Start, Update, Invokes, coroutines, animations, scroll views, OnGUI, then Destroy and scene load.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour b in Live())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in Live())
                if (b.live) Call(b, "Update");
            foreach (Invocation i in invokes.Where(i => i.due <= Time.now + 1e-6).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.rate < 0) invokes.Remove(i);
                else i.due += i.rate;
                Call(i.owner, i.method);
            }
            foreach (Coroutine r in routines.ToList())
                if (!r.done && r.frame < Time.frameCount && Time.now + 1e-6 >= r.until) Advance(r);
            routines.RemoveAll(r => r.done);
            foreach (Animation a in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animation>()).ToList())
                if (a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            foreach (UI.ScrollRect s in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UI.ScrollRect>()).ToList())
                if (s.isActiveAndEnabled && s.content != null) s.Advance(Time.unscaledDeltaTime);
            GUI.labels.Clear();
            foreach (MonoBehaviour b in Live())
                if (b.live) Call(b, "OnGUI");
            Flush();
            if (SceneManager.pending >= 0)
            {
                foreach (GameObject g in objects.Where(g => g.transform.parent is null && !g.kept).ToList()) Kill(g);
                SceneManager.Build();
                Flush();
            }
            Input.keys.Clear();
        }

        /// <summary>Steps frames of dt seconds for the given number of seconds of real time.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        /// <summary>Sends a message, such as OnCollisionEnter2D or OnTriggerEnter2D, to the scripts of an active object.</summary>
        public static void Send(GameObject target, string message, object argument)
        {
            if (!target.activeInHierarchy) return;
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>()) Call(b, message, argument);
        }

        /// <summary>Sends OnApplicationPause to every active script, as the phone does when the game leaves or comes back.</summary>
        public static void ApplicationPause(bool paused) => SendAll("OnApplicationPause", paused);

        internal static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
                Call(b, message, args);
        }

        static List<MonoBehaviour> Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live).ToList();

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = m;
        }

        internal static void Call(Object target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (c is Behaviour b) Refresh(b);
        }

        internal static void Refresh(Behaviour b)
        {
            bool should = b.awoken && b.enabled && b.gameObject.activeInHierarchy;
            if (should == b.live) return;
            b.live = should;
            if (b is MonoBehaviour) Call(b, should ? "OnEnable" : "OnDisable");
            else if (should && b is Animation a && a.playAutomatically) a.Play();
        }

        /// <summary>Brings the scripts of an object and its children in line with its active state.</summary>
        internal static void Sync(GameObject g)
        {
            bool active = g.activeInHierarchy;
            foreach (Component c in g.components.ToList())
            {
                if (active) Wake(c);
                else if (c is Behaviour b) Refresh(b);
            }
            if (!active) StopRoutines(r => r.owner.gameObject == g);
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) Sync(child.gameObject);
        }

        internal static void WakeAll()
        {
            foreach (GameObject g in objects.ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
        }

        static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                List<Object> queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue)
                {
                    if (o is GameObject g) Kill(g);
                    else if (o is Component c && !c.destroyed)
                    {
                        if (c is Behaviour b) b.enabled = false;
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            List<GameObject> tree = Tree(g).ToList();
            tree.ForEach(x => x.dying = true);
            Sync(g);
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject x in tree)
            {
                x.destroyed = true;
                x.components.ForEach(c => { if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy"); c.destroyed = true; });
                objects.Remove(x);
                invokes.RemoveAll(i => i.owner.gameObject == x);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.now + time, rate = rate, order = invokeOrder++ });

        internal static Coroutine StartRoutine(MonoBehaviour owner, string name, Func<IEnumerator> make)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner, name = name, routine = make() };
            routines.Add(r);
            Advance(r);
            return r;
        }

        internal static void StopRoutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine r in routines.Where(which)) r.done = true;
        }

        static void Advance(Coroutine r)
        {
            try
            {
                if (r.done || !r.routine.MoveNext())
                {
                    r.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.LogException(e);
                return;
            }
            r.frame = Time.frameCount;
            r.until = r.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        /// <summary>As the engine loads a script's serialized fields: strings and arrays are empty, not null.</summary>
        internal static void Deserialize(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                    {
                        if (f.FieldType == typeof(string)) f.SetValue(c, "");
                        else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
        }

        /// <summary>Instantiate: copies the hierarchy with each component's field values, references into it pointing at the copies.</summary>
        internal static T Copy<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject made = Clone(source, parent, map);
            building--;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
            }
            made.name = source.name + "(Clone)";
            if (parent is null)
            {
                made.transform.position = source.transform.position;
                made.transform.eulerAngles = source.transform.eulerAngles;
            }
            if (building == 0 && made.activeInHierarchy) Sync(made);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                tag = source.tag,
                layer = source.layer,
                isStatic = source.isStatic
            };
            g.transform.SetParent(parent, false);
            g.transform.CopyFrom(source.transform);
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children.ToList()) Clone(child.gameObject, g.transform, map);
            g.SetActive(source.activeSelf);
            return g;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Map(copy[i], map);
                return copy;
            }
            if (value is Events.UnityEventBase e) return e.Copy(v => Map(v, map));
            return value;
        }
    }

    public static class Time
    {
        internal static double now, unscaledNow, sinceLoad;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        public static float timeSinceLevelLoad => (float)sinceLoad;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            now += deltaTime;
            unscaledNow += dt;
            sinceLoad += deltaTime;
        }

        internal static void Clear()
        {
            now = unscaledNow = sinceLoad = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
        }
    }
}
