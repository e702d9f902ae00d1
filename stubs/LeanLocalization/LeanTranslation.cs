// Stand-in for Lean Localization (Lean.Localization.LeanTranslation): one phrase name and its value
// in the current language, with the languages that have it.
using System.Collections.Generic;

namespace Lean.Localization
{
    /// <summary>A phrase as registered: its current value (Data) and which sources and languages have it.</summary>
    public class LeanTranslation
    {
        /// <summary>One registration: a language that has this phrase, and the source that gave it.</summary>
        public struct Entry
        {
            public string Language;
            public UnityEngine.Object Owner;

            public Entry(string language, UnityEngine.Object owner)
            {
                Language = language;
                Owner = owner;
            }
        }

        public LeanTranslation(string name)
        {
            Name = name;
        }

        /// <summary>The phrase name (the key).</summary>
        public string Name { get; }

        /// <summary>The value: a string for text, an Object for assets; null when neither the current nor the default language has it.</summary>
        public object Data;

        /// <summary>True when Data comes from the current language (false: from the default language).</summary>
        public bool Primary;

        /// <summary>Every language registration of this phrase, current language or not.</summary>
        public List<Entry> Entries = new List<Entry>();
    }
}
