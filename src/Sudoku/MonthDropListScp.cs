/*
 * Builds and animates a grid of twelve month cells for one year. Start clones the Drop01 child
 * eleven times under this object and scales the grid layout to the real rect size. Show hides
 * every cell, then a coroutine reveals them one by one for the year of the given yyyyMM month and
 * marks the matching cell as chosen.
 */
using Language;
using System.Globalization;
using System;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;
using System.Collections;

namespace Sudoku
{
	public class MonthDropListScp : MonoBehaviour
	{
        /// <summary>
        /// Design size of the grid. Start divides the real rect size by these to get the scale
        /// factors, so a zero here gives an infinite factor.
        /// </summary>
        public float originWidth;
        public float originHeight;

        private const int monthCnt = 12;

        private MonthDropScp[] monthDropScpList;

        // Start is called before the first frame update
        void Start()
        {
            if (monthDropScpList == null)
            {
                monthDropScpList = new MonthDropScp[monthCnt];
                monthDropScpList[0] = transform.Find("Drop01").GetComponent<MonthDropScp>();
                for (int i = 1; i < monthCnt; ++i)
                {
                    var gameObj = UnityEngine.Object.Instantiate(monthDropScpList[0].gameObject, monthDropScpList[0].transform.position, monthDropScpList[0].transform.rotation, transform);
                    MonthDropScp monthDropScp = gameObj.GetComponent<MonthDropScp>();
                    // Clones are named Drop02 to Drop12, so index i holds month i+1 of the year.
                    gameObj.name = string.Format("Drop{0:D2}", i + 1);
                    monthDropScpList[i] = monthDropScp;
                }
            }

            var rt = GetComponent<RectTransform>();

            float scaleX = rt.rect.size.x / originWidth;
            float scaleY = rt.rect.size.y / originHeight;

            var glg = GetComponent<GridLayoutGroup>();
            // Scaled padding is truncated to an int: a padding of 7 at scale 1.5 becomes 10, not
            // 11.
            glg.padding.left         = (int)(glg.padding.left * scaleX);
            glg.padding.right        = (int)(glg.padding.right * scaleX);
            glg.padding.top          = (int)(glg.padding.top * scaleY);
            glg.padding.bottom       = (int)(glg.padding.bottom * scaleY);
            glg.cellSize             = new Vector2(glg.cellSize.x * scaleX, glg.cellSize.y * scaleY);
            glg.spacing              = new Vector2(glg.spacing.x * scaleX, glg.spacing.y * scaleY);
        }

        public void Show(string month)
        {
            // Stopping the previous reveal first keeps an unfinished run from writing an older
            // year's cells over this one.
            StopAllCoroutines();

            for (int i = 0; i < monthCnt; ++i)
            {
                monthDropScpList[i].Hide();
            }
            StartCoroutine(ShowCoroutine(month));
        }
        private IEnumerator ShowCoroutine(string month)
        {
            float waitSec = 0.02f;
            yield return new WaitForSeconds(waitSec);

            // The year comes from the first day of the given month. Each cell gets that year plus
            // its own two-digit month, and only the cell equal to the argument is marked chosen.
            // Cells appear 0.02 s apart after an initial 0.02 s wait.
            string day   = string.Format("{0}01", month);
            int    tsBegin = Tools.GetTimeStamp(DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture));
            DateTime dtBegin = Tools.GetDateTime(tsBegin);
            string y = dtBegin.ToString("yyyy");
            for (int i = 0; i < monthCnt; ++i)
            {
                string _month    = string.Format("{0}{1:D2}", y, i + 1);
                var isChoosed    = _month == month;
                monthDropScpList[i].Show(_month, isChoosed);
                yield return new WaitForSeconds(waitSec);
            }
        }
    }
}
