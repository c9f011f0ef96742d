/*
 * Fills the second rule page for one game mode. It shows three text lines from per-mode tables and
 * the player's record read from StatisticScp. The tables are built in the constructor and cover
 * the same four modes as MenuImageScp. ShowRule is called by MenuImageScp.ShowMenuRule2Image each
 * time that page is opened.
 */
using home;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ArmyChess
{
    public class MenuRule2ImageScp : MonoBehaviour
    {
        private Dictionary<GameStarterScp.GAMEMODE, string> specialTextDict;
        private Dictionary<GameStarterScp.GAMEMODE, string> infoTextDict;
        private Dictionary<GameStarterScp.GAMEMODE, string> commonTextDict;

        public MenuRule2ImageScp()
        {
            specialTextDict = new Dictionary<GameStarterScp.GAMEMODE, string>()
            {
                {GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI, "经典翻棋，传承经典"},
                {GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI, "游戏中三个排长变身为炸弹"},
                {GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI, "游戏中排长将会随机变身为某子（除军棋）"},
                {GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI, "随机让大子一枚（您固定为红方）"},
            };

            infoTextDict = new Dictionary<GameStarterScp.GAMEMODE, string>()
            {
                {GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI, "试试看吧"},
                {GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI, "不死总有机会，逆境也能翻身"},
                {GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI, "富不富，穷不穷全看一双手"},
                {GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI, "展现您的超强能力，没有一个能打"},
            };

            // Each mode currently maps to the same sentence, but it is kept per mode like the
            // other two tables.
            commonTextDict = new Dictionary<GameStarterScp.GAMEMODE, string>()
            {
                {GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI, "工兵扫雷，工兵扛旗"},
                {GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI, "工兵扫雷，工兵扛旗"},
                {GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI, "工兵扫雷，工兵扛旗"},
                {GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI, "工兵扫雷，工兵扛旗"},
            };
        }

        /// <summary>
        /// Any mode missing from the three tables throws KeyNotFoundException. Each of the five
        /// Text children must exist under these exact names, or GetComponent is called on a null
        /// Transform.
        /// </summary>
        public void ShowRule(GameStarterScp.GAMEMODE gameMode)
        {
            Text rule2SpecialText = transform.Find("MenuRule2SpecialText").GetComponent<Text>();
            Text rule2InfoText = transform.Find("MenuRule2InfoText").GetComponent<Text>();
            Text rule2CommonText = transform.Find("MenuRule2CommonText").GetComponent<Text>();
            Text scoreBestText = transform.Find("MenuRule2ScoreBestText").GetComponent<Text>();
            Text scoreTotalText = transform.Find("MenuRule2ScoreText").GetComponent<Text>();
            
            // The strings are appended with += to whatever the labels already hold, so calling
            // ShowRule again on the same page appends a second copy.
            rule2SpecialText.text += specialTextDict[gameMode];
            rule2InfoText.text += infoTextDict[gameMode];
            rule2CommonText.text += commonTextDict[gameMode];
            
            int cntWin = StatisticScp.GetWin(gameMode);
            int cntDraw = StatisticScp.GetDraw(gameMode);
            int cntLose = StatisticScp.GetLose(gameMode);
            int winStreak = StatisticScp.GetWinStreak(gameMode);
            // The total counts draws and losses as well as wins. For example, 5 wins, 2 draws and
            // 3 losses give a total of 10.
            int cntTotal = cntWin + cntDraw + cntLose;
            
            scoreBestText.text += $"{winStreak}连胜";
            // With those numbers and a streak of 4, the labels gain "4连胜" and "5胜/10局".
            scoreTotalText.text += $"{cntWin}胜/{cntTotal}局";
        }
    }
}
