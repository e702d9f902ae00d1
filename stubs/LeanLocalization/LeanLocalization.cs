// Stand-in for Lean Localization (Lean.Localization.LeanLocalization): the current language and the
// phrase tables built from the enabled sources (LeanLanguage, LeanPhrase, LeanLanguageCSV).
// GetTranslationText answers in the current language, then the default language, then the given
// fallback, then the key itself. Changing the language or the sources rebuilds the tables and
// refreshes every enabled localized component (OnLocalizationChanged).
//
// Stand-in only: AddLanguage and AddSource build the layout the game expects (Languages/<name> with
// a CSV(<name>) sibling holding that language's LeanLanguageCSV sources).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    /// <summary>Holds the current language; the static side holds the tables every lookup uses.</summary>
    public class LeanLocalization : MonoBehaviour
    {
        /// <summary>The enabled LeanLocalization components; the first one's language is the current one.</summary>
        public static List<LeanLocalization> Instances = new List<LeanLocalization>();

        private static readonly Dictionary<string, LeanLanguage> languages = new Dictionary<string, LeanLanguage>();
        private static readonly Dictionary<string, LeanTranslation> translations = new Dictionary<string, LeanTranslation>();

        /// <summary>The declared languages by name (rebuilt first if the sources changed).</summary>
        public static Dictionary<string, LeanLanguage> CurrentLanguages
        {
            get
            {
                UpdateIfPending();
                return languages;
            }
        }

        /// <summary>Every registered phrase by name (rebuilt first if the sources changed).</summary>
        public static Dictionary<string, LeanTranslation> CurrentTranslations
        {
            get
            {
                UpdateIfPending();
                return translations;
            }
        }

        /// <summary>Raised after the tables were rebuilt (language or sources changed).</summary>
        public static event Action OnLocalizationChanged;

        private static bool pendingUpdate;
        private static bool updating;

        static LeanLocalization()
        {
            // A reset scene (tests) leaves no component behind; the tables go with it.
            EngineLoop.Resetting += ClearAll;
        }

        private static void ClearAll()
        {
            Instances.Clear();
            LeanSource.Instances.Clear();
            LeanLanguage.Instances.Clear();
            languages.Clear();
            translations.Clear();
            OnLocalizationChanged = null;
            pendingUpdate = false;
            updating = false;
        }

        /// <summary>The language used when the current one lacks a phrase.</summary>
        public string DefaultLanguage;

        [SerializeField]
        private string currentLanguage;

        /// <summary>Switches this component's language and refreshes everything at once.</summary>
        public void SetCurrentLanguage(string newLanguage)
        {
            if (currentLanguage == newLanguage)
            {
                return;
            }
            currentLanguage = newLanguage;
            UpdateTranslations();
        }

        /// <summary>Switches every LeanLocalization to the language and refreshes once.</summary>
        public static void SetCurrentLanguageAll(string newLanguage)
        {
            foreach (LeanLocalization instance in Instances)
            {
                instance.currentLanguage = newLanguage;
            }
            UpdateTranslations();
        }

        /// <summary>The phrase of that name, or null.</summary>
        public static LeanTranslation GetTranslation(string name)
        {
            UpdateIfPending();
            if (name != null && translations.TryGetValue(name, out LeanTranslation translation))
            {
                return translation;
            }
            return null;
        }

        /// <summary>
        /// The text of the phrase in the current language (or the default one); when there is none,
        /// the fallback, or the name itself when no fallback is given. dontLocalizeEditor only
        /// matters in the Unity editor.
        /// </summary>
        public static string GetTranslationText(string name, string fallback = null, bool dontLocalizeEditor = false)
        {
            LeanTranslation translation = GetTranslation(name);
            if (translation != null && translation.Data is string text)
            {
                return text;
            }
            return fallback ?? name;
        }

        /// <summary>The object (sprite, clip...) of the phrase, or the fallback.</summary>
        public static T GetTranslationObject<T>(string name, T fallback = null) where T : UnityEngine.Object
        {
            LeanTranslation translation = GetTranslation(name);
            if (translation != null && translation.Data is T obj && obj != null)
            {
                return obj;
            }
            return fallback;
        }

        /// <summary>Asks for a rebuild before the next lookup (or at the next frame).</summary>
        public static void DelayUpdateTranslations()
        {
            pendingUpdate = true;
        }

        /// <summary>Rebuilds the languages and phrases from the enabled sources now, then raises OnLocalizationChanged.</summary>
        public static void UpdateTranslations()
        {
            if (updating)
            {
                pendingUpdate = true;
                return;
            }
            updating = true;
            try
            {
                pendingUpdate = false;
                languages.Clear();
                translations.Clear();
                foreach (LeanLanguage language in LeanLanguage.Instances.ToArray())
                {
                    languages[language.name] = language;
                }
                string primary = null;
                string fallbackLanguage = null;
                if (Instances.Count > 0)
                {
                    primary = Instances[0].currentLanguage;
                    fallbackLanguage = Instances[0].DefaultLanguage;
                }
                if (string.IsNullOrEmpty(primary))
                {
                    primary = FirstLanguage(fallbackLanguage);
                }
                foreach (LeanSource source in LeanSource.Instances.ToArray())
                {
                    if (source != null)
                    {
                        source.Register(primary, fallbackLanguage);
                    }
                }
            }
            finally
            {
                updating = false;
            }
            OnLocalizationChanged?.Invoke();
        }

        /// <summary>Called by the sources: records a phrase of a language and, for the current or default language, its value.</summary>
        public static void RegisterTranslation(string name, string language, object data, UnityEngine.Object owner,
            string primaryLanguage, string defaultLanguage)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            if (!translations.TryGetValue(name, out LeanTranslation translation))
            {
                translation = new LeanTranslation(name);
                translations[name] = translation;
            }
            translation.Entries.Add(new LeanTranslation.Entry(language, owner));
            if (language == primaryLanguage)
            {
                translation.Data = data;
                translation.Primary = true;
            }
            else if (!translation.Primary && language == defaultLanguage)
            {
                translation.Data = data;
            }
        }

        /// <summary>
        /// Stand-in only: declares a language as the scene would, under Languages/&lt;name&gt;,
        /// with an empty CSV(&lt;name&gt;) sibling for its sources.
        /// </summary>
        public LeanLanguage AddLanguage(string languageName, params string[] cultures)
        {
            Transform languages = Child(transform, "Languages");
            Child(languages, "CSV(" + languageName + ")");
            Transform existing = FindChild(languages, languageName);
            LeanLanguage language = existing != null ? existing.GetComponent<LeanLanguage>() : null;
            if (language == null)
            {
                GameObject go = existing != null ? existing.gameObject : new GameObject(languageName);
                go.transform.SetParent(languages, false);
                language = go.AddComponent<LeanLanguage>();
            }
            if (cultures != null)
            {
                language.Cultures.AddRange(cultures);
            }
            return language;
        }

        /// <summary>
        /// Stand-in only: adds a text asset of phrases for a language, as a LeanLanguageCSV under
        /// Languages/CSV(&lt;language&gt;) (the language is declared too if it was not).
        /// </summary>
        public LeanLanguageCSV AddSource(string languageName, TextAsset source,
            LeanLanguageCSV.FormatType format = LeanLanguageCSV.FormatType.RawCSV)
        {
            AddLanguage(languageName);
            Transform holder = Child(Child(transform, "Languages"), "CSV(" + languageName + ")");
            GameObject go = new GameObject(source != null && !string.IsNullOrEmpty(source.name) ? source.name : languageName);
            go.transform.SetParent(holder, false);
            LeanLanguageCSV csv = go.AddComponent<LeanLanguageCSV>();
            csv.Format = format;
            csv.Source = source;
            csv.Language = languageName;
            csv.LoadFromSource();
            DelayUpdateTranslations();
            return csv;
        }

        protected virtual void OnEnable()
        {
            Instances.Add(this);
            UpdateTranslations();
        }

        protected virtual void OnDisable()
        {
            Instances.Remove(this);
            UpdateTranslations();
        }

        protected virtual void Update()
        {
            UpdateIfPending();
        }

        private static void UpdateIfPending()
        {
            if (pendingUpdate && !updating)
            {
                UpdateTranslations();
            }
        }

        /// <summary>The default language if given, else the first declared one, else the first a CSV names.</summary>
        private static string FirstLanguage(string defaultLanguage)
        {
            if (!string.IsNullOrEmpty(defaultLanguage))
            {
                return defaultLanguage;
            }
            foreach (string name in languages.Keys)
            {
                return name;
            }
            foreach (LeanSource source in LeanSource.Instances)
            {
                if (source is LeanLanguageCSV csv && !string.IsNullOrEmpty(csv.Language))
                {
                    return csv.Language;
                }
            }
            return null;
        }

        private static Transform FindChild(Transform parent, string childName)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        private static Transform Child(Transform parent, string childName)
        {
            Transform child = FindChild(parent, childName);
            if (child == null)
            {
                GameObject go = new GameObject(childName);
                go.transform.SetParent(parent, false);
                child = go.transform;
            }
            return child;
        }
    }
}
