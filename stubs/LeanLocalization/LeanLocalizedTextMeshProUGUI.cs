// Stand-in for Lean Localization (Lean.Localization.LeanLocalizedTextMeshProUGUI): puts its phrase on
// the TextMeshProUGUI of its object when enabled, when TranslationName is set and when the language
// or the sources change.
using TMPro;
using UnityEngine;

namespace Lean.Localization
{
    /// <summary>Shows the phrase TranslationName on this object's TextMeshProUGUI.</summary>
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LeanLocalizedTextMeshProUGUI : LeanLocalizedBehaviour
    {
        /// <summary>Shown when the phrase is unknown (empty: the phrase name itself).</summary>
        public string FallbackText;

        public override void UpdateTranslation(LeanTranslation translation)
        {
            TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
            if (text == null)
            {
                return;
            }
            if (translation != null && translation.Data is string value)
            {
                text.text = value;
            }
            else if (!string.IsNullOrEmpty(FallbackText))
            {
                text.text = FallbackText;
            }
            else if (!string.IsNullOrEmpty(TranslationName))
            {
                text.text = TranslationName;
            }
        }
    }
}
