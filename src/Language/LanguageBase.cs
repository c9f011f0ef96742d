using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Language
{
    /// <summary>
    /// The texts and images of each language. They ship as tab-separated files in
    /// StreamingAssets/Language, one entry a line: "place[|key]", then the Chinese and the English
    /// value. The place is the end of an object's path in the hierarchy (for example
    /// "ReturnButton/Text"), so the same key can mean different things on different objects; the
    /// longest place that matches wins. Image values are paths under Resources.
    /// </summary>
    public static class LanguageBase
    {
        public enum LanguageType
        {
            CH, EN
        }

        private static Dictionary<string, string[]> entries;

        public static LanguageType GetLanguage()
        {
            string saved = PlayerPrefs.GetString("language_type");
            return Enum.IsDefined(typeof(LanguageType), saved) ? (LanguageType)Enum.Parse(typeof(LanguageType), saved) : LanguageType.CH;
        }

        public static IEnumerable<LanguageType> LanguageTypeIter()
        {
            foreach (LanguageType t in Enum.GetValues(typeof(LanguageType)))
            {
                yield return t;
            }
        }

        public static string GetLanguageName(LanguageType type)
        {
            return type == LanguageType.CH ? "中文" : "English";
        }

        public static void SaveLanguage(LanguageType type)
        {
            PlayerPrefs.SetString("language_type", type.ToString());
        }

        private static Dictionary<string, string[]> Entries
        {
            get
            {
                if (entries == null)
                {
                    entries = new Dictionary<string, string[]>();
                    string dir = Path.Combine(Application.streamingAssetsPath, "Language");
                    foreach (string file in Directory.GetFiles(dir, "*.txt"))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length >= 3 && !line.StartsWith("//"))
                            {
                                entries[parts[0]] = new string[] { parts[1], parts[2] };
                            }
                        }
                    }
                }
                return entries;
            }
        }

        /// <summary>
        /// The value of the entry for this object and key in the current language, or null.
        /// </summary>
        public static string GetValue(Transform t, string key)
        {
            List<string> names = new List<string>();
            for (Transform p = t; p != null; p = p.parent)
            {
                names.Insert(0, p.name);
            }
            string suffix = string.IsNullOrEmpty(key) ? "" : "|" + key;
            for (int i = 0; i < names.Count; i++)
            {
                string[] values;
                if (Entries.TryGetValue(string.Join("/", names.GetRange(i, names.Count - i).ToArray()) + suffix, out values))
                {
                    return values[(int)GetLanguage()];
                }
            }
            Debug.LogWarning(string.Format("Language entry [{0}{1}] not found.", t.name, suffix));
            return null;
        }

        public static void SetLanguage_Text(this Transform t, string key = null, params object[] args)
        {
            string value = GetValue(t, key);
            if (value != null)
            {
                t.GetComponent<Text>().text = args.Length > 0 ? string.Format(value, args) : value;
            }
        }

        public static void SetLanguage_Image(this Transform t, string key = null)
        {
            string value = GetValue(t, key);
            if (value != null)
            {
                t.GetComponent<Image>().sprite = (Sprite)Resources.Load(value, typeof(Sprite));
            }
        }

        public static void SetLanguage_RawImage(this Transform t, string key = null)
        {
            string value = GetValue(t, key);
            if (value != null)
            {
                t.GetComponent<RawImage>().texture = (Texture)Resources.Load(value);
            }
        }
    }
}
