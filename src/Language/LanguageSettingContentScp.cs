/*
 * Rescales this node's grid layout once at start to match the settings board. It climbs three
 * parents to LanguageSettingScp, which passes on the size ratio from SudokuSettingBoardScp, then
 * multiplies padding, cell size and spacing by the x and y factors.
 */
using Sudoku;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace Language
{
    using T = ToolsScp;
    using LB = LanguageBase;

    public class LanguageSettingContentScp : MonoBehaviour {
        // Use this for initialization
        void Start()
        {
            //父节点
            LanguageSettingScp languageSettingScp = transform.parent.parent.parent.GetComponent<LanguageSettingScp>();
            T.Tuple<float, float> ratio = languageSettingScp.GetSizeRatio();
            float xRatio = ratio.T1;
            float yRatio = ratio.T2;

            //本节点
            GridLayoutGroup gridLayoutGroup = transform.GetComponent<GridLayoutGroup>();
            // Padding is integral, so the products are truncated: a left padding of 15 with an x
            // ratio of 1.5 becomes 22, not 22.5.
            gridLayoutGroup.padding.left = (int)(gridLayoutGroup.padding.left * xRatio);
            gridLayoutGroup.padding.right = (int)(gridLayoutGroup.padding.right * xRatio);
            gridLayoutGroup.padding.top = (int)(gridLayoutGroup.padding.top * yRatio);
            gridLayoutGroup.padding.bottom = (int)(gridLayoutGroup.padding.bottom * yRatio);
            gridLayoutGroup.cellSize = new Vector2(gridLayoutGroup.cellSize.x * xRatio, gridLayoutGroup.cellSize.y * yRatio);
            gridLayoutGroup.spacing = new Vector2(gridLayoutGroup.spacing.x * xRatio, gridLayoutGroup.spacing.y * yRatio);
        }
    }
}
