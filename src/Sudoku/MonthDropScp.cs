/*
 * One cell of the month drop list. OnEnable looks up the calendar board, its Month object and this
 * cell's label and progress children. Show fills the cell for a yyyyMM month, and Hide and DeHide
 * toggle its visibility through alpha and child activity. Click moves the board's calendar to that
 * month and closes the list.
 */
using Language;
using System.Globalization;
using System;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;
using System.Collections.Generic;

namespace Sudoku
{
	public class MonthDropScp : MonoBehaviour
	{
        private string month;
        private SudokuCalendarBoardScp sudokuCalendarBoardScp;
        private MonthScp monthScp;
        private Text label;
        private MonthProgressScp progressScp;

        /// <summary>
        /// Background tint keyed by whether the cell is the chosen month: grey when chosen, white
        /// otherwise.
        /// </summary>
        static private Dictionary<bool, Color> backgroundColor = new Dictionary<bool, Color>()
        {
            {true, new Color(0.627451f, 0.627451f, 0.627451f)},
            {false, new Color(1, 1, 1)},

        };

        void OnEnable()
        {
            sudokuCalendarBoardScp = GameObject.Find("SudokuCalendar").transform.Find("Board").GetComponent<SudokuCalendarBoardScp>();
            monthScp               = sudokuCalendarBoardScp.transform.Find("Month").GetComponent<MonthScp>();
            label                  = transform.Find("Label").GetComponent<Text>();
            progressScp            = transform.Find("Progress").GetComponent<MonthProgressScp>();
        }

        public void Show(string _month, bool _isChoosed)
        {
            // DeHide runs first because MonthDropListScp hides every cell before revealing them.
            DeHide();

            month    = _month;
            DateTime dt = DateTime.ParseExact(string.Format("{0}01", month), "yyyyMMdd", CultureInfo.InvariantCulture);
            string y    = dt.ToString("yyyy");
            string m    = dt.ToString("MM");
            LanguageBase.SetLanguage_Text(label.transform, null, new object[0]);
            progressScp.Show(month);

            // The scale is taken on the first day of the month. Only a month scaling above 1 is
            // made unclickable.
            float t = SudokuCalendarScp.DateScale(dt);
            if (t > 1)
            {
                GetComponent<Button>().interactable = false;
            }
            else
            { 
                GetComponent<Button>().interactable = true;
            }
            GetComponent<RawImage>().color = backgroundColor[_isChoosed];
        }

        public void Hide()
        {
            label.gameObject.SetActive(false);
            progressScp.gameObject.SetActive(false);
            RawImage rm = GetComponent<RawImage>();
            // Only alpha drops to zero. The rgb is kept so DeHide can bring back the same tint.
            rm.color    = new Color(rm.color.r, rm.color.g, rm.color.b, 0f);
        }

        public void DeHide()
        {
            label.gameObject.SetActive(true);
            progressScp.gameObject.SetActive(true);
            RawImage rm = GetComponent<RawImage>();
            rm.color    = new Color(rm.color.r, rm.color.g, rm.color.b, 1f);
        }

        public void Click()
        {
            string   day      = string.Format("{0}01", month);
            int      tsBegin  = Tools.GetTimeStamp(DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture));
            DateTime dtBegin  = Tools.GetDateTime(tsBegin);

            // After the calendar moves, closing the list also re-enables board clicks through
            // MonthScp.
            sudokuCalendarBoardScp.SetCalendar(dtBegin);
            monthScp.HideMonthDropList();
        }
    }
}
