/*
 * Opens the picker for a Sudoku mode when its home-screen button is clicked. Click asks
 * GameRecorderScp for the latest date recorded for the button's gameMode and passes it on. The
 * daily-challenge mode opens the calendar, the four casual modes open the level list, and any
 * other mode does nothing. Both panels come from the SudokuHomeScp two levels above the button.
 */
using static home.GameStarterScp;
using Language;
using Sudoku;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace home
{
    public class SudokuGameButtonScp : MonoBehaviour
    {
        public GAMEMODE gameMode;

        private void Start()
        {
            LanguageBase.SetLanguage_Text(transform.Find("Text"));
        }

        private SudokuCalendarScp GetCalendar()
        {
            return transform.parent.parent.GetComponent<SudokuHomeScp>().GetCalendar();
        }
        private SudokuLevelScp GetLevel()
        {
            return transform.parent.parent.GetComponent<SudokuHomeScp>().GetLevel();
        }

        public void Click()
        {
            DateTime latestDate = GameRecorderScp.GetGameRecorder().GetLatestDate(gameMode);
            switch (gameMode)
            {
                case GAMEMODE.SUDOKU_MEIRITIAOZHAN:
                    SudokuCalendarScp calendar = GetCalendar();
                    calendar.Show(gameMode, latestDate);
                    break;
                case GAMEMODE.SUDOKU_XIUXIAN_RONGYI:
                case GAMEMODE.SUDOKU_XIUXIAN_PUTONG:
                case GAMEMODE.SUDOKU_XIUXIAN_KUNNAN:
                case GAMEMODE.SUDOKU_XIUXIAN_DASHI:
                    SudokuLevelScp level = GetLevel();
                    level.Show(gameMode, latestDate);
                    break;
            }
        }
    }
}
