// Stand-in for Lean Localization (Lean.Localization.LeanLocalizedTMP_Dropdown): fills the TMP_Dropdown
// of its object with its options, each a phrase (text and optional sprite) in the current language,
// when enabled and whenever the language or the sources change.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Lean.Localization
{
    /// <summary>Keeps the options of this object's TMP_Dropdown in the current language.</summary>
    [RequireComponent(typeof(TMP_Dropdown))]
    public class LeanLocalizedTMP_Dropdown : LeanLocalizedBehaviour
    {
        /// <summary>One dropdown option: the phrases of its text and sprite, with fallbacks.</summary>
        [Serializable]
        public class Option
        {
            public string StringTranslationName;
            public string SpriteTranslationName;
            public string FallbackText;
            public Sprite FallbackSprite;
        }

        public List<Option> Options = new List<Option>();

        /// <summary>Rebuilds the dropdown's options (the selected index is kept).</summary>
        public override void UpdateLocalization()
        {
            TMP_Dropdown dropdown = GetComponent<TMP_Dropdown>();
            if (dropdown == null || Options == null)
            {
                return;
            }
            List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
            foreach (Option option in Options)
            {
                string text = string.IsNullOrEmpty(option.StringTranslationName)
                    ? option.FallbackText
                    : LeanLocalization.GetTranslationText(option.StringTranslationName, option.FallbackText);
                Sprite sprite = string.IsNullOrEmpty(option.SpriteTranslationName)
                    ? option.FallbackSprite
                    : LeanLocalization.GetTranslationObject(option.SpriteTranslationName, option.FallbackSprite);
                list.Add(new TMP_Dropdown.OptionData(text, sprite));
            }
            dropdown.options = list;
            dropdown.RefreshShownValue();
        }

        /// <summary>Not used: each option has its own phrases.</summary>
        public override void UpdateTranslation(LeanTranslation translation)
        {
        }
    }
}
