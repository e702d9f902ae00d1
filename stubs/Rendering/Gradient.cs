// Stand-in for the Unity engine (UnityEngine.Gradient, GradientColorKey, GradientAlphaKey): colour
// keys and alpha keys, evaluated by blending between neighbouring keys as Unity does.
using System;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend,
        Fixed
    }

    /// <summary>A colour at a point of a gradient (time 0..1).</summary>
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    /// <summary>An alpha at a point of a gradient (time 0..1).</summary>
    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    /// <summary>Colours and alphas along 0..1; a new gradient is opaque white throughout.</summary>
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] colorKeyList =
        {
            new GradientColorKey(new Color(1f, 1f, 1f, 1f), 0f),
            new GradientColorKey(new Color(1f, 1f, 1f, 1f), 1f)
        };

        private GradientAlphaKey[] alphaKeyList =
        {
            new GradientAlphaKey(1f, 0f),
            new GradientAlphaKey(1f, 1f)
        };

        public GradientMode mode { get; set; }

        /// <summary>The colour keys, sorted by time (a copy).</summary>
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])colorKeyList.Clone(); }
            set
            {
                GradientColorKey[] keys = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone();
                Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
                colorKeyList = keys;
            }
        }

        /// <summary>The alpha keys, sorted by time (a copy).</summary>
        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])alphaKeyList.Clone(); }
            set
            {
                GradientAlphaKey[] keys = value == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])value.Clone();
                Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
                alphaKeyList = keys;
            }
        }

        /// <summary>The colour at time (0..1).</summary>
        public Color Evaluate(float time)
        {
            float r = 1f;
            float g = 1f;
            float b = 1f;
            if (colorKeyList.Length > 0)
            {
                Pick(colorKeyList.Length, i => colorKeyList[i].time, time, out int from, out int to, out float f);
                Color c0 = colorKeyList[from].color;
                Color c1 = colorKeyList[to].color;
                r = c0.r + (c1.r - c0.r) * f;
                g = c0.g + (c1.g - c0.g) * f;
                b = c0.b + (c1.b - c0.b) * f;
            }
            float a = 1f;
            if (alphaKeyList.Length > 0)
            {
                Pick(alphaKeyList.Length, i => alphaKeyList[i].time, time, out int from, out int to, out float f);
                a = alphaKeyList[from].alpha + (alphaKeyList[to].alpha - alphaKeyList[from].alpha) * f;
            }
            return new Color(r, g, b, a);
        }

        /// <summary>The keys around time and how far between them it lies (0 in Fixed mode).</summary>
        private void Pick(int count, Func<int, float> timeOf, float time, out int from, out int to, out float f)
        {
            if (time <= timeOf(0))
            {
                from = to = 0;
                f = 0f;
                return;
            }
            for (int i = 1; i < count; i++)
            {
                if (time <= timeOf(i))
                {
                    float span = timeOf(i) - timeOf(i - 1);
                    if (mode == GradientMode.Fixed)
                    {
                        from = to = i;
                        f = 0f;
                        return;
                    }
                    from = i - 1;
                    to = i;
                    f = span <= 0f ? 1f : (time - timeOf(i - 1)) / span;
                    return;
                }
            }
            from = to = count - 1;
            f = 0f;
        }
    }
}
