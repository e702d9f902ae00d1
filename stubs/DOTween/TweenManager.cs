// Stand-in for DOTween (DG.Tweening): the engine side. A hidden "[DOTween]" object (DontDestroyOnLoad)
// lives while tweens run; each frame, before the scripts' Update (EngineLoop.BeforeUpdate), it
// advances every tween by Time.deltaTime, or Time.unscaledDeltaTime after SetUpdate(true).
// When the object goes (EngineLoop.Reset), its tweens go with it; the next tween makes a new one.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>The hidden component that ties the running tweens to the engine loop.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private bool hooked;

        private void OnEnable()
        {
            if (!hooked)
            {
                EngineLoop.BeforeUpdate += TweenManager.Tick;
                hooked = true;
            }
        }

        private void OnDestroy()
        {
            if (hooked)
            {
                EngineLoop.BeforeUpdate -= TweenManager.Tick;
                hooked = false;
            }
            TweenManager.Forget(this);
        }
    }
}

namespace DG.Tweening
{
    /// <summary>Keeps the running tweens and steps them.</summary>
    internal static class TweenManager
    {
        /// <summary>Seconds under which a tween counts as having reached a time.</summary>
        private const double Tolerance = 1e-5;

        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;
        private static readonly System.Random shakeRandom = new System.Random(7);

        /// <summary>Random numbers for shakes, kept apart from UnityEngine.Random so seeded runs stay put.</summary>
        internal static System.Random ShakeRandom
        {
            get { return shakeRandom; }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureRunner();
            tweens.Add(tween);
            return tween;
        }

        private static void EnsureRunner()
        {
            if (runner != null)
            {
                return;
            }
            // A new runner (first tween, or after the scene was reset): the tweens of the old
            // one went with its scene.
            tweens.Clear();
            GameObject go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideInHierarchy;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        /// <summary>The runner is gone: drop its tweens without callbacks (their objects are gone too).</summary>
        internal static void Forget(DOTweenComponent component)
        {
            if (!ReferenceEquals(component, runner))
            {
                return;
            }
            foreach (Tween tween in tweens)
            {
                tween.active = false;
                tween.playing = false;
            }
            tweens.Clear();
            runner = null;
        }

        /// <summary>One frame: advances each tween that was running when the frame began.</summary>
        internal static void Tick()
        {
            if (tweens.Count == 0)
            {
                return;
            }
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            Tween[] snapshot = tweens.ToArray();
            foreach (Tween tween in snapshot)
            {
                if (tween.active)
                {
                    Step(tween, tween.isIndependentUpdate ? unscaled : scaled);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Step(Tween t, float deltaTime)
        {
            if (!t.active || !t.playing || t.completed)
            {
                return;
            }
            if (TargetDestroyed(t))
            {
                Kill(t, false);
                return;
            }
            double dt = deltaTime;
            if (t.delayElapsed < t.delay - Tolerance)
            {
                t.delayElapsed += dt;
                if (t.delayElapsed < t.delay - Tolerance)
                {
                    return;
                }
                dt = Math.Max(0.0, t.delayElapsed - t.delay);
                t.delayElapsed = t.delay;
            }
            if (!t.started && !StartUp(t))
            {
                return;
            }
            t.position += dt;
            while (t.position >= t.duration - Tolerance)
            {
                bool lastLoop = t.loops >= 0 && t.completedLoops + 1 >= Math.Max(1, t.loops);
                if (lastLoop || t.duration <= 0f)
                {
                    if (!lastLoop)
                    {
                        // An endless loop of no length stays at its end.
                        ApplyLoopEnd(t);
                        Invoke(t, t.onUpdate);
                        return;
                    }
                    Finish(t);
                    return;
                }
                ApplyLoopEnd(t);
                t.position = Math.Max(0.0, t.position - t.duration);
                t.completedLoops++;
                Invoke(t, t.onStepComplete);
                if (!t.active)
                {
                    return;
                }
                if (t.loopType == LoopType.Incremental)
                {
                    t.Increment();
                }
            }
            if (!ApplyAt(t, (float)(t.position / t.duration)))
            {
                return;
            }
            Invoke(t, t.onUpdate);
        }

        /// <summary>Takes the start values and raises OnStart and OnPlay; false if the tween died.</summary>
        private static bool StartUp(Tween t)
        {
            t.started = true;
            try
            {
                t.Startup();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's start value could not be read, the tween is killed > " + e);
                Kill(t, false);
                return false;
            }
            Invoke(t, t.onStart);
            if (t.active)
            {
                Invoke(t, t.onPlay);
            }
            return t.active;
        }

        /// <summary>Ends the last loop: end value, OnUpdate, OnStepComplete, OnComplete, then the kill.</summary>
        private static void Finish(Tween t)
        {
            t.completedLoops = Math.Max(1, t.loops) - 1;
            t.position = t.duration;
            if (!ApplyLoopEnd(t))
            {
                return;
            }
            t.completedLoops++;
            t.completed = true;
            Invoke(t, t.onUpdate);
            if (t.active)
            {
                Invoke(t, t.onStepComplete);
            }
            if (t.active)
            {
                Invoke(t, t.onComplete);
            }
            if (t.active && t.autoKill)
            {
                Kill(t, false);
            }
        }

        /// <summary>Jumps to the end (no effect on endless loops) and raises OnComplete.</summary>
        internal static void Complete(Tween t)
        {
            if (!t.active || t.completed || t.loops < 0)
            {
                return;
            }
            if (!t.started)
            {
                t.delayElapsed = t.delay;
                if (!StartUp(t))
                {
                    return;
                }
            }
            Finish(t);
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (!t.active)
            {
                return;
            }
            if (complete)
            {
                Complete(t);
                if (!t.active)
                {
                    return;
                }
            }
            t.active = false;
            t.playing = false;
            Invoke(t, t.onKill);
        }

        /// <summary>Kills the tweens whose target is the given object; returns how many.</summary>
        internal static int KillByTarget(object target, bool complete)
        {
            if (target == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    Kill(t, complete);
                    count++;
                }
            }
            return count;
        }

        private static bool ApplyLoopEnd(Tween t)
        {
            bool backwards = t.loopType == LoopType.Yoyo && t.completedLoops % 2 == 1;
            return ApplyEased(t, backwards ? 0f : 1f);
        }

        private static bool ApplyAt(Tween t, float progress)
        {
            bool backwards = t.loopType == LoopType.Yoyo && t.completedLoops % 2 == 1;
            float linear = backwards ? 1f - progress : progress;
            return ApplyEased(t, linear);
        }

        private static bool ApplyEased(Tween t, float linear)
        {
            float eased = linear <= 0f ? 0f : (linear >= 1f ? 1f : EaseCurves.Evaluate(t.ease, linear));
            try
            {
                t.Apply(eased);
                return true;
            }
            catch (Exception e)
            {
                // DOTween's safe mode: a tween whose target went away is killed, not thrown.
                Debug.LogWarning("DOTween: a tween's target could not be set, the tween is killed > " + e);
                Kill(t, false);
                return false;
            }
        }

        private static bool TargetDestroyed(Tween t)
        {
            // Unity's == on an Object: a destroyed target equals null.
            return t.target is UnityEngine.Object unityTarget && unityTarget == null;
        }

        /// <summary>Raises a callback; an exception in it is logged as DOTween's safe mode does.</summary>
        private static bool Invoke(Tween t, TweenCallback callback)
        {
            if (callback == null)
            {
                return true;
            }
            try
            {
                callback();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of > " + e);
                return false;
            }
        }
    }
}
