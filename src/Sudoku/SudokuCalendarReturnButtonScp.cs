/*
 * A button that localizes its Text child on start and, when clicked, hides the SudokuCalendarScp
 * two levels up its hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using Language;

namespace Sudoku {
    public class SudokuCalendarReturnButtonScp : MonoBehaviour {
        private void Start() {
            LanguageBase.SetLanguage_Text(this.transform.Find("Text"));
        }

        public void Click() {
            Transform calendar = this.transform.parent.parent;
            SudokuCalendarScp sudokuCalendarScp = calendar.GetComponent<SudokuCalendarScp>();
            sudokuCalendarScp.Hide();
        }
    }
}
