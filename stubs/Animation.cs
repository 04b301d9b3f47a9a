// Stand-in for the Unity engine's Animator: parameters, states entered and left by Play with
// StateMachineBehaviour callbacks, and the stand-in-only hooks that play the controller asset's part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Plays named states and keeps parameters.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Hook: the state entered on the first frame.</summary>
        public string defaultState;

        /// <summary>Hook: behaviours told of every state entered and left.</summary>
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        /// <summary>Hook: called once a frame after Update; a non-null result is played.</summary>
        public Func<Animator, string> controller;

        [NonSerialized] private string m_state;
        [NonSerialized] private double m_stateTime;
        [NonSerialized] private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        [NonSerialized] private Dictionary<string, int> m_ints = new Dictionary<string, int>();

        /// <summary>Hook: the current state, null before the first.</summary>
        public string CurrentState => m_state;

        /// <summary>Hook: scaled seconds spent in the current state.</summary>
        public float StateTime => (float)m_stateTime;

        /// <summary>Whether the animation moves the object.</summary>
        public bool applyRootMotion { get; set; }

        /// <summary>Sets a bool parameter.</summary>
        public void SetBool(string name, bool value) => m_bools[name] = value;

        /// <summary>Hook: reads a bool parameter.</summary>
        public bool GetBool(string name) => m_bools.TryGetValue(name, out bool value) && value;

        /// <summary>Sets a float parameter.</summary>
        public void SetFloat(string name, float value) => m_floats[name] = value;

        /// <summary>Moves a float parameter toward the value, damped over dampTime.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            m_floats[name] = dampTime <= 0f ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
        }

        /// <summary>Hook: reads a float parameter.</summary>
        public float GetFloat(string name) => m_floats.TryGetValue(name, out float value) ? value : 0f;

        /// <summary>Sets an int parameter.</summary>
        public void SetInteger(string name, int value) => m_ints[name] = value;

        /// <summary>Hook: reads an int parameter.</summary>
        public int GetInteger(string name) => m_ints.TryGetValue(name, out int value) ? value : 0;

        /// <summary>Leaves the current state and enters the named one (again if the same).</summary>
        public void Play(string stateName)
        {
            if (m_state != null)
            {
                foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
                {
                    behaviour.OnStateExit(this, new AnimatorStateInfo(m_state), 0);
                }
            }
            m_state = stateName;
            m_stateTime = 0;
            foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(stateName), 0);
            }
        }

        /// <summary>Same as Play(stateName).</summary>
        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName);

        /// <summary>The current state.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_state);

        /// <summary>Runs every enabled animator on an active scene object (after Update).</summary>
        internal static void StepAll()
        {
            foreach (GameObject go in Engine.SceneObjects().Where(g => !g.m_marked && g.ActiveInHierarchy))
            {
                foreach (Animator animator in go.m_components.OfType<Animator>().Where(a => a.enabled && !a.m_marked).ToArray())
                {
                    try
                    {
                        animator.Tick();
                    }
                    catch (Exception e)
                    {
                        Engine.Report(e, "Animator on " + go.name);
                    }
                }
            }
        }

        private void Tick()
        {
            if (m_state == null)
            {
                if (defaultState != null)
                {
                    Play(defaultState);
                }
            }
            else
            {
                m_stateTime += Engine.m_delta;
            }
            string next = controller?.Invoke(this);
            if (next != null)
            {
                Play(next);
            }
        }
    }

    /// <summary>Which state an animator is in.</summary>
    public struct AnimatorStateInfo
    {
        private readonly string m_name;

        internal AnimatorStateInfo(string name) => m_name = name;

        /// <summary>True when the state has that name.</summary>
        public bool IsName(string name) => m_name == name;
    }

    /// <summary>Script told when an animator enters or leaves a state.</summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        /// <summary>Called when a state is entered.</summary>
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        /// <summary>Called when a state is left.</summary>
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
