/*
 * Translates text keys through the table that ships with the game as Resources/Localization.txt:
 * one "key=value" per line (the key ends at the first '='; blank lines and lines starting with '#'
 * are skipped). The table is read on the first lookup. A key with no entry is returned unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// String extensions that look a key up in the game's text table.
    /// </summary>
    public static class StringExtension
    {
        private const string TableName = "Localization";

        private static Dictionary<string, string> _table;

        /// <summary>
        /// The text for the key, or the key itself when the table has no entry for it.
        /// </summary>
        public static string Translate(this string key)
        {
            if (string.IsNullOrEmpty(key))
                return key;

            if (_table == null)
                _table = LoadTable();

            string value;
            return _table.TryGetValue(key, out value) ? value : key;
        }

        /// <summary>
        /// The translation spaced out by TextDecorator.Decorate, as the UI labels show it.
        /// </summary>
        public static string TranslateAndDecorate(this string key)
        {
            return key.Translate().Decorate();
        }

        private static Dictionary<string, string> LoadTable()
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(TableName);
            if (asset == null)
            {
                Debug.LogWarningFormat("Localization: no text table \"{0}\" in Resources; keys are shown as they are", TableName);
                return table;
            }

            string[] lines = asset.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                int separator = line.IndexOf('=');
                if (line.StartsWith("#") || separator <= 0)
                    continue;

                table[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return table;
        }
    }
}
