// Stand-in for DOTween (DG.Tweening): Tween and Tweener. A tween waits its delay, takes its start
// value on its first update, then applies eased values each frame over its duration, loops, and
// raises OnStart/OnPlay/OnUpdate/OnStepComplete/OnComplete/OnKill as DOTween does.
using System;

namespace DG.Tweening.Core
{
    /// <summary>Reads the current value of a tweened property.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes a tweened value.</summary>
    public delegate void DOSetter<in T>(T newValue);
}

namespace DG.Tweening
{
    /// <summary>A callback a tween raises.</summary>
    public delegate void TweenCallback();

    /// <summary>
    /// A running animation. Settings and callbacks are set with the extension methods in
    /// TweenSettingsExtensions; Kill and Complete are in TweenExtensions (they accept null tweens).
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;

        internal TweenCallback onStart;
        internal TweenCallback onPlay;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        // Seconds run, in double and compared with a small tolerance, so that 60 frames of 1/60 s
        // make exactly one second.
        internal double delayElapsed;
        internal double position;
        internal int completedLoops;

        /// <summary>Takes the start values (first update after the delay).</summary>
        internal abstract void Startup();

        /// <summary>Applies the value at eased progress (0 = start, 1 = end).</summary>
        internal abstract void Apply(float easedProgress);

        /// <summary>Moves start and end on by one change, for LoopType.Incremental.</summary>
        internal virtual void Increment()
        {
        }
    }

    /// <summary>A tween that animates one value.</summary>
    public abstract class Tweener : Tween
    {
    }

    /// <summary>Tweens a value of type T between a start taken from a getter and an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> interpolate;
        private readonly Func<T, T, T> nextEnd;
        private T startValue;
        private T endValue;

        /// <param name="nextEnd">Given start and end, the end of the next incremental loop.</param>
        public ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> interpolate, Func<T, T, T> nextEnd)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.interpolate = interpolate;
            this.nextEnd = nextEnd;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float easedProgress)
        {
            setter(interpolate(startValue, endValue, easedProgress));
        }

        internal override void Increment()
        {
            if (nextEnd == null)
            {
                return;
            }
            T newEnd = nextEnd(startValue, endValue);
            startValue = endValue;
            endValue = newEnd;
        }
    }

    /// <summary>Runs a setter along precomputed offsets from a start value (the shakes).</summary>
    internal sealed class PathTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> interpolate;
        private readonly Func<T, T, T> add;
        private readonly Func<T[]> makeOffsets;
        private T startValue;
        private T[] offsets;

        /// <param name="makeOffsets">Builds the offsets from the start, the last one being the rest offset.</param>
        public PathTweener(Func<T> getter, Action<T> setter, float duration, Func<T[]> makeOffsets,
            Func<T, T, float, T> interpolate, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.makeOffsets = makeOffsets;
            this.interpolate = interpolate;
            this.add = add;
        }

        internal override void Startup()
        {
            startValue = getter();
            offsets = makeOffsets();
        }

        internal override void Apply(float easedProgress)
        {
            int count = offsets.Length;
            float clamped = Math.Clamp(easedProgress, 0f, 1f);
            float scaled = clamped * count;
            int index = Math.Min((int)scaled, count - 1);
            float local = scaled - index;
            // The first segment leaves from the rest offset, which is also the last one.
            T from = index == 0 ? offsets[count - 1] : offsets[index - 1];
            setter(add(startValue, interpolate(from, offsets[index], local)));
        }
    }
}
