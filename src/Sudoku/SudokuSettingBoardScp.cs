/*
 * Scales this object's GridLayoutGroup padding, cell size and spacing by the actual rect size
 * divided by the design size originWidth and originHeigh. GetSizeRatio reports the same width and
 * height ratios, measured at call time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

namespace Sudoku {
    public class SudokuSettingBoardScp : MonoBehaviour {
        public float originWidth;
        public float originHeigh;

        private void Start() {
            RectTransform rtf = GetComponent<RectTransform>();
            GridLayoutGroup glg = GetComponent<GridLayoutGroup>();
            float ratioW = rtf.rect.width / originWidth;
            float ratioH = rtf.rect.height / originHeigh;
            // Padding is int, so the scaled padding truncates. For example, 7 × 0.5 becomes 3.
            glg.padding.left = (int)(glg.padding.left * ratioW);
            glg.padding.right = (int)(glg.padding.right * ratioW);
            glg.padding.top = (int)(glg.padding.top * ratioH);
            glg.padding.bottom = (int)(glg.padding.bottom * ratioH);
            glg.cellSize = new Vector2(glg.cellSize.x * ratioW, glg.cellSize.y * ratioH);
            glg.spacing = new Vector2(glg.spacing.x * ratioW, glg.spacing.y * ratioH);
        }
        public ToolsScp.Tuple<float, float> GetSizeRatio() {
            RectTransform rtf = GetComponent<RectTransform>();
            return new ToolsScp.Tuple<float, float>(rtf.rect.size.x / originWidth, rtf.rect.size.y / originHeigh);
        }
    }
}
