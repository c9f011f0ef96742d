/*
 * Confirms the calendar choice. With a day chosen, it saves game, mode and day to PlayerPrefs,
 * then resets the background, loads the puzzle, shows the banner, and hides both the calendar and
 * the home screen.
 */
using UnityEngine;
using Language;
using home;

namespace Sudoku {
    public class SudokuCalendarSureButtonScp : MonoBehaviour {
        private SudokuCalendarScp sudokuCalendarScp;

        private void Start() {
            // The calendar is the grandparent, since this button sits under its Board child.
            this.sudokuCalendarScp = this.transform.parent.parent.GetComponent<SudokuCalendarScp>();
            this.SetText_Play();
        }

        public void SetText_Play() {
            LanguageBase.SetLanguage_Text(this.transform.Find("Text"), "PLAY");
        }

        public void SetText_Replay() {
            LanguageBase.SetLanguage_Text(this.transform.Find("Text"), "REPLAY");
        }

        /// <summary>
        /// Does nothing while no day is chosen. PlayerPrefs are written before the load calls, so
        /// anything that reads them during those calls sees the new choice.
        /// </summary>
        public void Click() {
            string chooseDay = this.sudokuCalendarScp.GetChooseDay();

            if (chooseDay != null) {
                PlayerPrefs.SetString("game", GameStarterScp.GAME.SUDOKU.ToString());
                PlayerPrefs.SetString("game_mode", this.sudokuCalendarScp.gameMode.ToString());
                PlayerPrefs.SetString("sudoku_day", chooseDay);
                GameObject sudokuBgObject = GameObject.Find("SudokuBG");
                sudokuBgObject.GetComponent<SudokuBGScp>().ResetArgs();
                GameObject sudokuBoardObject = GameObject.Find("SudokuBoard");
                sudokuBoardObject.GetComponent<SudokuBoardScp>().LoadSudoku();
                GameObject sudokuBannerObject = GameObject.Find("SudokuBanner");
                sudokuBannerObject.GetComponent<SudokuBannerScp>().ShowBanner();
                this.sudokuCalendarScp.Hide();
                GameObject sudokuHomeObject = GameObject.Find("SudokuHome");
                sudokuHomeObject.GetComponent<SudokuHomeScp>().Hide();
            }

        }
    }
}
