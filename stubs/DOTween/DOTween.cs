// Stand-in for DOTween (DG.Tweening): DOTween.To / DOTween.ToAlpha, the generic tweens of a value
// reached through a getter and a setter.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Creates generic tweens; they start on the next frame.</summary>
    public static class DOTween
    {
        /// <summary>Tweens a float from its current value (read on the first update) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<float>(() => getter(), v => setter(v), endValue, duration,
                Lerp.Float, (s, e) => e + (e - s)));
        }

        /// <summary>Tweens an int; values are rounded to the nearest whole number.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<int>(() => getter(), v => setter(v), endValue, duration,
                Lerp.Int, (s, e) => e + (e - s)));
        }

        /// <summary>Tweens a Vector3.</summary>
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Vector3>(() => getter(), v => setter(v), endValue, duration,
                Lerp.Vec3, (s, e) => e + (e - s)));
        }

        /// <summary>Tweens a Color, all four channels.</summary>
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Color>(() => getter(), v => setter(v), endValue, duration,
                Lerp.Col, Lerp.NextColor));
        }

        /// <summary>Tweens only the alpha of a Color; the other channels keep their start values.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Color>(() => getter(), v => setter(v), default(Color), duration,
                Lerp.Alpha(endValue), null));
        }
    }

    /// <summary>The unclamped interpolations the tweens use (eases may overshoot 0..1).</summary>
    internal static class Lerp
    {
        public static float Float(float s, float e, float t)
        {
            return s + (e - s) * t;
        }

        public static int Int(int s, int e, float t)
        {
            return (int)System.Math.Round(s + (e - s) * (double)t);
        }

        public static Vector3 Vec3(Vector3 s, Vector3 e, float t)
        {
            return new Vector3(s.x + (e.x - s.x) * t, s.y + (e.y - s.y) * t, s.z + (e.z - s.z) * t);
        }

        public static Color Col(Color s, Color e, float t)
        {
            return new Color(s.r + (e.r - s.r) * t, s.g + (e.g - s.g) * t, s.b + (e.b - s.b) * t, s.a + (e.a - s.a) * t);
        }

        public static Color NextColor(Color s, Color e)
        {
            return new Color(2 * e.r - s.r, 2 * e.g - s.g, 2 * e.b - s.b, 2 * e.a - s.a);
        }

        /// <summary>Keeps the start colour and moves its alpha to the given end.</summary>
        public static System.Func<Color, Color, float, Color> Alpha(float endAlpha)
        {
            return (s, e, t) => new Color(s.r, s.g, s.b, s.a + (endAlpha - s.a) * t);
        }

        public static Vector3 Snap(Vector3 v)
        {
            return new Vector3((float)System.Math.Round(v.x), (float)System.Math.Round(v.y), (float)System.Math.Round(v.z));
        }
    }
}
