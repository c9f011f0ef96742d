/*
 * Confirms the chosen level. It stores the game, mode and day in PlayerPrefs, resets the
 * background, loads the board, shows the banner, then hides the level panel and the home panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Sudoku {
    public class SudokuLevelSureScp : MonoBehaviour {

        private SudokuLevelScp sudokuLevelScp;
        private void Start() {
            // The level panel is expected to sit two levels up in the hierarchy.
            sudokuLevelScp = transform.parent.parent.GetComponent<SudokuLevelScp>();
        }

        public void Click() {
            string day = sudokuLevelScp.GetChooseDay();
            // A null day means no part is selected, so nothing is stored or started.
            if (day != null) {
                PlayerPrefs.SetString("game", home.GameStarterScp.GAME.SUDOKU.ToString());
                PlayerPrefs.SetString("game_mode", sudokuLevelScp.gameMode.ToString());
                PlayerPrefs.SetString("sudoku_day", day);
                GameObject.Find("SudokuBG").GetComponent<SudokuBGScp>().ResetArgs();
                GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>().LoadSudoku();
                GameObject.Find("SudokuBanner").GetComponent<SudokuBannerScp>().ShowBanner();
                sudokuLevelScp.Hide();
                GameObject.Find("SudokuHome").GetComponent<SudokuHomeScp>().Hide();
            }
        }

    }
}
