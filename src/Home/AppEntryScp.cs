using System.Globalization;
using UnityEngine;
using Language;

namespace home
{
    /// <summary>
    /// Entry script of the home scene. AwakeInit is also called by each game's own entry, so a
    /// game scene opened first finds the same prefs.
    /// </summary>
    public class AppEntryScp : MonoBehaviour
    {
        public enum Platform
        {
            IOS, ANDROID
        }

        public enum ScreenScale
        {
            SMALL, RECT
        }

        public const string homeScene = "Home";

        void Awake()
        {
            AwakeInit();
        }

        /// <summary>
        /// Writes, only where they are absent, the prefs that the scripts read and nothing else
        /// writes, then loads the statistics, so that a game's first Save keeps what earlier runs
        /// recorded.
        /// </summary>
        public static void AwakeInit()
        {
            SetDefault("platform", Platform.ANDROID.ToString());
            // The design is 9:16; a wider screen is SMALL.
            ScreenScale scale = (float)Screen.width / Screen.height > 9f / 16f ? ScreenScale.SMALL : ScreenScale.RECT;
            SetDefault("screen_scale", scale.ToString());
            LanguageBase.LanguageType languageType = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? LanguageBase.LanguageType.CH : LanguageBase.LanguageType.EN;
            SetDefault("language_type", languageType.ToString());
            SetDefault("app_id", Application.identifier);
            SetDefault("home_scene", homeScene);
            SetDefault("audio_switch", "True");
            StatisticScp.Load();
        }

        private static void SetDefault(string key, string value)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetString(key, value);
            }
        }
    }
}
