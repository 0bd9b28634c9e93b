// Stand-in for the game engine's UI and events (UnityEngine.UI, UnityEngine.Events): state and listeners; the host clicks by invoking.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();

        /// <summary>Host: a call wired in the scene file, kept when the object is copied; without an argument it gets the event's value.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) => calls.Add((target, methodName, argument));

        protected void InvokePersistent(object[] value)
        {
            foreach (var c in calls.ToList())
            {
                object[] args = c.argument != null ? new[] { c.argument } : value;
                Engine.Call(c.target, c.method, Engine.Method(c.target.GetType(), c.method, args.Length) != null ? args : new object[0]);
            }
        }

        protected abstract void ClearRuntime();

        internal UnityEventBase Copy(Func<object, object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.calls = calls.Select(c => ((Object)map(c.target), c.method, map(c.argument))).ToList();
            e.ClearRuntime();
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        protected override void ClearRuntime() => listeners = new List<UnityAction>();

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction l in listeners.ToList()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        protected override void ClearRuntime() => listeners = new List<UnityAction<T0>>();

        public void Invoke(T0 value)
        {
            InvokePersistent(new object[] { value });
            foreach (UnityAction<T0> l in listeners.ToList()) l(value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Left at default(ColorBlock), every color clear; Unity starts a Selectable with its
        /// default color block.
        /// </summary>
        public ColorBlock colors;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        int index;

        /// <summary>
        /// No options list exists, so any int is taken; Unity clamps the value to the range of the
        /// dropdown's options.
        /// </summary>
        public int value
        {
            get => index;
            set
            {
                if (index == value) return;
                index = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content;
        public Vector2 velocity;
        public void StopMovement() => velocity = Vector2.zero;

        /// <summary>Moves the content by the velocity, slowing it, within the content's bounds (y 0 at the top), and reports the normalized position when it moved.</summary>
        internal void Advance(float dt)
        {
            velocity *= (float)Math.Pow(0.135, dt);
            if (velocity.magnitude < 1) velocity = Vector2.zero;
            float range = Math.Max(0, content.sizeDelta.y - ((RectTransform)transform).sizeDelta.y);
            Vector3 from = content.localPosition;
            float y = Mathf.Clamp(from.y + velocity.y * dt, 0, range);
            if (y == from.y) return;
            content.localPosition = new Vector3(from.x, y, from.z);
            onValueChanged.Invoke(new Vector2(0, range > 0 ? 1 - y / range : 1));
        }
    }
}
