/*
 * Scales the board's grid layout once at start, from the design size in originWidth and
 * originHeigh to the board's actual rect. This makes cells, padding and spacing fit other screen
 * sizes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    // 游戏棋盘
	public class GameBoardScp : MonoBehaviour {
		public float originWidth;
		public float originHeigh;
		// Use this for initialization
		void Start () {
			RectTransform rectTransform = GetComponent<RectTransform> ();
			GridLayoutGroup gridLayoutGroup = GetComponent<GridLayoutGroup> ();
			//设置缩放，用于手机更换
			float scaleX = rectTransform.rect.width / originWidth;
			float scaleY = rectTransform.rect.height / originHeigh;
			gridLayoutGroup.padding.left = (int)(gridLayoutGroup.padding.left * scaleX);
			gridLayoutGroup.padding.right = (int)(gridLayoutGroup.padding.right * scaleX);
			gridLayoutGroup.padding.top = (int)(gridLayoutGroup.padding.top * scaleY);
			gridLayoutGroup.padding.bottom = (int)(gridLayoutGroup.padding.bottom * scaleY);
			gridLayoutGroup.cellSize = new Vector2 (gridLayoutGroup.cellSize.x * scaleX, gridLayoutGroup.cellSize.y * scaleY);
			gridLayoutGroup.spacing = new Vector2 (gridLayoutGroup.spacing.x * scaleX, gridLayoutGroup.spacing.y * scaleY);
		}
	}
}
