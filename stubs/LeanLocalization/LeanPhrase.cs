// Stand-in for Lean Localization (Lean.Localization.LeanPhrase): one phrase, named after its
// GameObject, with a text or an object per language.
using System;
using System.Collections.Generic;

namespace Lean.Localization
{
    /// <summary>A phrase (named after its GameObject) with one entry per language.</summary>
    public class LeanPhrase : LeanSource
    {
        /// <summary>The phrase in one language: a text, or an object such as a sprite.</summary>
        [Serializable]
        public class Entry
        {
            public string Language;
            public string Text;
            public UnityEngine.Object Object;
        }

        public List<Entry> Entries = new List<Entry>();

        public override void Register(string primaryLanguage, string defaultLanguage)
        {
            foreach (Entry entry in Entries)
            {
                object data = entry.Object != null ? entry.Object : (object)entry.Text;
                LeanLocalization.RegisterTranslation(name, entry.Language, data, this, primaryLanguage, defaultLanguage);
            }
        }
    }
}
