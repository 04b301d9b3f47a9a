// Stand-in for the Unity UI package (UnityEngine.UI), UnityEvent and CanvasGroup: plain state holders
// with the toggle-group rule that keeps one toggle on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Fades and locks a group of UI.</summary>
    public class CanvasGroup : Behaviour
    {
        /// <summary>Opacity, 0..1.</summary>
        public float alpha { get; set; } = 1f;

        /// <summary>Whether the group catches clicks.</summary>
        public bool blocksRaycasts { get; set; } = true;

        /// <summary>Whether the group's controls work.</summary>
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    /// <summary>A list of listeners called with one argument.</summary>
    [Serializable]
    public class UnityEvent<T>
    {
        private readonly List<Action<T>> m_listeners = new List<Action<T>>();

        /// <summary>Adds a listener.</summary>
        public void AddListener(Action<T> call) => m_listeners.Add(call);

        /// <summary>Calls every listener.</summary>
        public void Invoke(T arg)
        {
            foreach (Action<T> listener in m_listeners.ToArray())
            {
                listener(arg);
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A text label.</summary>
    public class Text : MonoBehaviour
    {
        /// <summary>The shown string.</summary>
        public string text { get; set; } = "";

        /// <summary>Text colour.</summary>
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A picture.</summary>
    public class Image : MonoBehaviour
    {
        /// <summary>The shown sprite.</summary>
        public Sprite sprite { get; set; }

        /// <summary>Filled part, 0..1.</summary>
        public float fillAmount { get; set; } = 1f;

        /// <summary>Tint colour.</summary>
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A push button.</summary>
    public class Button : MonoBehaviour
    {
        /// <summary>Whether it can be pressed.</summary>
        public bool interactable { get; set; } = true;
    }

    /// <summary>Keeps one of its toggles on.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        private IEnumerable<Toggle> Members => Engine.AllComponents<Toggle>().Where(t => t.group == (object)this);

        internal bool AnyOn() => Members.Any(t => t.isOn);

        internal void NotifyOn(Toggle on)
        {
            foreach (Toggle other in Members.Where(t => t != on && t.isOn))
            {
                other.isOn = false;
            }
        }
    }

    /// <summary>An on/off switch.</summary>
    public class Toggle : MonoBehaviour
    {
        private bool m_isOn;

        /// <summary>The group that keeps one toggle on.</summary>
        public ToggleGroup group;

        /// <summary>Listeners called when isOn changes.</summary>
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>On or off; in a group, turning one on turns the others off and the last one stays on.</summary>
        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                if (!(group is null) && (m_isOn || !group.AnyOn()))
                {
                    m_isOn = true;
                    group.NotifyOn(this);
                }
                onValueChanged.Invoke(m_isOn);
            }
        }
    }

    /// <summary>A scrolling view.</summary>
    public class ScrollRect : MonoBehaviour
    {
        /// <summary>Horizontal scroll, 0 (left) to 1 (right).</summary>
        public float horizontalNormalizedPosition { get; set; }
    }
}
