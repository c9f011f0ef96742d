/*
 * Shows one page of the level selector, made up of the page number label, the drop grid and two
 * arrows whose interactivity the caller decides. It caches its children by name at start, passes
 * the requested part through to the drop list, and reads the current choice back from it.
 */
using UnityEngine;
using UnityEngine.UI;
using ToolsScp;
using Language;

namespace Sudoku
{
    public class SudokuLevelPageScp : MonoBehaviour
    {
        private Text label;
        private SudokuLevelDropListScp dropListScp;
        private SudokuLevelPageArrowLeftScp arrowLeftScp;
        private SudokuLevelPageArrowRightScp arrowRightScp;

        private void Start()
        {
            label = transform.Find("Label").GetComponent<Text>();
            dropListScp = transform.Find("DropList").GetComponent<SudokuLevelDropListScp>();
            arrowLeftScp = transform.Find("ArrowLeft").GetComponent<SudokuLevelPageArrowLeftScp>();
            arrowRightScp = transform.Find("ArrowRight").GetComponent<SudokuLevelPageArrowRightScp>();
        }

        public void ShowPage(int page, int part, bool canLeftpage, bool canRightPage)
        {
            label.transform.SetLanguage_Text(null, page);
            // The drop grid fills in a coroutine, so the drops and the sure button update over the
            // following frames, after this call has returned.
            dropListScp.Show(page, part);
            arrowLeftScp.GetComponent<Button>().interactable = canLeftpage;
            arrowRightScp.GetComponent<Button>().interactable = canRightPage;
        }

        public int GetChoosedPart()
        {
            return dropListScp.GetChoosedPart();
        }
    }
}
