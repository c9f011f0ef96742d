/*
 * A settings return button that calls Hide on the SudokuSettingScp of its parent object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Sudoku {
    public class SudokuSettingReturnButtonScp : MonoBehaviour {
        public void Click() {
            SudokuSettingScp sudokuSettingScp = transform.parent.GetComponent<SudokuSettingScp>();
            sudokuSettingScp.Hide();
        }
    }
}
