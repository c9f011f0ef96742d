/*
 * Handles the return button on the game-over panel, which sits two levels above this object in the
 * hierarchy. In the SUDOKU_MEIRITIAOZHAN mode, or after a game that was not completed, it opens
 * the home panel. After a completed game in any other mode it stores the next day under
 * "sudoku_day", resets and reloads the board and banner, and hides home. The game-over panel is
 * hidden on every path.
 */
using UnityEngine;
using home;

namespace Sudoku
{
    public class SudokuGameOverReturnButtonScp : MonoBehaviour
    {

        public void Click()
        {
            SudokuGameOverScp sudokuGameOverScp = transform.parent.parent.GetComponent<SudokuGameOverScp>();
            SudokuBGScp sudokuBGScp = GameObject.Find("SudokuBG").GetComponent<SudokuBGScp>();

            if (sudokuBGScp.gameMode == GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN)
            {
                SudokuHomeScp sudokuHomeScp = GameObject.Find("SudokuHome").GetComponent<SudokuHomeScp>();
                sudokuHomeScp.Show();
            }
            else
            {
                if (!sudokuGameOverScp.isCompleted)
                {
                    SudokuHomeScp sudokuHomeScp = GameObject.Find("SudokuHome").GetComponent<SudokuHomeScp>();
                    sudokuHomeScp.Show();
                }
                else
                {
                    SudokuBoardScp sudokuBoardScp = GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>();
                    SudokuBannerScp sudokuBannerScp = GameObject.Find("SudokuBanner").GetComponent<SudokuBannerScp>();
                    
                    // The following day is written before ResetArgs, LoadSudoku and ShowBanner
                    // run, so all three calls happen after the stored key has been advanced.
                    System.DateTime dtNext = sudokuBGScp.dt.AddDays(1);
                    PlayerPrefs.SetString("sudoku_day", dtNext.ToString("yyyyMMdd"));
                    sudokuBGScp.ResetArgs();
                    sudokuBoardScp.LoadSudoku();
                    sudokuBannerScp.ShowBanner();

                    SudokuHomeScp sudokuHomeScp = GameObject.Find("SudokuHome").GetComponent<SudokuHomeScp>();
                    sudokuHomeScp.Hide();
                }
            }

            // Looks the panel up again rather than reusing the local variable; both resolve to the
            // same component.
            transform.parent.parent.GetComponent<SudokuGameOverScp>().Hide();
        }
    }
}
