using UnityEngine;

namespace CubeClear
{
    /// <summary>
    /// REFRESH's sure button: keeps the reshuffled board on screen and spends the tool.
    /// </summary>
    public class ToolsRefreshSureButtonScp : MonoBehaviour
    {
        public void Click()
        {
            GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().ToolsRestor(true);
        }
    }
}
