// Stand-in for DOTween (DG.Tweening): the easing curves (the usual Penner equations) behind Ease.
using System;

namespace DG.Tweening
{
    /// <summary>Maps a linear progress 0..1 to the eased progress of a curve.</summary>
    internal static class EaseCurves
    {
        private const float HalfPi = (float)(Math.PI / 2);
        private const float TwoPi = (float)(Math.PI * 2);
        /// <summary>
        /// The Back eases always use this overshoot in this stub, while DOTween takes the overshoot
        /// from the tween (SetEase with an overshoot argument) and uses 1.70158 only by default.
        /// </summary>
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.Unset:
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                {
                    float u = t - 1f;
                    return u * u * u + 1f;
                }
                case Ease.InOutCubic:
                {
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    float u = 2f * t - 2f;
                    return 0.5f * u * u * u + 1f;
                }
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                {
                    float u = t - 1f;
                    return 1f - u * u * u * u;
                }
                case Ease.InOutQuart:
                {
                    if (t < 0.5f)
                    {
                        return 8f * t * t * t * t;
                    }
                    float u = t - 1f;
                    return 1f - 8f * u * u * u * u;
                }
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutQuint:
                {
                    float u = t - 1f;
                    return u * u * u * u * u + 1f;
                }
                case Ease.InOutQuint:
                {
                    if (t < 0.5f)
                    {
                        return 16f * t * t * t * t * t;
                    }
                    float u = 2f * t - 2f;
                    return 0.5f * u * u * u * u * u + 1f;
                }
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f)
                    {
                        return 0f;
                    }
                    if (t >= 1f)
                    {
                        return 1f;
                    }
                    return t < 0.5f
                        ? 0.5f * (float)Math.Pow(2, 20 * t - 10)
                        : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc:
                {
                    float u = t - 1f;
                    return (float)Math.Sqrt(Math.Max(0f, 1f - u * u));
                }
                case Ease.InOutCirc:
                {
                    if (t < 0.5f)
                    {
                        return 0.5f * (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t)));
                    }
                    float u = 2f * t - 2f;
                    return 0.5f * ((float)Math.Sqrt(Math.Max(0f, 1f - u * u)) + 1f);
                }
                case Ease.InElastic:
                    return InElastic(t);
                case Ease.OutElastic:
                    return 1f - InElastic(1f - t);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * InElastic(2f * t) : 0.5f + 0.5f * (1f - InElastic(2f - 2f * t));
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                {
                    float u = t - 1f;
                    return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f;
                }
                case Ease.InOutBack:
                {
                    float s = BackOvershoot * 1.525f;
                    if (t < 0.5f)
                    {
                        float u = 2f * t;
                        return 0.5f * (u * u * ((s + 1f) * u - s));
                    }
                    float w = 2f * t - 2f;
                    return 0.5f * (w * w * ((s + 1f) * w + s) + 2f);
                }
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                // All four flash eases are plain linear in this stub, whereas in DOTween they make
                // the value flash back and forth over the tween.
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    return t;
                case Ease.INTERNAL_Zero:
                    return 1f;
                // INTERNAL_Custom falls here and gets OutQuad, while DOTween evaluates the tween's
                // own custom curve or function for it.
                default:
                    return -t * (t - 2f);
            }
        }

        private static float InElastic(float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            const float period = 0.3f;
            const float shift = period / 4f;
            float u = t - 1f;
            return -(float)(Math.Pow(2, 10 * u) * Math.Sin((u - shift) * TwoPi / period));
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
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
}
