/*
 * Runs a rating prompt built from three panels under this canvas: a like panel, a comment panel
 * and a comment-confirm panel. Start localizes their texts and hides all three. ShowRate checks
 * IsTimeToShow against counters kept in StatisticScp and records the prompt time. On iOS it then
 * starts the Appirater in-app prompt, and on Android it shows the like panel. The like, skip,
 * comment, sure and confirm button scripts record their outcome in StatisticScp and call back into
 * this component to move between panels or close them.
 */
using UnityEngine;
using UnityEngine.UI;
using Sudoku;
using DateTime = System.DateTime;
using Language;
using System;

namespace Rate
{
    using GAMEMODE = home.GameStarterScp.GAMEMODE;
    using AppEntryScp = home.AppEntryScp;
    using StatisticScp = home.StatisticScp;

    public class CanvasRateScp : MonoBehaviour
    {
        /// <summary>
        /// These four values and debug are passed unchanged to Appirater.Init in ShowInnerRate.
        /// </summary>
        public const int daysUntilPrompt = 0;   // 安装多少天后第一次弹出 
        public const int usesUntilPrompt = 0;   // 打开应用多少次后弹出 
        public const int significantEventsUntilPrompt = -1; // 多少次负面（或没有意义）的事件发生才会弹出 
        public const int timeBeforeReminding = 2;   // 用户点击稍后評價，下次请求弹窗的时间间隔天数为 
        public const bool debug = false;    // true为关闭cache，强行触发弹窗口（上线前设置成false）

        //----------
        private Transform uiCamera;
        private Transform likeImage;
        private Transform commentImage;
        private Transform commentConfirmImage;

        // Use this for initialization
        void Start()
        {
            uiCamera = GameObject.Find("UICamera").transform;
            likeImage = transform.Find("LikeImage");
            commentImage = transform.Find("CommentImage");
            commentConfirmImage = transform.Find("CommentConfirmImage");
            //--------------------//
            LanguageBase.SetLanguage_Text(likeImage.Find("Title"));
            LanguageBase.SetLanguage_Text(likeImage.Find("Info"));
            LanguageBase.SetLanguage_Text(likeImage.Find("LikeButton").Find("Text"));
            LanguageBase.SetLanguage_Text(likeImage.Find("SkipButton").Find("Text"));
            LanguageBase.SetLanguage_Text(likeImage.Find("CommentButton").Find("Text"));
            LanguageBase.SetLanguage_Text(likeImage.Find("Text"));

            LanguageBase.SetLanguage_Text(commentImage.Find("CommentInputField").Find("Placeholder"));
            LanguageBase.SetLanguage_Text(commentImage.Find("CommentSureButton").Find("Text"));

            LanguageBase.SetLanguage_Text(commentConfirmImage.Find("Text"));
            LanguageBase.SetLanguage_Text(commentConfirmImage.Find("CommentConfirmButton").Find("Text"));
            //--------------------//
            likeImage.gameObject.SetActive(false);
            commentImage.gameObject.SetActive(false);
            commentConfirmImage.gameObject.SetActive(false);
        }

        //通过接口 展示评分界面
        public void ShowRate()
        {
            if (IsTimeToShow())
            {
                // The "platform" string in PlayerPrefs must name an AppEntryScp.Platform member,
                // or Enum.Parse throws.
                AppEntryScp.Platform platform = (AppEntryScp.Platform)Enum.Parse(typeof(AppEntryScp.Platform), PlayerPrefs.GetString("platform"));
                // The prompt time is recorded before either prompt is shown, so it is kept even if
                // the in-app prompt then fails.
                StatisticScp.RecordRateTime();
                if (platform == AppEntryScp.Platform.IOS)
                {
                    ShowInnerRate();
                }
                else if (platform == AppEntryScp.Platform.ANDROID)
                {
                    ShowOuterRate();
                }
            }
        }
        /// <summary>
        /// Decides from StatisticScp counters whether a prompt may appear. On both platforms
        /// GetRateTimeInterval must also exceed 3600 * 24 = 86400.
        /// </summary>
        public bool IsTimeToShow()
        {
            AppEntryScp.Platform platform = (AppEntryScp.Platform)Enum.Parse(typeof(AppEntryScp.Platform), PlayerPrefs.GetString("platform"));
            if (platform == AppEntryScp.Platform.IOS)
            {
                int rateInnerCount = StatisticScp.GetRateInner();
                // iOS allows the in-app prompt while its count is 0 to 3; a count of 4 or more
                // blocks it.
                if (rateInnerCount > 3) {
                    return false;
                }
                int rateTimeInterval = StatisticScp.GetRateTimeInterval();
                int time24h = 3600 * 24;
                if (rateTimeInterval > time24h)
                {
                    return true;
                }
            }
            else if (platform == AppEntryScp.Platform.ANDROID)
            {
                int rateOuterCount = StatisticScp.GetRateOuter();
                int commentCount = StatisticScp.GetComment();
                // On Android, a single recorded store visit or comment blocks the prompt, whatever
                // the interval.
                if (rateOuterCount > 0 || commentCount > 0) {
                    return false;
                }
                int rateTimeInterval = StatisticScp.GetRateTimeInterval();
                int time24h = 3600 * 24;
                if (rateTimeInterval > time24h)
                {
                    return true;
                }
            }
            // Any other platform, or an interval of 86400 or less, gives false.
            return false;
        }
        /// <summary>
        /// Only the like panel is shown here; its buttons open the comment panels later.
        /// </summary>
        private void ShowOuterRate()
        {
            likeImage.gameObject.SetActive(true);
        }
        //关闭likeImage
        public void OffOuterRate()
        {
            // Called by the like, skip and comment-confirm buttons to close the prompt.
            likeImage.gameObject.SetActive(false);
        }
        //展示应用内评分
        private void ShowInnerRate()
        {
            string appId = PlayerPrefs.GetString("app_id");
            try
            {
                // An exception from Init is caught and logged, and RecordRateInner is then
                // skipped, so a failed attempt does not count toward the iOS limit.
                Appirater.Appirater.Init(appId, daysUntilPrompt, usesUntilPrompt, significantEventsUntilPrompt, timeBeforeReminding, debug);
                StatisticScp.RecordRateInner();
            }
            catch
            {
                Debug.LogWarning("Appirater.Init wrong.");
            }
        }
        //显示comment图标
        public void ShowComment()
        {
            // Opened by the comment button; the sure button then hides this panel and opens the
            // confirm panel.
            commentImage.gameObject.SetActive(true);
        }
        //显示commentConfirm图标
        public void ShowCommentConfirm()
        {
            commentConfirmImage.gameObject.SetActive(true);
        }
    }
}
