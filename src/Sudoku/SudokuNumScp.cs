/*
 * A number-pad button for the digit n. Clicking it passes n to the board's Write, unless Hide has
 * made the digit image transparent and disabled the click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using home;

namespace Sudoku {
    public class SudokuNumScp : MonoBehaviour {
        public int n;                       // 代表的数字
        private SudokuBoardScp sudokuBoardScp;
        private bool isHide;

        private void Start() {
            sudokuBoardScp = GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>();
        }
        public void Click() {
            if (!isHide) {
                sudokuBoardScp.Write(n);
            }
        }
        public void Hide() {
            RawImage numImg = transform.Find("NumImg").GetComponent<RawImage>();
            // Only the alpha changes, so Show can restore the same color.
            numImg.color = new Color(numImg.color.r, numImg.color.g, numImg.color.b, 0);
            isHide = true;
        }
        public void Show() {
            RawImage numImg = transform.Find("NumImg").GetComponent<RawImage>();
            numImg.color = new Color(numImg.color.r, numImg.color.g, numImg.color.b, 1);
            isHide = false;
        }

    }
}
