/*
 * Localizes its Text child at start and, when clicked, hides the home panel found two levels up
 * the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using Language;

namespace Sudoku
{
    public class SudokuHomeReturnScp : MonoBehaviour
    {
        private void Start()
        {
            transform.Find("Text").SetLanguage_Text(null);
        }

        public void Click()
        {
            SudokuHomeScp sudokuHomeScp = transform.parent.parent.GetComponent<SudokuHomeScp>();
            sudokuHomeScp.Hide();
        }

    }
}
