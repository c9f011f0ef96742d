/*
 * Sizes the level-selection board and turns horizontal swipes into page changes. On the first
 * enable, the board height follows the aspect ratio of the 1242×1200 picture based on the board's
 * width, and both dimensions shrink to 70% when the saved screen scale is RECT. While the level
 * panel is shown, Update records the press and release positions and, on release, asks
 * MouseSliderScp for the swipe direction. A left swipe moves to the next page and a right swipe to
 * the previous one.
 */
using UnityEngine;
using ToolsScp;
using home;
using Language;

namespace Sudoku
{
    public class SudokuLevelBoardScp : MonoBehaviour
    {
        private static Vector2 sizeBoardPicture = new Vector2(1242, 1200);
        private SudokuLevelScp sudokuLevelScp;
        private SudokuLevelPageScp sudokuLevelPageScp;
        /// <summary>
        /// Limits the resize to the first OnEnable; repeating it would read the already shrunk
        /// width and apply the 0.7 factor again.
        /// </summary>
        private bool inited = false;

        private Vector2 mouseDownPositionScreen;
        private Vector2 mouseUpPositionScreen;

        private void OnEnable()
        {
            if (!inited)
            {
                RectTransform rt = GetComponent<RectTransform>();

                float w = rt.rect.width;
                // For example, a width of 1000 gives a height of 1000·1200/1242 ≈ 966, and under
                // RECT these become 700 and ≈ 676.
                float h = w * sizeBoardPicture.y / sizeBoardPicture.x;

                // Enum.Parse throws if the stored value is not a ScreenScale name.
                AppEntryScp.ScreenScale scale = (AppEntryScp.ScreenScale)System.Enum.Parse(typeof(AppEntryScp.ScreenScale), PlayerPrefs.GetString("screen_scale"));
                if (scale == AppEntryScp.ScreenScale.RECT)
                {
                    w *= 0.7f;
                    h *= 0.7f;
                }

                Tools.SetRectTransformSize(rt, new Vector2(w, h));

                inited = true;
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            sudokuLevelScp = transform.parent.GetComponent<SudokuLevelScp>();
            sudokuLevelPageScp = transform.Find("Page").GetComponent<SudokuLevelPageScp>();

            transform.Find("SureButton").Find("Text").SetLanguage_Text(null);
            transform.Find("ReturnButton").Find("Text").SetLanguage_Text(null);
        }

        private void Update()
        {
            // Swipes are tracked only while the level panel is shown.
            if (sudokuLevelScp.IsShow())
            {
                if (Input.GetMouseButtonDown(0))
                {
                    mouseDownPositionScreen = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    mouseUpPositionScreen = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }

                // Runs after the release position has been stored in the same frame, so the
                // direction is computed from this frame's release.
                if (Input.GetMouseButtonUp(0))
                {
                    MouseSliderScp.SlideDirection slideDirection = MouseSliderScp.GetSlideDirection(mouseDownPositionScreen, mouseUpPositionScreen);
                    if (slideDirection == MouseSliderScp.SlideDirection.LEFT || slideDirection == MouseSliderScp.SlideDirection.RIGHT)
                    {
                        OnSlide(slideDirection);
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标滑动
        /// </summary>
        private void OnSlide(MouseSliderScp.SlideDirection direction)
        {
            // LEFT advances with AddPage and RIGHT goes back with MinusPage; Update passes only
            // these two directions.
            switch (direction)
            {
                case MouseSliderScp.SlideDirection.LEFT:
                    sudokuLevelScp.AddPage();
                    break;
                case MouseSliderScp.SlideDirection.RIGHT:
                    sudokuLevelScp.MinusPage();
                    break;
                default:
                    break;
            }
        }
    }
}
