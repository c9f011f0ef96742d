/*
 * Drives the calendar board's month header and its drop list. SetMonth stores a yyyyMM string and
 * refreshes the label and progress. The month and year steppers build the target month's first day
 * and accept it only if SudokuCalendarScp.DateScale puts it within 0 to 1; they then update both
 * the header and the board's calendar. Showing the drop list activates it with the year arrows and
 * blocks board clicks, and hiding it reverses both.
 */
using Language;
using System.Globalization;
using System;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;

namespace Sudoku
{
	public class MonthScp : MonoBehaviour
	{
        /// <summary>
        /// Current month as yyyyMM. Every stepper and the drop list parse it by appending 01, so it
        /// must be set through SetMonth before any of them run.
        /// </summary>
        private string month;
        private Text label;
        private Text progress;
        private MonthDropListScp monthDropList;
        private SudokuCalendarBoardScp sudokuCalendarBoardScp;
        private MonthProgressScp monthProgressScp;

        private Transform arrowDown;
        private Transform arrowLeft;
        private Transform arrowRight;

        // Awake, as the board's Start sets the month before this object's Start would run.
        void Awake()
        {
            label                   = transform.Find("Label").GetComponent<Text>();
            progress                = transform.Find("Progress").GetComponent<Text>();
            monthDropList           = transform.Find("DropList").GetComponent<MonthDropListScp>();
            monthProgressScp        = transform.Find("Progress").GetComponent<MonthProgressScp>();
            arrowDown               = transform.Find("ArrowDown");
            arrowLeft               = transform.Find("ArrowLeft");
            arrowRight              = transform.Find("ArrowRight");
            sudokuCalendarBoardScp  = transform.parent.GetComponent<SudokuCalendarBoardScp>();
        }

        /// <summary>
        /// Stays 1 until the first Update has run, so the hide below happens once.
        /// </summary>
        private int frameCnt = 1;
        // Update is called once per frame
        void Update()
        {
            if(frameCnt == 1)
            {
                // The hide waits for the first frame rather than Awake. A drop list that starts
                // active therefore still gets its Start, which builds the twelve cells that
                // MonthDropListScp.Show indexes.
                HideMonthDropList();
                ++frameCnt;
            }
        }

        public void SetMonth(string _month)
        {
            month = _month;
            ShowMonth();
            monthProgressScp.Show(month);
        }
        public void AddMonth()
        {
            string day  = string.Format("{0}01", month);
            DateTime dt = DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture);
            // The target is always the first of a month, so stepping from the last month of a year
            // rolls over to January of the next.
            DateTime _dt = dt.AddMonths(1);

            float t    = SudokuCalendarScp.DateScale(_dt);
            // A target outside 0 to 1 leaves the month, label and calendar unchanged.
            if (t >= 0 && t <= 1)
            {
                SetMonth(_dt.ToString("yyyyMM"));
                sudokuCalendarBoardScp.SetCalendar(_dt);
            }
        }
        public void MinusMonth()
        {
            string day  = string.Format("{0}01", month);
            DateTime dt = DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture);
            DateTime _dt = dt.AddMonths(-1);

            float t = SudokuCalendarScp.DateScale(_dt);
            if (t >= 0 && t <= 1)
            {
                SetMonth(_dt.ToString("yyyyMM"));
                sudokuCalendarBoardScp.SetCalendar(_dt);
            }
        }
        /// <summary>
        /// Steps on one year only if that date stays in range, as MinusYear does: the right arrow
        /// is enabled for any year that ends before today, whose later months may still be past it.
        /// </summary>
        public void AddYear()
        {
            string day      = string.Format("{0}01", month);
            // The year steps round-trip the first day through a Tools timestamp before adding a
            // year, while the month steps parse it directly.
            int    tsBegin  = Tools.GetTimeStamp(DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture));
            DateTime dtBegin  = Tools.GetDateTime(tsBegin);
            DateTime _dt      = dtBegin.AddYears(1);

            float t = SudokuCalendarScp.DateScale(_dt);
            if (t >= 0 && t <= 1)
            {
                SetMonth(_dt.ToString("yyyyMM"));
                sudokuCalendarBoardScp.SetCalendar(_dt);
                // Reopening the list redraws the twelve cells and the arrow states for the new
                // year.
                ShowMonthDropList();
            }
        }
        public void MinusYear()
        {
            string day       = string.Format("{0}01", month);
            int    tsBegin   = Tools.GetTimeStamp(DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture));
            DateTime dtBegin = Tools.GetDateTime(tsBegin);
            DateTime _dt     = dtBegin.AddYears(-1);

            float t = SudokuCalendarScp.DateScale(_dt);
            if (t >= 0 && t <= 1)
            {
                SetMonth(_dt.ToString("yyyyMM"));
                sudokuCalendarBoardScp.SetCalendar(_dt);
                ShowMonthDropList();
            }
        }

        private void ShowMonth()
        {
            string day       = string.Format("{0}01", month);
            int tsBegin      = Tools.GetTimeStamp(DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture));
            DateTime dtBegin = Tools.GetDateTime(tsBegin);
            string y         = dtBegin.ToString("yyyy");
            string m         = dtBegin.ToString("MM");
            // The two-digit month is the language key and the year its argument.
            LanguageBase.SetLanguage_Text(label.transform, m, new object[] { y });
        }

        public void ShowMonthDropList()
        {
            monthDropList.gameObject.SetActive(true);
            arrowLeft.gameObject.SetActive(true);
            arrowRight.gameObject.SetActive(true);
            monthDropList.Show(month);
            // Board cells stay unclickable while the list is open; HideMonthDropList re-enables
            // them.
            sudokuCalendarBoardScp.DisableClick();

            // Arrow states depend on the year's edge days, not on the shown month. Left is off
            // when January 1 scales to 0 or less, and right is off when December 31 scales to 1 or
            // more.
            var first = DateTime.ParseExact(string.Format("{0}0101", month.Substring(0, 4)), "yyyyMMdd", CultureInfo.InvariantCulture);
            if (SudokuCalendarScp.DateScale(first) <= 0)
            {
                arrowLeft.GetComponent<MonthArrowLeftScp>().Disable();
            }
            else
            {
                arrowLeft.GetComponent<MonthArrowLeftScp>().Enable();
            }

            var last = DateTime.ParseExact(string.Format("{0}1231", month.Substring(0, 4)), "yyyyMMdd", CultureInfo.InvariantCulture);
            if (SudokuCalendarScp.DateScale(last) >= 1)
            {
                arrowRight.GetComponent<MonthArrowRightScp>().Disable();
            }
            else
            {
                arrowRight.GetComponent<MonthArrowRightScp>().Enable();
            }
        }
        public void HideMonthDropList()
        {
            monthDropList.gameObject.SetActive(false);
            arrowLeft.gameObject.SetActive(false);
            arrowRight.gameObject.SetActive(false);
            sudokuCalendarBoardScp.EnableClick();
        }
        public void SwitchMonthDropList()
        {
            // activeSelf reflects only the list's own flag, which the show and hide methods set
            // directly.
            if (monthDropList.gameObject.activeSelf)
            {
                HideMonthDropList();
            }
            else
            {
                ShowMonthDropList();
            }
        }
    }
}
