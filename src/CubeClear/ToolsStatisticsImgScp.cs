using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using home;

namespace CubeClear
{
    using Dimension = ToolsStatisticsDimButtonScp.Dimension;

    /// <summary>
    /// The statistics chart: the last games of the mode, one bar each (a Text with its value) under
    /// the child "Chart", in the chosen dimension. It keeps the finished games too, in the pref
    /// "cubeclear_record_MODE" as "score:level" items joined by ';'.
    /// </summary>
    public class ToolsStatisticsImgScp : MonoBehaviour
    {
        private const int chartBars = 10;

        public void ShowChartFirstTime()
        {
            ShowChart(Dimension.SCORE);
        }

        /// <summary>
        /// The game that has just ended is the last bar, in yellow.
        /// </summary>
        public void ShowChartGameOver()
        {
            ShowChart(Dimension.SCORE);
            Transform chart = transform.Find("Chart");
            if (chart.childCount > 0)
            {
                chart.GetChild(chart.childCount - 1).GetComponent<Text>().color = Color.yellow;
            }
        }

        public void ShowChart(Dimension dimension)
        {
            GameStarterScp.GAMEMODE gameMode = GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().gameMode;
            Language.LanguageBase.SetLanguage_Text(transform.Find("Title"), dimension.ToString());
            Transform chart = transform.Find("Chart");
            foreach (Transform bar in chart)
            {
                DestroyImmediate(bar.gameObject);
            }
            List<int[]> records = GetRecords(gameMode);
            int first = Mathf.Max(0, records.Count - chartBars);
            int max = 1;
            for (int i = first; i < records.Count; i++)
            {
                max = Mathf.Max(max, records[i][(int)dimension]);
            }
            // Bars share the chart's width; their heights are to the largest value.
            Vector2 size = chart.GetComponent<RectTransform>().sizeDelta;
            float width = size.x / chartBars;
            for (int i = first; i < records.Count; i++)
            {
                int value = records[i][(int)dimension];
                GameObject bar = new GameObject("Bar" + (i - first), typeof(RectTransform), typeof(Text));
                bar.transform.SetParent(chart, false);
                RectTransform rect = bar.GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(width * 0.8f, size.y * value / max);
                rect.localPosition = new Vector3(width * (i - first + 0.5f) - size.x / 2, 0, 0);
                bar.GetComponent<Text>().text = value.ToString();
            }
        }

        /// <summary>
        /// A finished game; replaceLast puts it in place of the last record (the same game, ended
        /// again after a relive).
        /// </summary>
        public static void Record(GameStarterScp.GAMEMODE gameMode, int score, int level, bool replaceLast)
        {
            List<int[]> records = GetRecords(gameMode);
            if (replaceLast && records.Count > 0)
            {
                records.RemoveAt(records.Count - 1);
            }
            records.Add(new int[] { score, level });
            List<string> items = new List<string>();
            foreach (int[] r in records)
            {
                items.Add(string.Format("{0}:{1}", r[0], r[1]));
            }
            PlayerPrefs.SetString("cubeclear_record_" + gameMode, string.Join(";", items.ToArray()));
        }

        /// <summary>
        /// The recorded games, oldest first, each indexed by Dimension.
        /// </summary>
        public static List<int[]> GetRecords(GameStarterScp.GAMEMODE gameMode)
        {
            List<int[]> records = new List<int[]>();
            foreach (string item in PlayerPrefs.GetString("cubeclear_record_" + gameMode).Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = item.Split(':');
                records.Add(new int[] { int.Parse(kv[0]), int.Parse(kv[1]) });
            }
            return records;
        }

        /// <summary>
        /// 1 for the best; a value shares the rank of the records equal to it.
        /// </summary>
        public static int GetRank(GameStarterScp.GAMEMODE gameMode, Dimension dimension, int value)
        {
            int rank = 1;
            foreach (int[] r in GetRecords(gameMode))
            {
                if (r[(int)dimension] > value)
                {
                    rank++;
                }
            }
            return rank;
        }
    }
}
