/*
 * Resolves ad configuration strings (the game id, the video, rewarded video and banner placement
 * ids) from an ad network, platform, game or game mode and ad kind. Four static tables are filled
 * when the type initializes, each keyed by strings from GetKey, which joins its non-null arguments
 * with "|". Every public lookup builds a key in the same shape as the entries of its table and
 * returns the stored value, or logs a warning and returns null. UNITY placement keys leave the
 * platform out while ADMOB keys include it, so each lookup branches on the ad type to pick the
 * matching key shape.
 */
using Ads;
using home;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ads
{
    /// <summary>
    /// Stateless static lookup class; the four tables are private and only read after type
    /// initialization, so all behaviour comes from the key shapes below.
    /// </summary>
    public class AdsConfScp
    {
        /// <summary>
        /// Game ids keyed as type|platform|game, for example GetKey(UNITY, IOS, JUNQI) gives
        /// "UNITY|IOS|JUNQI" because enum values render by member name. The collection initializer
        /// calls Add, so a repeated key throws during type initialization and breaks every member
        /// of the class; values may repeat freely.
        /// </summary>
        private static Dictionary<string, string> adsGameIdDict = new Dictionary<string, string>
        {
            { GetKey(AdsScp.AdsType.UNITY, AppEntryScp.Platform.IOS, GameStarterScp.GAME.JUNQI), "UNITY_GAME_ID_JUNQI_IOS" },
            { GetKey(AdsScp.AdsType.UNITY, AppEntryScp.Platform.ANDROID, GameStarterScp.GAME.JUNQI), "UNITY_GAME_ID_JUNQI_ANDROID" },
            { GetKey(AdsScp.AdsType.UNITY, AppEntryScp.Platform.IOS, GameStarterScp.GAME.CUBECLEAR), "UNITY_GAME_ID_CUBECLEAR_IOS" },
            { GetKey(AdsScp.AdsType.UNITY, AppEntryScp.Platform.ANDROID, GameStarterScp.GAME.CUBECLEAR), "UNITY_GAME_ID_CUBECLEAR_ANDROID" },
            { GetKey(AdsScp.AdsType.UNITY, AppEntryScp.Platform.IOS, GameStarterScp.GAME.SUDOKU), "UNITY_GAME_ID_SUDOKU_IOS" },
            { GetKey(AdsScp.AdsType.UNITY, AppEntryScp.Platform.ANDROID, GameStarterScp.GAME.SUDOKU), "UNITY_GAME_ID_SUDOKU_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, GameStarterScp.GAME.SUDOKU), "ADMOB_APP_ID_SUDOKU_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, GameStarterScp.GAME.SUDOKU), "ADMOB_APP_ID_SUDOKU_ANDROID" },
        };

        /// <summary>
        /// Interstitial video placements keyed by ad type, video type and game mode. UNITY rows use
        /// three parts with no platform, so one id serves both iOS and Android; ADMOB rows insert
        /// the platform as the second part. The game is not part of any key here, and many modes
        /// share one value, such as all sudoku modes mapping to one Unity id.
        /// </summary>
        private static Dictionary<string, string> adsVideoPlacementsDict = new Dictionary<string, string>
        {
            // vide placementid
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI), "vedio_junqi_jindian" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI), "vedio_junqi_zhadan" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI), "vedio_junqi_baibian" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI), "vedio_junqi_rangzi" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.CUBECLEAR_BAIBIAN), "vedio_cube_baibian" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.CUBECLEAR_LIUBIAN), "vedio_cube_liubian" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.CUBECLEAR_BAOSHI), "vedio_cube_baoshi" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.CUBECLEAR_XIAOMIEFANGKUAI), "vedio_cube_xiaoxiao" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "video_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "video_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "video_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "video_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "video_sudoku" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "ADMOB_VIDEO_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "ADMOB_VIDEO_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "ADMOB_VIDEO_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "ADMOB_VIDEO_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "ADMOB_VIDEO_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "ADMOB_VIDEO_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "ADMOB_VIDEO_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "ADMOB_VIDEO_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "ADMOB_VIDEO_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "ADMOB_VIDEO_UNIT_ID_ANDROID" },
        };

        /// <summary>
        /// Rewarded video placements, where the reward type that has entries differs per game: UNDO
        /// only for the JUNQI modes, TOOLS for CUBECLEAR and SUDOKU modes, RELIVE only for
        /// CUBECLEAR modes. A combination not listed, such as UNDO with a sudoku mode, misses and
        /// returns null.
        /// </summary>
        private static Dictionary<string, string> adsVideoRewardPlacementsDict = new Dictionary<string, string>
        {
            // vide reward placementid
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.UNDO, GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI), "vedio_reward_junqi_jingdian" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.UNDO, GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI), "vedio_reward_junqi_zhadan" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.UNDO, GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI), "vedio_reward_junqi_baibian" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.UNDO, GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI), "vedio_reward_junqi_rangzi" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.CUBECLEAR_BAIBIAN), "vedio_reward_cube_gift" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.CUBECLEAR_LIUBIAN), "vedio_reward_cube_gift" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.CUBECLEAR_BAOSHI), "vedio_reward_cube_gift" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.CUBECLEAR_XIAOMIEFANGKUAI), "vedio_reward_cube_gift" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "video_reward_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "video_reward_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "video_reward_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "video_reward_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "video_reward_sudoku" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.RELIVE, GameStarterScp.GAMEMODE.CUBECLEAR_BAIBIAN), "vedio_reward_cube_relive" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.RELIVE, GameStarterScp.GAMEMODE.CUBECLEAR_LIUBIAN), "vedio_reward_cube_relive" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.RELIVE, GameStarterScp.GAMEMODE.CUBECLEAR_BAOSHI), "vedio_reward_cube_relive" },
            { GetKey(AdsScp.AdsType.UNITY, AdsScp.AdsVideoRewardType.RELIVE, GameStarterScp.GAMEMODE.CUBECLEAR_XIAOMIEFANGKUAI), "vedio_reward_cube_relive" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "ADMOB_REWARD_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "ADMOB_REWARD_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "ADMOB_REWARD_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "ADMOB_REWARD_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "ADMOB_REWARD_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "ADMOB_REWARD_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "ADMOB_REWARD_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "ADMOB_REWARD_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "ADMOB_REWARD_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsVideoRewardType.TOOLS, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "ADMOB_REWARD_UNIT_ID_ANDROID" },
        };

        /// <summary>
        /// Banner placements exist only as four-part ADMOB rows for the sudoku modes; no three-part
        /// UNITY row exists, so a Unity banner lookup always ends in the warning and null.
        /// </summary>
        private static Dictionary<string, string> adsBannerPlacementsDict = new Dictionary<string, string>
        {
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "ADMOB_BANNER_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "ADMOB_BANNER_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "ADMOB_BANNER_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "ADMOB_BANNER_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.IOS, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "ADMOB_BANNER_UNIT_ID_IOS" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN), "ADMOB_BANNER_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI), "ADMOB_BANNER_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG), "ADMOB_BANNER_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN), "ADMOB_BANNER_UNIT_ID_ANDROID" },
            { GetKey(AdsScp.AdsType.ADMOB, AppEntryScp.Platform.ANDROID, AdsScp.AdsBannerType.PLAYGAME, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI), "ADMOB_BANNER_UNIT_ID_ANDROID" },
        };

        /// <summary>
        /// Builds a lookup key by joining each argument's ToString with "|". Order matters: (UNITY,
        /// IOS, JUNQI) and (IOS, UNITY, JUNQI) give different keys. With no arguments the result is
        /// an empty string.
        /// </summary>
        private static string GetKey(params object[] args)
        {
            List<string> parts = new List<string>();
            foreach(object arg in args)
            {
                // Null arguments are dropped rather than rendered, so GetKey(a, null, b) equals
                // GetKey(a, b), for example "ADMOB|SUDOKU"; boxed enum values are never null, so
                // only an explicit null is skipped.
                if (arg == null)
                {
                    continue;
                }

                parts.Add(arg.ToString());
            }

            // The separator keeps parts apart so that adjacent names cannot run together into the
            // same text; an enum value with no defined name would render as its number and match
            // no entry.
            return string.Join("|", parts.ToArray());
        }

        /// <summary>
        /// Looks up the game id for a network, platform and game, for example (ADMOB, ANDROID,
        /// SUDOKU) builds "ADMOB|ANDROID|SUDOKU" and finds its entry, while (ADMOB, IOS, JUNQI) has
        /// no row. Callers get null on a miss and must handle it.
        /// </summary>
        public static string GetAdsGameId(AdsScp.AdsType adsType, AppEntryScp.Platform platform, GameStarterScp.GAME game)
        {
            string key = GetKey(adsType, platform, game);
            if (adsGameIdDict.ContainsKey(key))
            {
                return adsGameIdDict[key];
            }

            // The warning carries the built key so a missing combination can be matched against
            // the table rows.
            Debug.LogWarning(string.Format("Ads game id [{0}] not found.", key));
            return null;
        }

        /// <summary>
        /// Returns the interstitial video placement for the given network, platform, video type and
        /// game mode; the key shape depends on the network, and null is returned with a warning
        /// when no row matches.
        /// </summary>
        public static string GetAdsVideoPlacementId(AdsScp.AdsType adsType, AppEntryScp.Platform platform, AdsScp.AdsVideoType adsVideoType, GameStarterScp.GAME game, GameStarterScp.GAMEMODE gameMode)
        {
            // For any ad type other than UNITY or ADMOB the key stays empty; no table row produces
            // an empty key since each has at least three parts, so the lookup falls through to the
            // warning.
            string key = string.Empty;
            if (adsType == AdsScp.AdsType.UNITY)
            {
                // Unity keys skip the platform, for example (UNITY, PLAYGAME,
                // SUDOKU_XIUXIAN_PUTONG) builds "UNITY|PLAYGAME|SUDOKU_XIUXIAN_PUTONG" and
                // resolves to the shared sudoku video id on either platform.
                key = GetKey(adsType, adsVideoType, gameMode);
            }
            else if (adsType == AdsScp.AdsType.ADMOB)
            {
                // AdMob keys put the platform second, the same position the table rows use;
                // building the parts in another order would miss every entry.
                key = GetKey(adsType, platform, adsVideoType, gameMode);
            }

            if (adsVideoPlacementsDict.ContainsKey(key))
            {
                return adsVideoPlacementsDict[key];
            }

            Debug.LogWarning(string.Format("Ads video placement [{0}] not found.", key));
            return null;
        }

        /// <summary>
        /// Same scheme as the video lookup but against the rewarded table, for example (UNITY,
        /// RELIVE, CUBECLEAR_BAOSHI) builds "UNITY|RELIVE|CUBECLEAR_BAOSHI" and finds the shared
        /// cube relive id, while RELIVE with any sudoku mode misses.
        /// </summary>
        public static string GetAdsVideoRewardPlacementId(AdsScp.AdsType adsType, AppEntryScp.Platform platform, AdsScp.AdsVideoRewardType adsVideoRewardType, GameStarterScp.GAME game, GameStarterScp.GAMEMODE gameMode)
        {
            string key = string.Empty;
            if (adsType == AdsScp.AdsType.UNITY)
            {
                key = GetKey(adsType, adsVideoRewardType, gameMode);
            }
            else if (adsType == AdsScp.AdsType.ADMOB)
            {
                // AdMob rewarded rows exist only for the TOOLS reward type with sudoku modes, each
                // platform having its own id.
                key = GetKey(adsType, platform, adsVideoRewardType, gameMode);
            }


            if (adsVideoRewardPlacementsDict.ContainsKey(key))
            {
                return adsVideoRewardPlacementsDict[key];
            }

            // A miss logs the key and returns null, so a caller that forwards the result to an ad
            // network without checking would pass null along.
            Debug.LogWarning(string.Format("Ads video reward placement [{0}] not found.", key));
            return null;
        }

        /// <summary>
        /// Banner lookup with the same key shapes as the other placement lookups; only ADMOB with
        /// PLAYGAME and a sudoku mode can succeed.
        /// </summary>
        public static string GetAdsBannerPlacementId(AdsScp.AdsType adsType, AppEntryScp.Platform platform, AdsScp.AdsBannerType adsBannerType, GameStarterScp.GAME game, GameStarterScp.GAMEMODE gameMode)
        {
            string key = string.Empty;
            if (adsType == AdsScp.AdsType.UNITY)
            {
                // This Unity key is built like the others, but the banner table holds no
                // three-part rows, so this branch always leads to the warning and a null result.
                key = GetKey(adsType, adsBannerType, gameMode);
            }
            else if (adsType == AdsScp.AdsType.ADMOB)
            {
                key = GetKey(adsType, platform, adsBannerType, gameMode);
            }

            if (adsBannerPlacementsDict.ContainsKey(key))
            {
                return adsBannerPlacementsDict[key];
            }

            // The message uses the wording "Ads banner", unlike the placement wording of the other
            // lookups, which helps tell the source of a warning apart in the log.
            Debug.LogWarning(string.Format("Ads banner [{0}] not found.", key));
            return null;
        }
    }
}
