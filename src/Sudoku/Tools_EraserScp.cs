using Language;
using UnityEngine;

namespace Sudoku
{
    /// <summary>
    /// Eraser button: clears the pencil marks of the chosen cell; a written number stays.
    /// </summary>
    public class Tools_EraserScp : MonoBehaviour
    {
        void Start()
        {
            transform.Find("Text").SetLanguage_Text();
        }

        public void Click()
        {
            GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>().Erase();
        }
    }
}
