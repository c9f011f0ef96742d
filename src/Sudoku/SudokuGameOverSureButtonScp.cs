/*
 * Handles the game-over sure button: it deletes the saved record, reloads the board, and hides the
 * game-over panel two levels up. The record is removed before LoadSudoku runs.
 */
using UnityEngine;

namespace Sudoku
{
    public class SudokuGameOverSureButtonScp : MonoBehaviour
    {
        public void Click()
        {
            SudokuBoardScp sudokuBoardScp = GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>();
            sudokuBoardScp.DeleteRecord();
            sudokuBoardScp.LoadSudoku();
            transform.parent.parent.GetComponent<SudokuGameOverScp>().Hide();
        }
    }
}
