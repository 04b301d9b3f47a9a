// Stand-in for DOTween (DG.Tweening): tweens advance with scaled time each frame, call OnUpdate each
// step and OnComplete at the end, and stop when their target transform's object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Easing curves: constant speed, quadratic slow-down (the default), cubic slow-down.</summary>
    public enum Ease
    {
        Linear, OutQuad, OutCubic,
    }

    /// <summary>A running value animation.</summary>
    public class Tween
    {
        private readonly UnityEngine.Object m_target;
        private readonly float m_duration;
        private readonly Action<float> m_apply;
        private double m_elapsed;
        private Ease m_ease = Ease.OutQuad;
        private Action m_onUpdate;
        private Action m_onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            m_target = target;
            m_duration = duration;
            m_apply = apply;
            DOTween.Add(this);
        }

        /// <summary>Sets the easing curve.</summary>
        public Tween SetEase(Ease ease)
        {
            m_ease = ease;
            return this;
        }

        /// <summary>Called after each step.</summary>
        public Tween OnUpdate(Action action)
        {
            m_onUpdate = action;
            return this;
        }

        /// <summary>Called once at the end.</summary>
        public Tween OnComplete(Action action)
        {
            m_onComplete = action;
            return this;
        }

        /// <summary>Advances the tween; true when it is over.</summary>
        internal bool Advance(double deltaTime)
        {
            if (!(m_target is null) && (m_target.m_marked || m_target.m_destroyed))
            {
                return true;
            }
            m_elapsed += deltaTime;
            float t = m_duration <= 0f || m_elapsed >= m_duration - 1e-6 ? 1f : (float)(m_elapsed / m_duration);
            float u = 1f - t;
            m_apply(m_ease == Ease.Linear ? t : m_ease == Ease.OutQuad ? 1f - u * u : 1f - u * u * u);
            m_onUpdate?.Invoke();
            if (t < 1f)
            {
                return false;
            }
            m_onComplete?.Invoke();
            return true;
        }
    }

    /// <summary>Starts generic tweens.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> m_tweens = new List<Tween>();

        /// <summary>Tweens a float from its current value to endValue.</summary>
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = getter();
            return new Tween(null, duration, p => setter(start + (endValue - start) * p));
        }

        internal static void Add(Tween tween) => m_tweens.Add(tween);

        internal static void Clear() => m_tweens.Clear();

        internal static void Step(double deltaTime)
        {
            foreach (Tween tween in m_tweens.ToArray())
            {
                bool over;
                try
                {
                    over = tween.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    Engine.Report(e, "tween");
                    over = true;
                }
                if (over)
                {
                    m_tweens.Remove(tween);
                }
            }
        }
    }

    /// <summary>Tween shortcuts on transforms.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform to a world position.</summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tween(target, duration, p => target.position = start + (endValue - start) * p);
        }

        /// <summary>Moves the transform to a world height.</summary>
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return new Tween(target, duration, p =>
            {
                Vector3 position = target.position;
                position.y = start + (endValue - start) * p;
                target.position = position;
            });
        }
    }
}
