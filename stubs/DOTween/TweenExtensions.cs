// Stand-in for DOTween (DG.Tweening): the chained settings (SetEase, SetDelay, SetLoops, SetUpdate),
// the callbacks (OnUpdate, OnComplete, OnKill) and Kill, as extension methods so that, as in
// DOTween, Kill on a null tween does nothing.
namespace DG.Tweening
{
    /// <summary>Settings and callbacks; each returns the tween for chaining.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the easing curve.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.ease = ease;
            }
            return t;
        }

        /// <summary>Waits this many seconds before starting (and before taking the start value).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>Plays the tween loops times (-1: for ever) in the given way.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active)
            {
                t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        /// <summary>true: the tween ignores Time.timeScale (runs on unscaled time).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>Called each frame the tween updates, after its value was set.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        /// <summary>Called when the tween reaches its end (after all its loops).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>Called when the tween is killed, by Kill or after it completed.</summary>
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onKill = action;
            }
            return t;
        }
    }

    /// <summary>Control of a running tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good; with complete, it first jumps to its end (OnComplete runs).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null)
            {
                return;
            }
            TweenManager.Kill(t, complete);
        }
    }
}
