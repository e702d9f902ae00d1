// Stand-in for Lean Localization (Lean.Localization.LeanSource, LeanLanguage): the components that
// give languages and phrases. While enabled they are registered; enabling or disabling one makes
// LeanLocalization rebuild its tables before the next lookup (or at its next Update).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    /// <summary>A component that registers phrases with LeanLocalization while enabled.</summary>
    public abstract class LeanSource : MonoBehaviour
    {
        /// <summary>The enabled sources, in the order they were enabled.</summary>
        public static List<LeanSource> Instances = new List<LeanSource>();

        /// <summary>Registers this source's phrases for the current (primary) and default languages.</summary>
        public abstract void Register(string primaryLanguage, string defaultLanguage);

        protected virtual void OnEnable()
        {
            Instances.Add(this);
            LeanLocalization.DelayUpdateTranslations();
        }

        protected virtual void OnDisable()
        {
            Instances.Remove(this);
            LeanLocalization.DelayUpdateTranslations();
        }
    }

    /// <summary>Declares a language, named after its GameObject.</summary>
    public class LeanLanguage : MonoBehaviour
    {
        /// <summary>The enabled languages.</summary>
        public static List<LeanLanguage> Instances = new List<LeanLanguage>();

        /// <summary>Culture codes of this language (such as "en-GB").</summary>
        public List<string> Cultures = new List<string>();

        protected virtual void OnEnable()
        {
            Instances.Add(this);
            LeanLocalization.DelayUpdateTranslations();
        }

        protected virtual void OnDisable()
        {
            Instances.Remove(this);
            LeanLocalization.DelayUpdateTranslations();
        }
    }
}
