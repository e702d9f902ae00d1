// Stand-in for DOTween (DG.Tweening): the DO* shortcuts the game calls on Transform, Material,
// SpriteRenderer and any Component (DOKill). Each tween has the object as its target, so DOKill on
// that object stops it.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Shortcut tweens on engine objects.</summary>
    public static class ShortcutExtensions
    {
        // ---- Transform ------------------------------------------------------------------------

        /// <summary>Moves the world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        /// <summary>Moves the world x to endValue.</summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(x, p.y, p.z);
            }, endValue, duration, snapping);
        }

        /// <summary>Moves the local position to endValue.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        /// <summary>Moves the local x to endValue.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration, snapping);
        }

        /// <summary>Moves the local y to endValue.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, snapping);
        }

        /// <summary>Scales to endValue.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        /// <summary>Scales uniformly to endValue on all three axes.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Rotates to the given Euler angles (Fast: the short way round on each axis).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3, float, Vector3> interpolate;
            switch (mode)
            {
                case RotateMode.Fast:
                    interpolate = (s, e, t) => new Vector3(
                        s.x + ShortDelta(s.x, e.x) * t, s.y + ShortDelta(s.y, e.y) * t, s.z + ShortDelta(s.z, e.z) * t);
                    break;
                case RotateMode.FastBeyond360:
                    interpolate = Lerp.Vec3;
                    break;
                default:
                    // The axis-add modes turn by endValue from wherever the rotation starts.
                    interpolate = (s, e, t) => new Vector3(s.x + e.x * t, s.y + e.y * t, s.z + e.z * t);
                    break;
            }
            Tweener tween = new ValueTweener<Vector3>(() => target.eulerAngles, v => target.rotation = Quaternion.Euler(v),
                endValue, duration, interpolate, null);
            tween.target = target;
            return TweenManager.Add(tween);
        }

        /// <summary>Shakes the local position around where it starts, and returns there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true,
            ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness,
                snapping, fadeOut, randomnessMode);
        }

        /// <summary>Shakes the local position with a strength per axis (x and y; z is left alone).</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true,
            ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            Action<Vector3> setter = snapping
                ? (Action<Vector3>)(v => target.localPosition = Lerp.Snap(v))
                : v => target.localPosition = v;
            Tweener tween = new PathTweener<Vector3>(() => target.localPosition, setter, duration,
                () => ShakeOffsets(duration, strength, vibrato, randomness, fadeOut, randomnessMode),
                Lerp.Vec3, (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z));
            tween.target = target;
            return TweenManager.Add(tween);
        }

        // ---- Material -------------------------------------------------------------------------

        /// <summary>Tweens a float property of the material.</summary>
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            Tweener tween = new ValueTweener<float>(() => target.GetFloat(property), v => target.SetFloat(property, v),
                endValue, duration, Lerp.Float, (s, e) => e + (e - s));
            tween.target = target;
            return TweenManager.Add(tween);
        }

        /// <summary>Kills the tweens whose target is this material; returns how many.</summary>
        public static int DOKill(this Material target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        // ---- SpriteRenderer -------------------------------------------------------------------

        /// <summary>Tweens the colour.</summary>
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Tweener tween = new ValueTweener<Color>(() => target.color, v => target.color = v, endValue, duration,
                Lerp.Col, Lerp.NextColor);
            tween.target = target;
            return TweenManager.Add(tween);
        }

        /// <summary>Tweens the alpha of the colour.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            Tweener tween = new ValueTweener<Color>(() => target.color, v => target.color = v, default(Color), duration,
                Lerp.Alpha(endValue), null);
            tween.target = target;
            return TweenManager.Add(tween);
        }

        // ---- Any component --------------------------------------------------------------------

        /// <summary>Kills the tweens whose target is this component; with complete, they end first.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        // ---- helpers --------------------------------------------------------------------------

        private static Tweener Vector3Tween(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue,
            float duration, bool snapping)
        {
            Action<Vector3> set = snapping ? v => setter(Lerp.Snap(v)) : setter;
            Tweener tween = new ValueTweener<Vector3>(getter, set, endValue, duration, Lerp.Vec3,
                (s, e) => new Vector3(2 * e.x - s.x, 2 * e.y - s.y, 2 * e.z - s.z));
            tween.target = target;
            return TweenManager.Add(tween);
        }

        private static Tweener AxisTween(object target, Func<float> getter, Action<float> setter, float endValue,
            float duration, bool snapping)
        {
            Action<float> set = snapping ? v => setter((float)Math.Round(v)) : setter;
            Tweener tween = new ValueTweener<float>(getter, set, endValue, duration, Lerp.Float, (s, e) => e + (e - s));
            tween.target = target;
            return TweenManager.Add(tween);
        }

        /// <summary>The signed difference from a to b the short way round, in degrees.</summary>
        private static float ShortDelta(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        /// <summary>
        /// The shake's waypoints as offsets from the rest position: about vibrato a second, each
        /// turned roughly half a turn from the last (randomness widens that), shrinking to nothing
        /// when fadeOut; the last one is the rest position itself.
        /// </summary>
        private static Vector3[] ShakeOffsets(float duration, Vector3 strength, int vibrato, float randomness,
            bool fadeOut, ShakeRandomnessMode mode)
        {
            System.Random random = TweenManager.ShakeRandom;
            int count = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] offsets = new Vector3[count];
            double angle = random.NextDouble() * 360.0;
            for (int i = 0; i < count - 1; i++)
            {
                float size = fadeOut ? 1f - (float)i / (count - 1) : 1f;
                if (i > 0)
                {
                    double spread = mode == ShakeRandomnessMode.Harmonic ? 0.0 : (random.NextDouble() - 0.5) * randomness;
                    angle += 180.0 + spread;
                }
                double radians = angle * Math.PI / 180.0;
                offsets[i] = new Vector3((float)Math.Cos(radians) * strength.x * size,
                    (float)Math.Sin(radians) * strength.y * size, 0f);
            }
            offsets[count - 1] = new Vector3(0f, 0f, 0f);
            return offsets;
        }
    }
}
