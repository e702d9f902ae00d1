// Stand-in for Lean Localization (Lean.Localization.LeanLanguageCSV): the phrases of one language
// read from a text asset. Two layouts are read:
//   RawCSV   - one phrase a line: key;"text"   (the layout ModStoragePanel writes; the quotes are
//              optional, "" inside them is one quote)
//   KeyValue - one phrase a line: key = text   (Separator; lines starting with Comment are skipped)
// In both, a literal \n in the text is a line break.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    /// <summary>Registers the phrases of a text asset for one language.</summary>
    public class LeanLanguageCSV : LeanSource
    {
        public enum FormatType
        {
            /// <summary>key = text, one a line.</summary>
            KeyValue,
            /// <summary>key;"text", one a line.</summary>
            RawCSV
        }

        public enum CacheType
        {
            /// <summary>Read the asset when first needed and keep the phrases.</summary>
            LazyLoad,
            /// <summary>Keep nothing: read the asset again each time the phrases are registered.</summary>
            None
        }

        /// <summary>The text asset holding the phrases.</summary>
        public TextAsset Source;

        /// <summary>The language of every phrase in Source.</summary>
        public string Language;

        public FormatType Format = FormatType.RawCSV;

        public CacheType Cache = CacheType.LazyLoad;

        /// <summary>Between key and text in the KeyValue layout.</summary>
        public string Separator = " = ";

        /// <summary>Lines starting with this are skipped in the KeyValue layout.</summary>
        public string Comment = "//";

        private readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
        private bool loaded;

        /// <summary>Reads the phrases from Source now.</summary>
        public void LoadFromSource()
        {
            entries.Clear();
            loaded = true;
            if (Source == null)
            {
                return;
            }
            string[] lines = Source.text.Split('\n');
            foreach (string rawLine in lines)
            {
                string line = rawLine.TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string key;
                string text;
                if (Format == FormatType.RawCSV)
                {
                    if (!SplitRaw(line, out key, out text))
                    {
                        continue;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Comment) && line.TrimStart().StartsWith(Comment, StringComparison.Ordinal))
                    {
                        continue;
                    }
                    string separator = string.IsNullOrEmpty(Separator) ? "=" : Separator;
                    int at = line.IndexOf(separator, StringComparison.Ordinal);
                    if (at < 0)
                    {
                        continue;
                    }
                    key = line.Substring(0, at).Trim();
                    text = line.Substring(at + separator.Length);
                }
                if (key.Length == 0)
                {
                    continue;
                }
                entries.Add(new KeyValuePair<string, string>(key, text.Replace("\\n", "\n")));
            }
        }

        /// <summary>Splits key;"text" (quotes optional; "" inside quotes is one quote).</summary>
        private static bool SplitRaw(string line, out string key, out string text)
        {
            int at = line.IndexOf(';');
            if (at < 0)
            {
                key = null;
                text = null;
                return false;
            }
            key = line.Substring(0, at).Trim();
            text = line.Substring(at + 1).Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
            }
            return true;
        }

        public override void Register(string primaryLanguage, string defaultLanguage)
        {
            if (!loaded || Cache == CacheType.None)
            {
                LoadFromSource();
            }
            foreach (KeyValuePair<string, string> entry in entries)
            {
                LeanLocalization.RegisterTranslation(entry.Key, Language, entry.Value, this, primaryLanguage, defaultLanguage);
            }
            if (Cache == CacheType.None)
            {
                entries.Clear();
                loaded = false;
            }
        }
    }
}
