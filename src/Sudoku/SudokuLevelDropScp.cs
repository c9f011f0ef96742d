/*
 * Represents one level button in the drop grid. Show stores the page, part and state, writes the
 * level number from SudokuLevelScp.GetLevel into the label, and sets the completion hook, the
 * selection outline and the button's interactivity. Click clears every other selection through the
 * parent list before selecting this drop, so at most one drop is chosen at a time; DeClick removes
 * the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using Language;

namespace Sudoku
{
    public class SudokuLevelDropScp : MonoBehaviour
    {
        public int page { get; private set; }
        public int part { get; private set; }
        public bool isCompleted { get; private set; }
        public bool isChoosed { get; private set; }
        public bool isEnabled { get; private set; }

        private SudokuLevelDropListScp dropListScp;
        private Text label;
        private Transform outline;
        private Transform hook;

        private void Start()
        {
            dropListScp = transform.parent.GetComponent<SudokuLevelDropListScp>();
            label = transform.Find("Label").GetComponent<Text>();
            outline = transform.Find("Outline");
            hook = transform.Find("Hook");
        }

        public void Click()
        {
            // Completed drops ignore clicks and cannot become chosen.
            if (!isCompleted)
            {
                dropListScp.ClearAllChoose();
                isChoosed = true;
                outline.gameObject.SetActive(isChoosed);
            }
        }

        public void DeClick()
        {
            if (isChoosed)
            {
                isChoosed = false;
                outline.gameObject.SetActive(isChoosed);
            }
        }

        public void Show(int _page, int _part, bool _isCompleted, bool _isChoosed, bool _isEnabled)
        {
            page = _page;
            part = _part;
            isCompleted = _isCompleted;
            isChoosed = _isChoosed;
            isEnabled = _isEnabled;
            
            int level = SudokuLevelScp.GetLevel(_page, _part);
            label.text = string.Format("{0}", level);

            hook.gameObject.SetActive(isCompleted);
            outline.gameObject.SetActive(isChoosed);
            // A chosen drop stays clickable even when it is not enabled.
            GetComponent<Button>().interactable = isChoosed || isEnabled;
        }

    }
}
