/*
 * Return button of the level panel: it caches the SudokuLevelScp two levels up at start and hides
 * that panel on click.
 */
using UnityEngine;
using UnityEngine.UI;
using Language;

namespace Sudoku
{
    public class SudokuLevelReturnScp : MonoBehaviour
    {
        private SudokuLevelScp sudokuLevelScp;

        void Start()
        {
            sudokuLevelScp = transform.parent.parent.GetComponent<SudokuLevelScp>();

        }

        public void Click()
        {
            sudokuLevelScp.Hide();
        }
    }
}
