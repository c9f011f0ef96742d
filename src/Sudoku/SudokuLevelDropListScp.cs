/*
 * Builds and drives the grid of level buttons for one page. Start clones the Drop01 child until
 * there are partCntOfOnePage entries, then scales the grid layout's padding, cell size and spacing
 * by the ratio of the current rect to originWidth and originHeight. Show hides every drop and then
 * reveals them one by one in a coroutine, asking SudokuLevelScp for each part's status. Each drop
 * holds its own chosen state, which this class reads back or clears.
 */
using System.Collections;
using System.Collections.Generic;
using ToolsScp;
using UnityEngine;
using UnityEngine.UI;
namespace Sudoku
{
    public class SudokuLevelDropListScp : MonoBehaviour
    {
        /// <summary>
        /// The design size the grid layout values were authored for; the actual rect is measured
        /// against it.
        /// </summary>
        public float originWidth;
        public float originHeight;
        private SudokuLevelScp sudokuLevelScp;
        private SudokuLevelDropScp[] dropList;

        private void Start()
        {
            sudokuLevelScp = GameObject.Find("SudokuLevel").GetComponent<SudokuLevelScp>();

            // Must be at least 1, because Drop01 is always placed in slot 0.
            int dropCount = SudokuLevelScp.partCntOfOnePage;

            dropList = new SudokuLevelDropScp[dropCount];
            dropList[0] = transform.Find("Drop01").GetComponent<SudokuLevelDropScp>();
            for (int i = 1; i < dropCount; i++)
            {
                var dropObject = Instantiate(dropList[0].gameObject, dropList[0].transform.position,
                    dropList[0].transform.rotation, transform);
                SudokuLevelDropScp dropScp = dropObject.GetComponent<SudokuLevelDropScp>();
                // i = 1 produces Drop02, i = 2 produces Drop03, and so on.
                dropScp.name = "Drop" + string.Format("{0:D2}", i + 1).PadLeft(2, '0');
                dropList[i] = dropScp;
            }

            RectTransform rectTransform = GetComponent<RectTransform>();
            // For example, a rect 540 wide against an originWidth of 1080 gives 0.5, halving the
            // horizontal padding, cell width and spacing.
            float ratioWidth = rectTransform.rect.size.x / originWidth;
            float ratioHeight = rectTransform.rect.size.y / originHeight;

            GridLayoutGroup gridLayoutGroup = GetComponent<GridLayoutGroup>();
            // Padding is stored as integers, so the scaled values are truncated.
            gridLayoutGroup.padding.left = (int)(gridLayoutGroup.padding.left * ratioWidth);
            gridLayoutGroup.padding.right = (int)(gridLayoutGroup.padding.right * ratioWidth);
            gridLayoutGroup.padding.top = (int)(gridLayoutGroup.padding.top * ratioHeight);
            gridLayoutGroup.padding.bottom = (int)(gridLayoutGroup.padding.bottom * ratioHeight);
            gridLayoutGroup.cellSize = new Vector2(gridLayoutGroup.cellSize.x * ratioWidth, gridLayoutGroup.cellSize.y * ratioHeight);
            gridLayoutGroup.spacing = new Vector2(gridLayoutGroup.spacing.x * ratioWidth, gridLayoutGroup.spacing.y * ratioHeight);
        }

        private IEnumerable<SudokuLevelDropScp> DropIter()
        {
            for (int i = 0; i < SudokuLevelScp.partCntOfOnePage; i++)
            {
                yield return dropList[i];
            }
        }

        public void Show(int page, int part)
        {
            // Stops any earlier reveal that is still running, so two coroutines never set the
            // drops and the sure button at the same time.
            StopAllCoroutines();
            foreach (SudokuLevelDropScp dropScp in DropIter())
            {
                dropScp.gameObject.SetActive(false);
            }
            StartCoroutine(ShowCortoutine(page, part));
        }

        // 获取已选中的Drop
        public int GetChoosedPart()
        {
            foreach (SudokuLevelDropScp dropScp in DropIter())
            {
                if (dropScp.isChoosed)
                {
                    return dropScp.part;
                }
            }
            // Returns -1 when no drop is chosen.
            return -1;
        }

        // 清空所有Drop选中状态
        public void ClearAllChoose()
        {
            foreach (SudokuLevelDropScp dropScp in DropIter())
            {
                if (dropScp.isChoosed)
                {
                    dropScp.DeClick();
                }
            }
        }

        IEnumerator ShowCortoutine(int page, int choosedPart)
        {
            // One drop appears every 0.02 seconds, so n drops take about n·0.02 seconds to appear.
            float waitSec = 0.02f;
            bool hasChoosed = false;
            for (int i = 0; i < SudokuLevelScp.partCntOfOnePage; i++)
            {
                yield return new WaitForSeconds(waitSec);
                SudokuLevelDropScp dropScp = dropList[i];
                dropScp.gameObject.SetActive(true);

                int part = i + 1;
                // A status below 0 disables the drop, 0 enables it, and a value above 0 marks it
                // completed.
                int status = SudokuLevelScp.GetPartStatus(sudokuLevelScp.gameMode, page, part);
                bool isEnabled = status >= 0;
                bool isCompleted = status > 0;
                // A completed part is never shown as chosen, even when it is the requested part.
                bool isChoosed = choosedPart == part && !isCompleted;
                hasChoosed |= isChoosed;
                dropScp.Show(page, part, isCompleted, isChoosed, isEnabled);
            }

            // The sure button is enabled only if the requested part was found on this page and is
            // not completed.
            sudokuLevelScp.SetSureButton(hasChoosed);
        }
    }
}
