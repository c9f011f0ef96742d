using System.Collections.Generic;
using Language;
using UnityEngine;

namespace Sudoku
{
    /// <summary>
    /// Undo button: takes back the pencil and eraser changes, the last one first. The board
    /// clears the history when a right number is written, so undo never reaches past it.
    /// </summary>
    public class Tools_UndoScp : MonoBehaviour
    {
        private Stack<ToolsRecorder> records = new Stack<ToolsRecorder>();

        void Start()
        {
            transform.Find("Text").SetLanguage_Text();
        }

        public void RecordTools(ToolsRecorder.RecordType recordType, int row, int col, int[] nums)
        {
            records.Push(new ToolsRecorder(row, col, nums));
        }

        public void Clear()
        {
            records.Clear();
        }

        /// <summary>
        /// A mark toggles when written, so writing the recorded marks again takes a pencil mark
        /// back and puts erased marks back.
        /// </summary>
        public void Click()
        {
            if (records.Count == 0)
            {
                return;
            }
            ToolsRecorder record = records.Pop();
            SudokuNumPrefScp numPref = GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>().GetPiece(record.row, record.col);
            foreach (int n in record.nums)
            {
                numPref.WriteDraft(n);
            }
        }
    }
}
