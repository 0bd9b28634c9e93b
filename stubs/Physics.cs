// Stand-in for the game engine's input, screen, camera and 2D physics queries (UnityEngine); there is no solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;

        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default, float deltaTime = 0)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
            this.deltaPosition = deltaPosition;
            this.deltaTime = deltaTime;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>Host: the fingers on the screen from the next frame on, as the touch screen reports them.</summary>
        public static void SetTouches(params Touch[] t) => touches = t;

        /// <summary>Host: a key pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void Clear()
        {
            touches = new Touch[0];
            keys.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable here; Unity's are read-only and give the real screen size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;

        public static Camera main =>
            Engine.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// Treats the camera as orthographic and unrotated; Unity maps points through the camera's
        /// full projection, perspective and rotation included.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Only these two names resolve; other built-in layers such as Water or UI, and layers
        /// added in the project, give -1 here, where Unity returns their index.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Ignore Raycast" ? 2 : -1;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.magnitude > 0 ? direction / direction.magnitude : Vector2.zero;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                         .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled))
            {
                float t = c.Cast(origin, d);
                if (t <= distance && t < best.distance)
                    best = new RaycastHit2D { collider = c, distance = t, point = origin + d * t };
            }
            return best.collider == null ? default : best;
        }
    }

    /// <summary>A box the size of its object's scale.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>Distance along the unit direction d to the collider, 0 when o lies inside, infinity on a miss.</summary>
        internal virtual float Cast(Vector2 o, Vector2 d)
        {
            Vector3 s = transform.lossyScale;
            float angle = -transform.WorldAngle;
            Vector2 p = Transform.Rotate(o - (Vector2)transform.position, angle), r = Transform.Rotate(d, angle);
            float hx = Math.Abs(s.x) / 2, hy = Math.Abs(s.y) / 2;
            if (Math.Abs(p.x) <= hx && Math.Abs(p.y) <= hy) return 0;
            float near = 0, far = float.PositiveInfinity;
            if (!Slab(p.x, r.x, hx, ref near, ref far) || !Slab(p.y, r.y, hy, ref near, ref far)) return float.PositiveInfinity;
            return near;
        }

        static bool Slab(float p, float r, float h, ref float near, ref float far)
        {
            if (r == 0) return Math.Abs(p) <= h;
            float a = (-h - p) / r, b = (h - p) / r;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>A circle of half its object's scale.</summary>
    public class CircleCollider2D : Collider2D
    {
        internal override float Cast(Vector2 o, Vector2 d)
        {
            Vector3 s = transform.lossyScale;
            float radius = Math.Max(Math.Abs(s.x), Math.Abs(s.y)) / 2;
            Vector2 m = o - (Vector2)transform.position;
            float c = m.x * m.x + m.y * m.y - radius * radius;
            if (c <= 0) return 0;
            float b = m.x * d.x + m.y * d.y, disc = b * b - c;
            return b > 0 || disc < 0 || d.magnitude == 0 ? float.PositiveInfinity : -b - (float)Math.Sqrt(disc);
        }
    }

    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity, centerOfMass;
        public float angularVelocity, drag, gravityScale = 1f, mass = 1f;
        public bool isKinematic, simulated = true;
        public RigidbodyConstraints2D constraints;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, value);
        }

        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float angle) => rotation = angle;
        /// <summary>
        /// Velocity changes at once, scaled by Time.deltaTime in Force mode; Unity applies forces
        /// during the next physics step over the fixed timestep. AddTorque likewise skips Unity's
        /// division by the body's inertia.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) => angularVelocity += torque * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }

    /// <summary>What the physics engine hands OnCollisionEnter2D: the other object and the contacts.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint2D[] contacts { get; }

        /// <summary>
        /// Gives one contact at the other object's position with the given normal, not the points
        /// where the shapes touch as Unity does.
        /// </summary>
        public Collision2D(GameObject other, Vector2 normal)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = other.transform.position, normal = normal } };
        }
    }
}
