// Stand-in for the Unity engine: the UI controls and their events. A listener's exception is logged
// as Unity's console does and the other listeners still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();

        protected void Invoke(params object[] args)
        {
            foreach (Delegate call in calls)
            {
                try
                {
                    call.Method.Invoke(call.Target, System.Reflection.BindingFlags.DoNotWrapExceptions, null, args, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            base.Invoke();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            base.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Component
    {
        /// <summary>
        /// isOn is a plain field in this stub, so setting it calls no listener, unlike Unity's
        /// Toggle, whose onValueChanged fires when isOn changes.
        /// </summary>
        public bool isOn;
    }

    /// <summary>
    /// A new value is kept between minValue and maxValue; a change calls onValueChanged's listeners.
    /// </summary>
    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped == current)
                    return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
}
