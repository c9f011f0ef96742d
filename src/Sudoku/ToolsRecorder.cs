namespace Sudoku
{
    /// <summary>
    /// One pencil or eraser change on a cell, kept by the undo button: the marks that were
    /// written or erased there.
    /// </summary>
    public class ToolsRecorder
    {
        public enum RecordType
        {
            PENCILE, ERASER
        }

        public int row;
        public int col;
        public int[] nums;

        public ToolsRecorder(int row, int col, int[] nums)
        {
            this.row = row;
            this.col = col;
            this.nums = nums;
        }
    }
}
