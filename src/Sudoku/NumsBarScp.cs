/*
 * Fits the number bar to its width. Start sets the height so the rect keeps the design aspect
 * ratio, then scales the grid layout's padding, cell size and spacing by the real-to-design ratio.
 */
using Language;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;

namespace Sudoku
{
	public class NumsBarScp : MonoBehaviour
	{
        public float widthOrigin;
        public float heightOrigin;

        // Start is called before the first frame update
        void Start()
        {
            var rt = GetComponent<RectTransform>();

            var trueWidth = rt.rect.width;
            var proportion = widthOrigin/heightOrigin;
            // With a design size of 900 by 100 and a real width of 450, the height becomes 50 and
            // both scale factors become 0.5.
            var trueHeight = trueWidth/proportion;
            Tools.SetRectTransformSize(rt, new Vector2(trueWidth, trueHeight));
            var px = rt.rect.width/widthOrigin;
            var py = rt.rect.height/heightOrigin;

            var glg = GetComponent<GridLayoutGroup>();
            glg.padding.left         = (int)(glg.padding.left * px);
            glg.padding.right        = (int)(glg.padding.right * py);
            glg.padding.top          = (int)(glg.padding.top * py);
            glg.padding.bottom       = (int)(glg.padding.bottom * py);
            glg.cellSize             = new Vector2(glg.cellSize.x * px, glg.cellSize.y * py);
            glg.spacing              = new Vector2(glg.spacing.x * px, glg.spacing.y * py);
        }
    }
}
