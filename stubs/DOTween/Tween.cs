// Stand-in for DOTween's Tween/Tweener, eases and callbacks: tweens advance each frame on EngineHost.LateTick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad, InOutQuad, OutBounce, OutElastic, InFlash, OutFlash, InOutFlash
    }

    /// <summary>
    /// Only ten ease values exist here, unlike DOTween, which also has Sine, Cubic, Expo, Back and
    /// other families.
    /// </summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget, independentUpdate, started, alive = true;
        internal float delay, duration, delayElapsed, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal Action begin;
        internal Action<float> apply;

        public bool IsPlaying()
        {
            return alive;
        }

        public void Kill(bool complete = false)
        {
            if (!alive)
            {
                return;
            }
            if (complete && !(hasTarget && target == null))
            {
                if (!started)
                {
                    started = true;
                    begin?.Invoke();
                    TweenManager.Call(onStart);
                }
                elapsed = duration;
                apply?.Invoke(1f);
                alive = false;
                TweenManager.Call(onComplete);
            }
            alive = false;
        }

        internal void Step()
        {
            if (hasTarget && target == null)
            {
                alive = false;
                return;
            }
            float dt = independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
                started = true;
                begin?.Invoke();
                TweenManager.Call(onStart);
                if (!alive)
                {
                    return;
                }
            }
            elapsed += dt;
            float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            apply?.Invoke(p >= 1f ? 1f : EaseCurve.Evaluate(ease, p));
            TweenManager.Call(onUpdate);
            if (alive && p >= 1f)
            {
                alive = false;
                TweenManager.Call(onComplete);
            }
        }
    }

    /// <summary>
    /// Tweener adds nothing to Tween here, unlike DOTween's Tweener, which has members such as
    /// ChangeEndValue and ChangeStartValue.
    /// </summary>
    public class Tweener : Tween
    {
    }

    internal static class EaseCurve
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutBounce:
                    return Bounce(t);
                case Ease.OutElastic:
                    return t <= 0f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                // These three flash eases always give a fixed three-leg shape, unlike DOTween,
                // where the overshoot and period settings shape the flashes.
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    // Three flashes (start->end->start->end); each leg shaped in, out or in-out.
                    float s = t * 3f;
                    int leg = Mathf.Min((int)s, 2);
                    float u = s - leg;
                    u = ease == Ease.InFlash ? u * u : ease == Ease.OutFlash ? u * (2f - u) : u * u * (3f - 2f * u);
                    return leg % 2 == 0 ? u : 1f - u;
                default:
                    return t * (2f - t);
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();

        static TweenManager()
        {
            // Tweens advance on the late tick here, while DOTween by default updates them in the
            // normal Update step.
            EngineHost.LateTick += Update;
            EngineHost.Resetting += () =>
            {
                foreach (Tween t in active)
                {
                    t.alive = false;
                }
                active.Clear();
            };
        }

        public static T Add<T>(T tween, UnityEngine.Object target, float duration, Action begin, Action<float> apply) where T : Tween
        {
            tween.target = target;
            tween.hasTarget = (object)target != null;
            tween.duration = duration;
            tween.begin = begin;
            tween.apply = apply;
            active.Add(tween);
            return tween;
        }

        public static int KillTarget(UnityEngine.Object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.alive && t.hasTarget && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Update()
        {
            foreach (Tween t in active.ToArray())
            {
                if (!t.alive)
                {
                    continue;
                }
                try
                {
                    t.Step();
                }
                catch (Exception e)
                {
                    t.alive = false;
                    Debug.LogException(e);
                }
            }
            active.RemoveAll(t => !t.alive);
        }
    }
}
