// Stand-in for the render pipeline's post-processing volumes (UnityEngine.Rendering.Volume,
// VolumeProfile, VolumeComponent, the parameters, and UnityEngine.Rendering.Universal's Bloom,
// ChromaticAberration, SplitToning, LensDistortion): value holders. A profile holds the effects
// added to it (VolumeProfile.Add<T>); clamped parameters clamp as in the pipeline.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    /// <summary>A value of an effect, with whether it overrides the defaults.</summary>
    public class VolumeParameter<T>
    {
        protected T m_Value;

        public VolumeParameter(T value, bool overrideState = false)
        {
            m_Value = value;
            this.overrideState = overrideState;
        }

        public bool overrideState { get; set; }

        public virtual T value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }

    /// <summary>A float parameter.</summary>
    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value, bool overrideState = false) : base(value, overrideState)
        {
        }
    }

    /// <summary>A float kept at or above min.</summary>
    public class MinFloatParameter : FloatParameter
    {
        public float min;

        public MinFloatParameter(float value, float min, bool overrideState = false) : base(value, overrideState)
        {
            this.min = min;
        }

        public override float value
        {
            get { return m_Value; }
            set { m_Value = Math.Max(value, min); }
        }
    }

    /// <summary>A float kept between min and max.</summary>
    public class ClampedFloatParameter : FloatParameter
    {
        public float min;
        public float max;

        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState)
        {
            this.min = min;
            this.max = max;
        }

        public override float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, min, max); }
        }
    }

    /// <summary>One effect of a profile.</summary>
    public class VolumeComponent : ScriptableObject
    {
    }

    /// <summary>The effects of a volume.</summary>
    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>Adds an effect of type T (one per type).</summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent, new()
        {
            if (Has<T>())
            {
                throw new InvalidOperationException("Component already exists in the volume");
            }
            T component = new T();
            component.name = typeof(T).Name;
            components.Add(component);
            return component;
        }

        public bool Has<T>() where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c is T)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The effect of type T, if the profile has one.</summary>
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c is T typed)
                {
                    component = typed;
                    return true;
                }
            }
            component = null;
            return false;
        }
    }

    /// <summary>A post-processing volume; its profile is made empty when first read.</summary>
    public class Volume : MonoBehaviour
    {
        private VolumeProfile instancedProfile;

        public VolumeProfile sharedProfile;

        public bool isGlobal = true;

        /// <summary>The volume's own profile (the shared one, or a new empty one).</summary>
        public VolumeProfile profile
        {
            get
            {
                if (instancedProfile == null)
                {
                    instancedProfile = sharedProfile != null ? sharedProfile : ScriptableObject.CreateInstance<VolumeProfile>();
                }
                return instancedProfile;
            }
            set { instancedProfile = value; }
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    /// <summary>Glow around bright areas.</summary>
    public sealed class Bloom : VolumeComponent
    {
        public MinFloatParameter intensity = new MinFloatParameter(0f, 0f);
    }

    /// <summary>Colour fringes at the edges.</summary>
    public sealed class ChromaticAberration : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
    }

    /// <summary>Shadows and highlights tinted apart; balance moves the split.</summary>
    public sealed class SplitToning : VolumeComponent
    {
        public ClampedFloatParameter balance = new ClampedFloatParameter(0f, -100f, 100f);
    }

    /// <summary>Barrel or pincushion distortion.</summary>
    public sealed class LensDistortion : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, -1f, 1f);
    }
}
