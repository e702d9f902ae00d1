// Stand-in for Lean Localization (Lean.Localization.LeanLocalizedBehaviour): the base of the
// localized components. While enabled it shows its phrase, and shows it again whenever the language
// or the sources change, or TranslationName is set.
using UnityEngine;

namespace Lean.Localization
{
    /// <summary>A component that shows one phrase (TranslationName) on its object.</summary>
    public abstract class LeanLocalizedBehaviour : MonoBehaviour
    {
        [SerializeField]
        private string translationName;

        /// <summary>The phrase shown; setting it refreshes the component at once.</summary>
        public string TranslationName
        {
            get { return translationName; }
            set
            {
                translationName = value;
                UpdateLocalization();
            }
        }

        /// <summary>Shows the phrase (or the fallback) in the current language.</summary>
        public virtual void UpdateLocalization()
        {
            UpdateTranslation(LeanLocalization.GetTranslation(translationName));
        }

        /// <summary>Puts the phrase on the object; translation is null when the phrase is unknown.</summary>
        public abstract void UpdateTranslation(LeanTranslation translation);

        protected virtual void OnEnable()
        {
            // Removed first so an object enabled twice is not told twice.
            LeanLocalization.OnLocalizationChanged -= UpdateLocalization;
            LeanLocalization.OnLocalizationChanged += UpdateLocalization;
            UpdateLocalization();
        }

        protected virtual void OnDisable()
        {
            LeanLocalization.OnLocalizationChanged -= UpdateLocalization;
        }
    }
}
