/*
 * Lays out one month as a 6 by 7 grid of day prefabs over a board picture, and turns taps and
 * horizontal swipes into day selection or month changes. Cell centers are fixed in picture pixels.
 * ResetSize derives the board's screen rectangle and picture-to-screen scales, and both
 * Screen2RowCol (input) and RowCol2Unit (placing days) convert through that state, so it must run
 * before SetCalendar and again whenever the board moves. SetCalendar rebuilds the daysArr grid
 * from GetDaysOfMonth and schedules a delayed click on the requested date. Selection changes go to
 * the parent SudokuCalendarScp through SetChooseDay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Language;
using ToolsScp;
using home;

namespace Sudoku {
    public class SudokuCalendarBoardScp : MonoBehaviour {
        /// <summary>
        /// Pixel size of the board picture; its height/width ratio fixes the board's aspect in
        /// OnEnable and both scale factors in ResetSize.
        /// </summary>
        private static Vector2 sizeBoardPicture = new Vector2(1242, 1200);
        /// <summary>
        /// Grid dimensions: x is the row count (weeks of a month) and y the column count (days,
        /// indexed by DayOfWeek).
        /// </summary>
        private static Vector2Int rowColTotal = new Vector2Int(6, 7);
        /// <summary>
        /// Center of the cell at row 0, column 0 in picture pixels, measured from the picture's
        /// bottom-left corner like the board offsets below.
        /// </summary>
        private static Vector2 originPiecePicture = new Vector2(184, 192);
        /// <summary>
        /// x and y are a cell's size in picture pixels; z is the gap added between neighbouring
        /// cells, zero here, so centers are exactly 146.5 apart.
        /// </summary>
        private static Vector3 sizePiecePicture = new Vector3(146.5f, 146.5f, 0);
        private CameraScp cameraScp;
        public Transform dayPref;
        private float scaleWidthPicture2Screen;
        private float scaleHeightPicture2Screen;
        /// <summary>
        /// Cell centers in picture pixels, indexed [row, col]; filled by ResetSize.
        /// </summary>
        private Vector2[,] centerPosPictureArr;
        /// <summary>
        /// Board rectangle in screen pixels, recomputed by ResetSize from the board's current
        /// position.
        /// </summary>
        private Vector2 leftBottomScreen;
        private Vector2 rightTopScreen;
        private MonthScp monthScp;
        /// <summary>
        /// Day prefabs currently on the board by [row, col]; cells with no day of the month stay
        /// null.
        /// </summary>
        private DayPrefScp[,] daysArr;
        private SudokuCalendarScp sudokuCalendarScp;
        private bool inited = false;
        /// <summary>
        /// When false, Update still records press and release positions but ignores the release.
        /// </summary>
        private bool clickEnable = true;
        private Vector2 mouseDownPositionScreen;
        private Vector2 mouseUpPositionScreen;

        /// <summary>
        /// The body runs once. It sizes the board rect to the picture's aspect ratio, so a width of
        /// 1000 gives a height of 1200/1242*1000 ≈ 966, then shrinks both by 0.7 when the stored
        /// screen_scale is SMALL.
        /// </summary>
        private void OnEnable() {
            if (!this.inited) {
                RectTransform rectTransform = this.GetComponent<RectTransform>();
                float width = rectTransform.rect.width;
                float height = sizeBoardPicture.y / sizeBoardPicture.x * width;
                // Enum.Parse throws if the stored string is empty or not a ScreenScale name.
                AppEntryScp.ScreenScale screenScale = (AppEntryScp.ScreenScale)Enum.Parse(typeof(AppEntryScp.ScreenScale), PlayerPrefs.GetString("screen_scale"));
                if (screenScale == AppEntryScp.ScreenScale.SMALL) {
                    width *= 0.7f;
                    height *= 0.7f;
                }
                Tools.SetRectTransformSize(rectTransform, new Vector2(width, height));
                this.inited = true;
            }
        }

        /// <summary>
        /// Rebuilds the state every conversion below depends on: the board's screen rectangle
        /// centered on its screen position, the screen-per-picture-pixel scale on each axis, and
        /// the grid of cell centers. If it is not called after the board moves or resizes, taps map
        /// to stale cells.
        /// </summary>
        public void ResetSize() {
            RectTransform rectTransform = this.GetComponent<RectTransform>();

            Vector2 transformCenterScreen = cameraScp.GetPositionInScreen(transform.position);

            float widthScreen = rectTransform.rect.width;
            float heightScreen = rectTransform.rect.height;
            this.leftBottomScreen = new Vector2(transformCenterScreen.x - widthScreen / 2, transformCenterScreen.y - heightScreen / 2);
            this.rightTopScreen = new Vector2(transformCenterScreen.x + widthScreen / 2, transformCenterScreen.y + heightScreen / 2);

            float widthPicture = SudokuCalendarBoardScp.sizeBoardPicture.x;
            float heightPicture = SudokuCalendarBoardScp.sizeBoardPicture.y;
            // OnEnable sizes the rect to the picture's aspect ratio, so these two scales normally
            // match.
            this.scaleWidthPicture2Screen = widthScreen / widthPicture;
            this.scaleHeightPicture2Screen = heightScreen / heightPicture;

            int rowTotal = SudokuCalendarBoardScp.rowColTotal.x;
            int colTotal = SudokuCalendarBoardScp.rowColTotal.y;
            float originX = SudokuCalendarBoardScp.originPiecePicture.x;
            float originY = SudokuCalendarBoardScp.originPiecePicture.y;
            float sizeX = SudokuCalendarBoardScp.sizePiecePicture.x;
            float sizeY = SudokuCalendarBoardScp.sizePiecePicture.y;
            float interval = SudokuCalendarBoardScp.sizePiecePicture.z;
            this.centerPosPictureArr = new Vector2[rowTotal, colTotal];
            for (int i = 0; i < rowTotal; i++) {
                for (int j = 0; j < colTotal; j++) {
                    // Row 0 col 0 is (184, 192); row 5 col 6 is (184 + 6*146.5, 192 + 5*146.5) =
                    // (1063, 924.5).
                    float x = originX + (sizeX + interval) * j;
                    float y = originY + (sizeY + interval) * i;
                    centerPosPictureArr[i, j] = new Vector2(x, y);
                }
            }
        }

        /// <summary>
        /// The camera and ResetSize must be ready before SetCalendar, which places days through
        /// RowCol2Unit and GetPieceSizeScreen. sudokuCalendarScp must also be set first, because
        /// ResetDays calls SetChooseDay on it.
        /// </summary>
        private void Start() {
            GameObject uiCameraObject = GameObject.Find("UICamera");
            this.cameraScp = uiCameraObject.GetComponent<CameraScp>();

            this.ResetSize();
            this.sudokuCalendarScp = this.transform.parent.GetComponent<SudokuCalendarScp>();
            
            this.SetCalendar(DateTime.Now);
        }

        private void Update() {
            // Input is handled only while the parent calendar reports itself shown.
            if (this.sudokuCalendarScp.IsShow()) {
                if (Input.GetMouseButtonDown(0)) {
                    this.mouseDownPositionScreen = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
                if (Input.GetMouseButtonUp(0)) {
                    this.mouseUpPositionScreen = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
                // On release, a left or right swipe from the press point changes the month; any
                // other gesture, including no movement, counts as a tap on the cell under the
                // release point.
                if (this.clickEnable) {
                    if (Input.GetMouseButtonUp(0)) {
                        MouseSliderScp.SlideDirection slideDirection = MouseSliderScp.GetSlideDirection(this.mouseDownPositionScreen, this.mouseUpPositionScreen);
                        if (slideDirection == MouseSliderScp.SlideDirection.RIGHT || slideDirection == MouseSliderScp.SlideDirection.LEFT) {
                            this.OnSlide(slideDirection);
                        } else {
                            Vector2Int rowCol = this.Screen2RowCol(this.mouseUpPositionScreen);
                            this.OnClick(rowCol.x, rowCol.y);
                        }
                    }
                }
            }
        }

        public void EnableClick() {
            this.clickEnable = true;
        }

        public void DisableClick() {
            this.clickEnable = false;
        }

        /// <summary>
        /// Shows the current month and selects today.
        /// </summary>
        public void SetCalendar() {
            this.SetCalendar(DateTime.Now);
        }

        /// <summary>
        /// Rebuilds the board for the month that contains dateTime. It clears the previous prefabs,
        /// creates one prefab per day at its grid cell, then selects dateTime's cell after a delay.
        /// If no generated day string equals dateTime's, the target stays (-1, -1) and nothing is
        /// selected.
        /// </summary>
        public void SetCalendar(DateTime dateTime) {
            // 获取月份脚本
            this.monthScp = this.transform.Find("Month").GetComponent<MonthScp>();
            
            // 获取年月日
            string target_month = dateTime.ToString("yyyyMM");
            string target_day = dateTime.ToString("yyyyMMdd");

            // 设置月
            this.monthScp.SetMonth(target_month);

            // 重置所有当前日期预设体
            this.ResetDays();

            // 取出游戏板
            Transform board = this.transform.Find("Day");

            // 获取目标日期矩阵位置
            Vector2Int targetRowCol = new Vector2Int(-1, -1);

            // 获取月内所有日期
            foreach (var item in GetDaysOfMonth(target_month)) {
                string day = item.T1;
                int weekth = item.T2;
                int week = item.T3;
                // A month starting on Wednesday puts day 1 at weekth 1, DayOfWeek 3, which is row
                // 5, column 3.
                Vector2Int rowCol = WeekToRowCol(weekth, week);
                int row = rowCol.x;
                int col = rowCol.y;
                if (day == target_day) {
                    targetRowCol = new Vector2Int(row, col);
                }
                Vector3 unit = this.RowCol2Unit(row, col);
                // The prefab takes the cell's world x and z but the board's own y plus 0.1, so
                // each day sits just above the board under the Day child.
                Transform dayObj = Instantiate(this.dayPref, new Vector3(unit.x, this.transform.position.y + 0.1f, unit.z), this.transform.rotation, board);
                Tools.SetRectTransformSize(dayObj.GetComponent<RectTransform>(), this.GetPieceSizeScreen());
                DayPrefScp dayPrefScp = dayObj.GetComponent<DayPrefScp>();
                dayPrefScp.SetDay(day, weekth, week);
                daysArr[row, col] = dayPrefScp;
            }

            // Selection goes through OnClickAfterWhile, so it happens half a second later and only
            // if that cell's prefab reports itself interactive.
            if (targetRowCol.x >= 0 && targetRowCol.y >= 0) {
                this.StartCoroutine(this.OnClickAfterWhile(targetRowCol.x, targetRowCol.y));
            }
        }

        /// <summary>
        /// Empties the grid before a month is drawn. The first call allocates the 6 by 7 array;
        /// later calls destroy every placed prefab and null its cell. Either way the chosen day is
        /// cleared.
        /// </summary>
        private void ResetDays() {
            int rowTotal = SudokuCalendarBoardScp.rowColTotal.x;
            int colTotal = SudokuCalendarBoardScp.rowColTotal.y;

            if (this.daysArr == null) {
                this.daysArr = new DayPrefScp[rowTotal, colTotal];
                for (int i = 0; i < rowTotal; i++) {
                    for (int j = 0; j < colTotal; j++) {
                        this.daysArr[i, j] = null;
                    }
                }
            } else {
                for (int i = 0; i < rowTotal; i++) {
                    for (int j = 0; j < colTotal; j++) {
                        if (this.daysArr[i, j] != null) {
                            // DestroyImmediate removes the object at once rather than at the end
                            // of the frame, so it is gone before SetCalendar creates the new
                            // month's prefabs in the same call.
                            DestroyImmediate(this.daysArr[i, j].gameObject);
                            this.daysArr[i, j] = null;
                        }
                    }
                }
            }

            this.sudokuCalendarScp.SetChooseDay(null);
        }

        /// <summary>
        /// Maps week of month (from 1) and DayOfWeek (0 = Sunday) to a cell, with week 1 on the
        /// highest row: weekth 1 gives row 5, weekth 6 gives row 0. Picture y grows upward, so the
        /// first week appears at the top. A month of 31 days starting on Saturday spans weeks 1 to
        /// 6, the most possible, so the row stays within 0 to 5.
        /// </summary>
        public static Vector2Int WeekToRowCol(int weekth, int week) {
            int rowTotal = SudokuCalendarBoardScp.rowColTotal.x;
            int colTotal = SudokuCalendarBoardScp.rowColTotal.y;
            
            int row = rowTotal - 1 - (weekth - 1);
            int col = week;

            return new Vector2Int(row, col);
        }

        /// <summary>
        /// Lazily yields every day of a yyyyMM month as (yyyyMMdd, week of month from 1,
        /// DayOfWeek). Days come from stepping the first day's timestamp by 86400 seconds.
        /// </summary>
        public static IEnumerable<Triple<string, int, int>> GetDaysOfMonth(string month) {
            string day = string.Format("{0}01", month);

            // 获取每月第一天的时间戳
            int ts_day_first = Tools.GetTimeStamp(DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture));
            DateTime dt_day_first = Tools.GetDateTime(ts_day_first);
            int year = int.Parse(dt_day_first.ToString("yyyy"));
            int mon = int.Parse(dt_day_first.ToString("MM"));

            // 获取当月天数
            int daysInMonth = DateTime.DaysInMonth(year, mon);

            int weekth = 1;

            for (int i = 0; i < daysInMonth; i++) {
                // 获取每月某天的时间戳
                int ts_day = ts_day_first + 24 * 3600 * i;
                DateTime dt_day = Tools.GetDateTime(ts_day);
                string day_i = dt_day.ToString("yyyyMMdd");
                int week = SudokuCalendarBoardScp.GetWeekOfDay(day_i);
                yield return new Triple<string, int, int>(day_i, weekth, week);
                // DayOfWeek 6 is Saturday, so weeks run Sunday to Saturday. If day 1 is a Friday,
                // days 1 and 2 are week 1 and day 3 starts week 2.
                if (week >= 6) {
                    weekth++;
                }
            }
        }

        /// <summary>
        /// Returns DayOfWeek as an int, 0 for Sunday through 6 for Saturday, after a round trip
        /// through Tools' timestamp conversion; the input must be yyyyMMdd or ParseExact throws.
        /// </summary>
        public static int GetWeekOfDay(string day) {
            int ts_day = Tools.GetTimeStamp(DateTime.ParseExact(day, "yyyyMMdd", CultureInfo.InvariantCulture));
            DateTime dt_day = Tools.GetDateTime(ts_day);
            return (int)dt_day.DayOfWeek;
        }

        /// <summary>
        /// Negative indices (a miss from Screen2RowCol) and empty or non-interactive cells are
        /// ignored. Otherwise every day is deselected first, which also clears the chosen day, and
        /// then the chosen day is set to this cell's day.
        /// </summary>
        private void OnClick(int row, int col) {
            if (row < 0 || col < 0) {
                return;
            }
            DayPrefScp dayPrefScp = this.daysArr[row, col];
            if (dayPrefScp != null && dayPrefScp.IsInteractive()) {
                this.DeClickAll();
                dayPrefScp.OnClick();
                this.sudokuCalendarScp.SetChooseDay(dayPrefScp.GetDay());
            }
        }

        /// <summary>
        /// A left swipe moves the month forward and a right swipe moves it back.
        /// </summary>
        private void OnSlide(MouseSliderScp.SlideDirection direction) {
            switch (direction) {
                case MouseSliderScp.SlideDirection.LEFT:
                    this.monthScp.AddMonth();
                    break;
                case MouseSliderScp.SlideDirection.RIGHT:
                    this.monthScp.MinusMonth();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Waits half a second, then clicks through the same checks as a tap.
        /// </summary>
        private IEnumerator OnClickAfterWhile(int row, int col) {
            yield return new WaitForSeconds(0.5f);
            this.OnClick(row, col);
        }

        private void DeClickAll() {
            foreach (var item in DayPrefScpIter()) {
                item.DeClick();
            }
            this.sudokuCalendarScp.SetChooseDay(null);
        }

        private IEnumerable<DayPrefScp> DayPrefScpIter() {
            int rowTotal = SudokuCalendarBoardScp.rowColTotal.x;
            int colTotal = SudokuCalendarBoardScp.rowColTotal.y;
            for (int i = 0; i < rowTotal; i++) {
                for (int j = 0; j < colTotal; j++) {
                    DayPrefScp dayPrefScp = this.daysArr[i, j];
                    if (dayPrefScp != null) {
                        yield return dayPrefScp;
                    }
                }
            }
        }

        /// <summary>
        /// Converts a full-screen point to an offset from the board's bottom-left corner. Points on
        /// the edges count as inside; points outside give (-1, -1).
        /// </summary>
        private Vector2 ScreenMapFull2Board(float widthScreenFull, float heightScreenFull) {
            if (widthScreenFull >= this.leftBottomScreen.x && widthScreenFull <= this.rightTopScreen.x &&
            heightScreenFull >= this.leftBottomScreen.y && heightScreenFull <= this.rightTopScreen.y) {
                float widthScreenBoard = widthScreenFull - this.leftBottomScreen.x;
                float heightScreenBoard = heightScreenFull - this.leftBottomScreen.y;
                return new Vector2(widthScreenBoard, heightScreenBoard);
            } else {
                return new Vector2(-1, -1);
            }
        }

        /// <summary>
        /// Inverse of ScreenMapFull2Board, with no bounds check.
        /// </summary>
        private Vector2 ScreenMapBoard2Full(float widthScreenBoard, float heightScreenBoard) {
            float widthScreenFull = widthScreenBoard + this.leftBottomScreen.x;
            float heightScreenFull = heightScreenBoard + this.leftBottomScreen.y;
            return new Vector2(widthScreenFull, heightScreenFull);
        }

        /// <summary>
        /// Maps a screen point to the [row, col] of the nearest cell center in picture space. It
        /// returns (-1, -1) when the point is off the board or too far from every center.
        /// </summary>
        public Vector2Int Screen2RowCol(Vector2 screenPos) {
            int retRow = -1, retCol = -1;

            // 映射全屏位置到游戏板上
            float widthScreenFull = screenPos.x;
            float heightScreenFull = screenPos.y;
            Vector2 boardPos = this.ScreenMapFull2Board(widthScreenFull, heightScreenFull);
            if (boardPos.x < 0 || boardPos.y < 0) {
                return new Vector2Int(retRow, retCol);
            }

            // 映射游戏板位置到图片
            float widthPicture = SpaceMap.Screen2Picture(boardPos.x, this.scaleWidthPicture2Screen);
            float heightPicture = SpaceMap.Screen2Picture(boardPos.y, this.scaleHeightPicture2Screen);

            // 遍历图片中的所有中心点，取最近者
            int rowTotal = SudokuCalendarBoardScp.rowColTotal.x;
            int colTotal = SudokuCalendarBoardScp.rowColTotal.y;
            float minDist = float.MaxValue;
            for (int i = 0; i < rowTotal; i++) {
                for (int j = 0; j < colTotal; j++) {
                    Vector2 posCenter = this.centerPosPictureArr[i, j];
                    float dist = Vector2.Distance(posCenter, new Vector2(widthPicture, heightPicture));
                    // The strict comparison keeps the first of equally near centers, which has the
                    // lowest row, then the lowest column.
                    if (dist < minDist) {
                        retRow = i;
                        retCol = j;
                        minDist = dist;
                    }
                }
            }

            // 如果与图片中最近的距离大于半个图标尺寸，认为无法点击
            float sizeX = SudokuCalendarBoardScp.sizePiecePicture.x;
            float sizeY = SudokuCalendarBoardScp.sizePiecePicture.y;
            // Half the cell diagonal: sqrt(146.5² + 146.5²) / 2 ≈ 103.6 picture pixels, so any
            // point inside a cell's square passes.
            float widthSquarePicture = Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2));
            float distCanMouseMax = widthSquarePicture / 2;
            if (minDist > distCanMouseMax) {
                return new Vector2Int(-1, -1);
            }

            // 返回
            return new Vector2Int(retRow, retCol);
        }

        /// <summary>
        /// Scales a cell center from picture pixels to a board offset, then shifts it to
        /// full-screen coordinates; row and col must be inside the 6 by 7 grid or the array access
        /// throws.
        /// </summary>
        public Vector2 RowCol2Screen(int row, int col) {
            Vector2 posPicture = this.centerPosPictureArr[row, col];

            // 映射图片中的位置到游戏板上
            float widthScreenBoard = SpaceMap.Picture2Screen(posPicture.x, this.scaleWidthPicture2Screen);
            float heightScreenBoard = SpaceMap.Picture2Screen(posPicture.y, this.scaleHeightPicture2Screen);

            // 映射游戏板位置到全屏
            return this.ScreenMapBoard2Full(widthScreenBoard, heightScreenBoard);
        }

        /// <summary>
        /// World position of a cell center, used to place day prefabs.
        /// </summary>
        public Vector3 RowCol2Unit(int row, int col) {
            Vector2 posScreen = this.RowCol2Screen(row, col);
            return this.cameraScp.GetPositionInWorld(posScreen.x, posScreen.y);
        }

        /// <summary>
        /// A cell's 146.5 picture pixels on each axis, scaled by that axis's factor from ResetSize.
        /// </summary>
        public Vector2 GetPieceSizeScreen() {
            Vector3 pieceSizePicture = SudokuCalendarBoardScp.sizePiecePicture;
            float widthPicture = pieceSizePicture.x;
            float heightPicture = pieceSizePicture.y;
            float widthScreen = SpaceMap.Picture2Screen(widthPicture, this.scaleWidthPicture2Screen);
            float heightScreen = SpaceMap.Picture2Screen(heightPicture, this.scaleHeightPicture2Screen);
            return new Vector2(widthScreen, heightScreen);
        }
    }
}
