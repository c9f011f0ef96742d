using Language;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;

namespace Sudoku
{
	/// <summary>
	/// Year-forward arrow; MonthScp enables or disables it whenever the drop list is shown.
	/// </summary>
	public class MonthArrowRightScp : MonoBehaviour
	{
        // Start is called before the first frame update
        private MonthScp monthScp;

        void Start()
        {
            // Requires a MonthScp on the direct parent.
            monthScp = transform.parent.GetComponent<MonthScp>();
        }
        public void Click()
        {
            // AddYear ignores the click when the year after falls outside the playable range.
            monthScp.AddYear();
        }

        public void Disable()
        {
            GetComponent<Button>().interactable = false;
        }
        public void Enable()
        {
            GetComponent<Button>().interactable = true;
        }
    }
}
