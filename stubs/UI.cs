// Stand-in for Unity's UI and event types that the game's scripts call (Image, Slider, Text,
// UnityEvent), and for the SceneManagement namespace that UI_Start imports. They keep what is set on
// them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Material material = new Material();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        float current;

        /// <summary>Kept in 0..1, the default range.</summary>
        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList()) call();
        }

        /// <summary>For Instantiate: listeners on objects of the cloned hierarchy move to the clones.</summary>
        internal UnityEvent Clone(Func<object, object> remap)
        {
            UnityEvent e = new UnityEvent();
            foreach (UnityAction call in calls)
            {
                object target = remap(call.Target);
                e.calls.Add(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return e;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Imported by UI_Start; nothing in it is called.</summary>
    public static class SceneManager { }
}
