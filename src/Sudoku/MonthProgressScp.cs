/*
 * Shows how many days of a month are finished, as a finished/total label. Show reads the game mode
 * from SudokuCalendarScp and formats the pair from GetMonthProgress. GetMonthProgress walks the
 * days listed for the month and asks the game recorder for each day's ratio.
 */
using Language;
using System.Globalization;
using System;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;

namespace Sudoku
{
	public class MonthProgressScp : MonoBehaviour
	{
        private Text progressText;

        public void Show(string month)
        {
            progressText = GetComponent<Text>();

            SudokuCalendarScp sudokuCalendarScp = GameObject.Find("SudokuCalendar").GetComponent<SudokuCalendarScp>();
            GameStarterScp.GAMEMODE gameMode    = sudokuCalendarScp.gameMode;
            ToolsScp.Tuple<int, int> progress   = GetMonthProgress(gameMode, month);
            progressText.text                   = string.Format("{0}/{1}", progress.T1, progress.T2);
        }

        public static ToolsScp.Tuple<int, int> GetMonthProgress(GameStarterScp.GAMEMODE gameMode, string month)
        {
            int finishCnt              = 0;
            int total                  = 0;
            var gameRecorder           = GameRecorderScp.GetGameRecorder();
            var monthDay               = SudokuCalendarBoardScp.GetDaysOfMonth(month);
            // A day counts as finished once its ratio reaches 1. With 31 listed days of which 12
            // are done, the pair is (12, 31), shown as 12/31.
            foreach (Triple<string, int, int> item in monthDay)
            {
                total            = total + 1;
                string day       = item.T1;
                DateTime dt       = DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture);
                float ratio      = gameRecorder.GetRatioOfDay(gameMode, dt);

                if (ratio >= 1)
                {
                    finishCnt = finishCnt + 1;
                }
            }
            return new ToolsScp.Tuple<int, int>(finishCnt, total);
        }
    }
}
