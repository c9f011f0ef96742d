/*
 * A pause button that calls PauseEvent on the SudokuBoardScp of its parent object when clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using home;

namespace Sudoku {
    public class SudokuPauseButtonScp : MonoBehaviour {
        public void Click() {
            var sudokuBoardScp = transform.parent.GetComponent<SudokuBoardScp>();
            sudokuBoardScp.PauseEvent();
        }
    }
}
