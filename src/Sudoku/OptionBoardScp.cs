/*
 * Scales the option board's grid layout once on Start by the ratio of the rect's real size to
 * originWidth and originHeigh. Padding, cells and spacing thus keep their design proportions, with
 * scaled padding truncated to whole pixels.
 */
using Language;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;

namespace Sudoku
{
	public class OptionBoardScp : MonoBehaviour
	{
        public float originWidth;
        public float originHeigh;

        // Start is called before the first frame update
        void Start()
        {
            var rt = GetComponent<RectTransform>();

            // A zero design size gives an infinite factor.
            float scaleX = rt.rect.size.x/originWidth;
            float scaleY = rt.rect.size.y/originHeigh;

            var glg = GetComponent<GridLayoutGroup>();
            glg.padding.left         = (int)(glg.padding.left * scaleX);
            glg.padding.right        = (int)(glg.padding.right * scaleX);
            glg.padding.top          = (int)(glg.padding.top * scaleY);
            glg.padding.bottom       = (int)(glg.padding.bottom * scaleY);
            glg.cellSize             = new Vector2(glg.cellSize.x * scaleX, glg.cellSize.y * scaleY);
            glg.spacing              = new Vector2(glg.spacing.x * scaleX, glg.spacing.y * scaleY);
        }


    }
}
