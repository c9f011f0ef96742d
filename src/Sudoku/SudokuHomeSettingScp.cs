/*
 * Localizes its Text child at start and toggles the panel named SudokuSetting on click, hiding it
 * if it reports being shown and showing it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using Language;

namespace Sudoku
{
    public class SudokuHomeSettingScp : MonoBehaviour
    {
        private void Start()
        {
            transform.Find("Text").SetLanguage_Text(null);
        }

        public void Click()
        {
            SudokuSettingScp sudokuSettingScp = GameObject.Find("SudokuSetting").GetComponent<SudokuSettingScp>();
            if (sudokuSettingScp.IsShow())
            {
                sudokuSettingScp.Hide();
            }
            else
            {
                sudokuSettingScp.Show();
            }
        }

    }
}
