using System.Collections.Generic;
using UnityEngine;

namespace CubeClear
{
    using ToolsType = ToolsButtonScp.ToolsType;

    /// <summary>
    /// The gift panel, a sibling of the tool buttons: it offers one use of a tool that can take
    /// one more, and a click on it gives that use and spends the gift.
    /// </summary>
    public class ToolsGiftImgScp : MonoBehaviour
    {
        private ToolsType giftType = ToolsType.TOOLS_NONE;

        /// <summary>
        /// Called before the panel is shown: picks the tool, at random among those that CanAddTool.
        /// </summary>
        public void ShowGift()
        {
            List<ToolsButtonScp> tools = new List<ToolsButtonScp>();
            foreach (Transform t in transform.parent)
            {
                ToolsButtonScp tool = t.GetComponent<ToolsButtonScp>();
                if (tool != null && tool.toolsType != ToolsType.TOOLS_GIFT && tool.CanAddTool())
                {
                    tools.Add(tool);
                }
            }
            giftType = tools.Count > 0 ? tools[Random.Range(0, tools.Count)].toolsType : ToolsType.TOOLS_NONE;
            Language.LanguageBase.SetLanguage_Text(transform.Find("Text"), giftType.ToString());
        }

        public void ClearGift()
        {
            giftType = ToolsType.TOOLS_NONE;
        }

        public void Click()
        {
            CubeClearBoardScp board = GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard();
            foreach (Transform t in transform.parent)
            {
                ToolsButtonScp tool = t.GetComponent<ToolsButtonScp>();
                if (tool != null && giftType != ToolsType.TOOLS_NONE && tool.toolsType == giftType)
                {
                    tool.AddNumber();
                    board.ToolsRestor(true);
                    return;
                }
            }
            // No tool could take a use, so the gift is not spent.
            board.ToolsRestor(false);
        }
    }
}
