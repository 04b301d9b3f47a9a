// Stand-in for the Unity engine's input and the standard assets' cross-platform input:
// keys and touches are what the host set through Engine.SetKey / Engine.SetTouches.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>Keys the host can hold (Unity's numbers).</summary>
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, E = 101, R = 114, RightArrow = 275, LeftArrow = 276, LeftShift = 304,
    }

    /// <summary>Stage of a touch.</summary>
    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled,
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        /// <summary>Stage of the touch.</summary>
        public TouchPhase phase { get; set; }

        /// <summary>Movement since the last frame, in pixels.</summary>
        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>Keyboard and touch state set by the host.</summary>
    public static class Input
    {
        /// <summary>Number of touches.</summary>
        public static int touchCount => Engine.m_touches.Length;

        /// <summary>The touches.</summary>
        public static Touch[] touches => (Touch[])Engine.m_touches.Clone();

        /// <summary>True while the key is held.</summary>
        public static bool GetKey(KeyCode key) => Engine.m_keys.Contains(key);
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Virtual axes from the keyboard.</summary>
    public static class CrossPlatformInputManager
    {
        /// <summary>"Horizontal" is -1, 0 or +1 from the held left and right arrows; other axes are 0.</summary>
        public static float GetAxis(string name) => name != "Horizontal" ? 0f
            : (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f);
    }
}
