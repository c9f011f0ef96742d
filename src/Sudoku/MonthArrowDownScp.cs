/*
 * Toggles the month drop list: Start caches the MonthScp on the parent object, and Click asks it
 * to show or hide the list.
 */
using Language;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;

namespace Sudoku
{
	public class MonthArrowDownScp : MonoBehaviour
	{
        // Start is called before the first frame update
        private MonthScp monthScp;

        void Start()
        {
            monthScp = transform.parent.GetComponent<MonthScp>();
        }
        public void Click()
        {
            monthScp.SwitchMonthDropList();
        }
    }
}
