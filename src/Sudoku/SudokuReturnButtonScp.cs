/*
 * A return button that finds the SudokuHome object and calls Show on its SudokuHomeScp when
 * clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Sudoku {
    public class SudokuReturnButtonScp : MonoBehaviour {
        public void Click() {
            SudokuHomeScp sudokuHomeScp = GameObject.Find("SudokuHome").GetComponent<SudokuHomeScp>();
            sudokuHomeScp.Show();
        }
    }
}
