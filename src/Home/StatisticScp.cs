/*
 * Keeps per-game and app-wide counters and timestamps in one static string-to-int dictionary and
 * stores it as a text file in the persistent data folder. Each Record method updates the
 * dictionary and then calls Save, which rewrites the whole file from Encode. Load reads the file
 * back through Decode and must run before the Get methods can see values from earlier sessions.
 * Keys join the ToString of each argument with "_", so a game mode plus a category gives a key
 * like SUDOKU_XIUXIAN_RONGYI_WIN. The file text is "key:value" pairs separated by ";". Get methods
 * return 0 for keys never recorded, except the interval methods.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Language;
using ToolsScp;

namespace home
{
    public class StatisticScp
    {
        /// <summary>
        /// The category name becomes the last part of each key. RATETIME and ADSTIME hold
        /// timestamps, COMMENT, RATEOUTER and RATESKIP hold 1 as a flag, and the others hold
        /// counts.
        /// </summary>
        public enum STATCATE
        {
            CLICK, WIN, WINSTREAKNOW, WINSTREAKHIS, DRAW, LOSE,
            RATEINNER, RATEOUTER, COMMENT ,RATESKIP, RATETIME ,ADSTIME
        }
        private const string fileName = "Statistic.txt";
        /// <summary>
        /// This path is built once, when the class is first used.
        /// </summary>
        private static string filePath = Application.persistentDataPath + "/" + fileName;
        private static Dictionary<string, int> stat = new Dictionary<string, int>();

        public StatisticScp()
        {
        }

        public static void Load()
        {
            if (File.Exists(filePath))
            {
                Decode(File.ReadAllText(filePath, System.Text.Encoding.UTF8));
            }
        }
        public static void Save()
        {
            File.WriteAllText(filePath, Encode(), System.Text.Encoding.UTF8);
        }
        public static string Encode()
        {
            List<string> strList = new List<string>();
            foreach (var item in stat)
            {
                strList.Add(string.Format("{0}:{1}", item.Key, item.Value));
            }
            return string.Join(";", strList.ToArray());
        }
        public static void Decode(string str)
        {
            // Each "key:value" entry adds or overwrites one dictionary entry. Keys already in
            // memory that are absent from the text keep their current values.
            string[] kvStr = str.Split(';');
            foreach (var item in kvStr)
            {
                string[] kv = item.Split(':');
                string key = kv[0];
                int value = int.Parse(kv[1]);
                stat[key] = value;
            }
        }


        /// <summary>
        /// Enum arguments give their member names. The category-only keys used for rating and ads
        /// have no game-mode part, so all modes share them.
        /// </summary>
        private static string GetKey(params object[] keys)
        {
            List<string> keyList = new List<string>();
            foreach (var item in keys)
            {
                keyList.Add(item.ToString());
            }
            return string.Join("_", keyList.ToArray());
        }
        public static void RecordGameClick(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.CLICK);
            if (stat.ContainsKey(key))
            {
                stat[key] = stat[key] + 1;
            } else
            {
                stat[key] = 1;
            }
            Save();
        }
        public static int GetGameClick(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.CLICK);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordWin(GameStarterScp.GAMEMODE gameMode)
        {
            string winKey = GetKey(gameMode, STATCATE.WIN);
            string streakKey = GetKey(gameMode, STATCATE.WINSTREAKNOW);
            string bestStreakKey = GetKey(gameMode, STATCATE.WINSTREAKHIS);
            if (stat.ContainsKey(winKey))
            {
                stat[winKey] = stat[winKey] + 1;
            }
            else
            {
                stat[winKey] = 1;
            }
            if (stat.ContainsKey(streakKey))
            {
                stat[streakKey] = stat[streakKey] + 1;
            }
            else
            {
                stat[streakKey] = 1;
            }
            // On the first recorded win the best streak starts at 1, matching the current streak
            // just set. A draw or a loss sets the current streak back to 0.
            if (stat.ContainsKey(bestStreakKey))
            {
                // Example: with a current streak of 3 and a best of 3, a win makes the current
                // streak 4, which beats 3, so the best becomes 4. With a current streak of 2 and a
                // best of 5, a win makes the current streak 3 and the best stays 5.
                if (stat[streakKey] > stat[bestStreakKey])
                {
                    stat[bestStreakKey] = stat[streakKey];
                }
            }
            else
            {
                stat[bestStreakKey] = 1;
            }
            Save();
        }
        public static int GetWin(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.WIN);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }
        /// <summary>
        /// This returns the best streak ever reached, not the current streak kept under
        /// WINSTREAKNOW.
        /// </summary>
        public static int GetWinStreak(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.WINSTREAKHIS);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordDraw(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.DRAW);
            if (stat.ContainsKey(key))
            {
                stat[key] = stat[key] + 1;
            }
            else
            {
                stat[key] = 1;
            }
            // Assigning the key directly also creates it, so a draw before any win leaves a stored
            // current streak of 0.
            stat[GetKey(gameMode, STATCATE.WINSTREAKNOW)] = 0;
            Save();
        }
        public static int GetDraw(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.DRAW);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordLose(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.LOSE);
            if (stat.ContainsKey(key))
            {
                stat[key] = stat[key] + 1;
            }
            else
            {
                stat[key] = 1;
            }
            stat[GetKey(gameMode, STATCATE.WINSTREAKNOW)] = 0;
            Save();
        }
        public static int GetLose(GameStarterScp.GAMEMODE gameMode)
        {
            string key = GetKey(gameMode, STATCATE.LOSE);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordRateTime()
        {
            string key = GetKey(STATCATE.RATETIME);
            stat[key] = Tools.GetTimeStamp(System.DateTime.Now);
            Save();
        }
        public static int GetRateTimeInterval()
        {
            string key = GetKey(STATCATE.RATETIME);
            int nowTimestamp = Tools.GetTimeStamp(System.DateTime.Now);
            // The result is the difference between two Tools.GetTimeStamp values. With nothing
            // recorded, the current stamp itself is returned, as if the last rating had happened
            // at stamp 0.
            return stat.ContainsKey(key) ? nowTimestamp - stat[key] : nowTimestamp;
        }

        public static void RecordRateInner()
        {
            string key = GetKey(STATCATE.RATEINNER);
            // Inner ratings are counted on every call. RecordRateOuter, RecordComment and
            // RecordRateSkip only set their key to 1, so repeated calls leave those keys at 1.
            stat[key] = stat.ContainsKey(key) ? stat[key] + 1 : 1;
            Save();
        }
        public static int GetRateInner()
        {
            string key = GetKey(STATCATE.RATEINNER);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordRateOuter()
        {
            string key = GetKey(STATCATE.RATEOUTER);
            stat[key] = 1;
            Save();
        }
        public static int GetRateOuter()
        {
            string key = GetKey(STATCATE.RATEOUTER);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordComment()
        {
            string key = GetKey(STATCATE.COMMENT);
            stat[key] = 1;
            Save();
        }
        public static int GetComment()
        {
            string key = GetKey(STATCATE.COMMENT);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordRateSkip()
        {
            string key = GetKey(STATCATE.RATESKIP);
            stat[key] = 1;
            Save();
        }
        public static int GetRateSkip()
        {
            string key = GetKey(STATCATE.RATESKIP);
            return stat.ContainsKey(key) ? stat[key] : 0;
        }

        public static void RecordAdsTime()
        {
            string key = GetKey(STATCATE.ADSTIME);
            stat[key] = Tools.GetTimeStamp(System.DateTime.Now);
            Save();
        }
        public static int GetAdsTimeInterval()
        {
            string key = GetKey(STATCATE.ADSTIME);
            int nowTimestamp = Tools.GetTimeStamp(System.DateTime.Now);
            // This follows the same rule as GetRateTimeInterval: with no recorded ads time, the
            // current stamp itself is returned.
            return stat.ContainsKey(key) ? nowTimestamp - stat[key] : nowTimestamp;
        }
    }
}
