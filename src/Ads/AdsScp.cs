using System;
using home;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ads
{
    /// <summary>
    /// Video and banner ads. Videos go through the UNITY network, whose table has a placement for
    /// every mode; banners through ADMOB, the only network with banner rows. The ids come from
    /// AdsConfScp.
    /// </summary>
    public static class AdsScp
    {
        public enum AdsType
        {
            UNITY, ADMOB
        }

        public enum AdsVideoType
        {
            PLAYGAME
        }

        public enum AdsVideoRewardType
        {
            UNDO, TOOLS, RELIVE
        }

        public enum AdsBannerType
        {
            PLAYGAME
        }

        // Seconds that must pass between two interstitial videos.
        private const int videoAdsInterval = 180;

        private static AppEntryScp.Platform GetPlatform()
        {
            string saved = PlayerPrefs.GetString("platform");
            return Enum.IsDefined(typeof(AppEntryScp.Platform), saved) ? (AppEntryScp.Platform)Enum.Parse(typeof(AppEntryScp.Platform), saved) : AppEntryScp.Platform.ANDROID;
        }

        private static bool Ready(AdsType adsType, GameStarterScp.GAME game, string placementId)
        {
            string gameId = AdsConfScp.GetAdsGameId(adsType, GetPlatform(), game);
            if (gameId == null || placementId == null)
            {
                return false;
            }
            Advertisement.Initialize(gameId);
            return Advertisement.IsReady(placementId);
        }

        /// <summary>
        /// True once the interval since the last video has passed.
        /// </summary>
        public static bool CanShowVideoAds()
        {
            return StatisticScp.GetAdsTimeInterval() >= videoAdsInterval;
        }

        public static void ShowVideoAds(GameStarterScp.GAMEMODE gameMode, Action onFinish = null, Action onFail = null)
        {
            GameStarterScp.GAME game = GameStarterScp.GetGame(gameMode);
            string placementId = AdsConfScp.GetAdsVideoPlacementId(AdsType.UNITY, GetPlatform(), AdsVideoType.PLAYGAME, game, gameMode);
            if (!Ready(AdsType.UNITY, game, placementId))
            {
                if (onFail != null)
                {
                    onFail();
                }
                return;
            }
            StatisticScp.RecordAdsTime();
            Advertisement.Show(placementId, result => Finish(result, onFinish, onFail));
        }

        /// <summary>
        /// True only when an ad is shown, and onFinish follows when it is watched to the end; on
        /// false the caller gives the reward itself.
        /// </summary>
        public static bool ShowVideoRewardAds(AdsVideoRewardType rewardType, GameStarterScp.GAMEMODE gameMode, Action onFinish, Action onFail = null)
        {
            GameStarterScp.GAME game = GameStarterScp.GetGame(gameMode);
            string placementId = AdsConfScp.GetAdsVideoRewardPlacementId(AdsType.UNITY, GetPlatform(), rewardType, game, gameMode);
            if (!Ready(AdsType.UNITY, game, placementId))
            {
                return false;
            }
            StatisticScp.RecordAdsTime();
            Advertisement.Show(placementId, result => Finish(result, onFinish, onFail));
            return true;
        }

        private static void Finish(ShowResult result, Action onFinish, Action onFail)
        {
            Action handler = result == ShowResult.Finished ? onFinish : onFail;
            if (handler != null)
            {
                handler();
            }
        }

        public static void ShowBannerAds(GameStarterScp.GAMEMODE gameMode, Action onLoaded = null, Action onFail = null)
        {
            GameStarterScp.GAME game = GameStarterScp.GetGame(gameMode);
            string placementId = AdsConfScp.GetAdsBannerPlacementId(AdsType.ADMOB, GetPlatform(), AdsBannerType.PLAYGAME, game, gameMode);
            Action handler = Ready(AdsType.ADMOB, game, placementId) && Advertisement.ShowBanner(placementId) ? onLoaded : onFail;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
