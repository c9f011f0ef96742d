/*
 * Drives one rating panel through static methods, using the instance registered in Awake. ShowRate
 * stores a callback, reads the platform from PlayerPrefs and checks counters in StatisticScp. If
 * they allow it, it starts the Appirater in-app prompt on iOS or activates this panel on Android.
 * The yes and no buttons on the panel record the outcome, close the panel through OffRate and then
 * invoke the stored callback. OnEnable localizes the panel's texts each time the panel is
 * activated.
 */
using UnityEngine;
using UnityEngine.UI;
using Sudoku;
using Language;
using System;

namespace Rate
{
    using Platform = home.AppEntryScp.Platform;
    using StatisticScp = home.StatisticScp;

    public class RateScp : MonoBehaviour {
		public delegate void RateShowHandler();//Rate标签出现时执行的函数
		public enum Channel{
			GOOGLEPLAY,//google play
			TAPTAP,//TAP TAP
		}
		public static string outerRateUrl_gooleplay = "https://play.google.com/store/apps/details?id={0}";
		public static string outerRateUrl_taptap = "https://www.taptap.com/app/154373";

        /// <summary>
        /// GetRateTimeInterval must exceed this value, 3600 * 24 = 86400, before either prompt can
        /// show.
        /// </summary>
        private const int showInterval = 3600 * 24;//显示间隔24h

        /// <summary>
        /// Set by Awake. The static Show and Off methods use it, so an instance must have awakened
        /// before they are called.
        /// </summary>
        private static RateScp rateScp;
        /// <summary>
        /// Stored by ShowRate and invoked by the yes and no buttons after they close the panel.
        /// </summary>
        public static RateShowHandler rateShowHandler;

        // Use this for initialization
        void Awake()
        {
            Init(this);
            // The panel starts hidden and is activated only by ShowOuterRate.
            gameObject.SetActive(false);
        }
        void OnEnable()
        {
            Text titleText = transform.Find("Title").GetComponent<Text>();
            Text infoText = transform.Find("Info").GetComponent<Text>();
            RateYesScp rateYesScp = transform.Find("Yes").GetComponent<RateYesScp>();
            RateNoScp rateNoScp = transform.Find("No").GetComponent<RateNoScp>();

            LanguageBase.SetLanguage_Text(titleText.transform);
            LanguageBase.SetLanguage_Text(infoText.transform);
            LanguageBase.SetLanguage_Text(rateYesScp.transform.Find("Text"));
            LanguageBase.SetLanguage_Text(rateNoScp.transform.Find("Text"));
        }
        //==================static variable & function=================//
        private static void Init(RateScp _rateScp)
        {
            rateScp = _rateScp;
        }
        public static string GetOuterUrl(string id)
        {
            // Fills the store-page template with the given application id.
            return string.Format(outerRateUrl_gooleplay, id);
        }
        public static bool CanShowInnerRate()
        {
            int rateInnerCount = StatisticScp.GetRateInner();
            // Up to four in-app prompts are allowed: counts 0 through 3 pass, and 4 or more fail.
            if (rateInnerCount > 3) {
                return false;
            }
            int rateTimeInterval = StatisticScp.GetRateTimeInterval();
            if (rateTimeInterval > showInterval)
            {
                return true;
            }
            return false;
        }
        public static bool CanShowOuterRate()
        {
            int rateOuterCount = StatisticScp.GetRateOuter();
            // Unlike CanvasRateScp.IsTimeToShow, this checks only the store-visit count, not the
            // comment count.
            if (rateOuterCount > 0)
            {
                return false;
            }
            int rateTimeInterval = StatisticScp.GetRateTimeInterval();
            if (rateTimeInterval > showInterval)
            {
                return true;
            }
            return false;
        }
        //启动rate
        public static bool ShowRate(RateShowHandler handler)
        {
            rateShowHandler = handler;//弹出界面时应执行的响应函数

            //确定平台
            Platform platform = (Platform)Enum.Parse(typeof(Platform), PlayerPrefs.GetString("platform"));
            //数据是否已经准备好
            if (platform == Platform.IOS && CanShowInnerRate())
            {
                // On iOS the callback runs here, before the in-app prompt starts. On Android it is
                // left to the panel's buttons.
                handler.Invoke();
                return ShowInnerRate();
            }
            else if (platform == Platform.ANDROID && CanShowOuterRate())
            {
                return ShowOuterRate();
            }
            // false means nothing was shown: the platform is neither iOS nor Android, or the
            // counters or interval do not allow a prompt.
            return false;
        }
        //Rate关闭
        public static void OffRate()
        {
            OffOuterRate();
        }
        //展示like图标
        private static bool ShowOuterRate()
        {
            // The prompt time is recorded when the panel opens, not when it closes.
            StatisticScp.RecordRateTime();
            rateScp.gameObject.SetActive(true);
            return true;
        }
        private static void OffOuterRate()
        {
            rateScp.gameObject.SetActive(false);
        }
        //展示应用内评分
        private static bool ShowInnerRate()
        {
            string appId = PlayerPrefs.GetString("app_id");
            // These are the same values as the constants in CanvasRateScp, passed unchanged to
            // Init.
            int daysUntilPrompt = 0;
            int usesUntilPrompt = 0;
            int significantEventsUntilPrompt = -1;
            int timeBeforeReminding = 2;
            bool debug = false;
            try
            {
                Appirater.Appirater.Init(appId, daysUntilPrompt, usesUntilPrompt, significantEventsUntilPrompt, timeBeforeReminding, debug);
                StatisticScp.RecordRateTime();
                StatisticScp.RecordRateInner();
            }
            catch
            {
                // On failure, neither the time nor the inner count is recorded, and ShowRate
                // returns false to its caller.
                Debug.LogWarning("Appirater.Init wrong.");
                return false;
            }
            return true;
        }
        private static void OffInnerRate()
        {

        }
    }
}
