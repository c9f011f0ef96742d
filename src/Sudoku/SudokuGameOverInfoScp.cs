/*
 * Rescales this object's GridLayoutGroup once at start by the ratio of its actual rect size to the
 * designed originWidth and originHeigh, so padding, cell size and spacing keep their proportions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku {
    public class SudokuGameOverInfoScp : MonoBehaviour {
        public float originWidth;
        public float originHeigh;

        private void Start() {
            RectTransform rectTransform = this.GetComponent<RectTransform>();
            GridLayoutGroup gridLayoutGroup = this.GetComponent<GridLayoutGroup>();
            float widthScale = rectTransform.rect.width / this.originWidth;
            float heightScale = rectTransform.rect.height / this.originHeigh;
            // Padding is an integer, so scaled values are truncated: at a scale of 0.5, a padding
            // of 15 becomes 7.
            gridLayoutGroup.padding.left = (int)(gridLayoutGroup.padding.left * widthScale);
            gridLayoutGroup.padding.right = (int)(gridLayoutGroup.padding.right * widthScale);
            gridLayoutGroup.padding.top = (int)(gridLayoutGroup.padding.top * heightScale);
            gridLayoutGroup.padding.bottom = (int)(gridLayoutGroup.padding.bottom * heightScale);
            gridLayoutGroup.cellSize = new Vector2(gridLayoutGroup.cellSize.x * widthScale, gridLayoutGroup.cellSize.y * heightScale);
            gridLayoutGroup.spacing = new Vector2(gridLayoutGroup.spacing.x * widthScale, gridLayoutGroup.spacing.y * heightScale);
        }
    }
}
