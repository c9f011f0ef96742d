/*
 * Right page arrow: it caches SudokuLevelScp from the object named SudokuLevel at start and
 * advances one page on click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    public class SudokuLevelPageArrowRightScp : MonoBehaviour
    {
        private SudokuLevelScp sudokuLevelScp;

        private void Start()
        {
            sudokuLevelScp = GameObject.Find("SudokuLevel").GetComponent<SudokuLevelScp>();
        }

        public void Click()
        {
            sudokuLevelScp.AddPage();
        }
    }
}
