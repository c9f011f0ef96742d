using UnityEngine;

namespace CubeClear
{
    /// <summary>
    /// UNDO's sure button (a child of the UNDO tool button): takes the last clearing back.
    /// </summary>
    public class ToolsUndoSureButtonScp : MonoBehaviour
    {
        public void Click()
        {
            GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().ToolsUndo();
        }
    }
}
