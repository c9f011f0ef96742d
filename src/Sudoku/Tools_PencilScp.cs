using Language;
using UnityEngine;

namespace Sudoku
{
    /// <summary>
    /// Pencil button: while it is on, the numbers written go into the cell as pencil marks.
    /// </summary>
    public class Tools_PencilScp : MonoBehaviour
    {
        private bool isOnClick;

        void Start()
        {
            ShowState();
        }

        public void Click()
        {
            isOnClick = !isOnClick;
            ShowState();
        }

        public bool IsOnClick()
        {
            return isOnClick;
        }

        private void ShowState()
        {
            transform.Find("Text").SetLanguage_Text(isOnClick ? "ON" : "OFF");
        }
    }
}
