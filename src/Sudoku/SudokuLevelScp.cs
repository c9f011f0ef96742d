/*
 * Runs the slide-in panel for picking a dated Sudoku level, where each day from the calendar start
 * date is one level and 16 days make up a page. Show works out the page and part for a date, tells
 * the page child which paging arrows apply, and starts a slide that Update moves forward each
 * frame. AddPage and MinusPage keep the page between the page of the start date and the page of
 * the latest recorded round for the current mode. The static helpers convert in both directions
 * between dates and page, part and level numbers. SudokuLevelSureScp reads the chosen day back
 * through GetChooseDay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using home;

namespace Sudoku {
    public class SudokuLevelScp : MonoBehaviour {
        /// <summary>
        /// Days per page. Page and part are 1-based, so a day offset d from the start date lands on
        /// page d/16+1, part d%16+1.
        /// </summary>
        public const int partCntOfOnePage = 16;
        public GameStarterScp.GAMEMODE gameMode { get; private set; }
        private Vector3 positionHide;
        private Vector3 positionShow;
        private bool isShow;
        /// <summary>
        /// Slide direction. 1 moves toward positionShow, -1 toward positionHide and 0 is idle. Show
        /// and Hide set it, and Update clears it on arrival.
        /// </summary>
        private int moveStatus;
        private float moveSpeed;
        private float moveDistance;
        /// <summary>
        /// Page currently displayed. part is the day slot that Show picked, and it is kept when
        /// paging.
        /// </summary>
        private int page;
        private int part;
        private SudokuLevelPageScp pageScp;
        private Text title;
        private Button sureButton;

        private void Start() {
            // The position at start becomes the hidden resting place. The shown place is taken
            // from the SudokuLevelShow object.
            positionHide = transform.position;
            positionShow = GameObject.Find("SudokuLevelShow").transform.position;
            moveDistance = Vector3.Distance(positionShow, positionHide);
            // The speed is set so that a full slide takes about 0.3 seconds, whatever the
            // distance.
            moveSpeed = moveDistance / 0.3f;

            pageScp = transform.Find("Board").Find("Page").GetComponent<SudokuLevelPageScp>();
            title = transform.Find("Board").Find("Banner").Find("Title").GetComponent<Text>();
            sureButton = transform.Find("Board").Find("SureButton").GetComponent<Button>();
        }

        private void Update() {
            if (moveStatus != 0) {
                Vector3 positionTo = moveStatus > 0 ? positionShow : positionHide;
                // Once the panel is within 1% of the full distance it snaps onto the target, so
                // the slide ends exactly there and moveStatus goes back to 0.
                if (Vector3.Distance(transform.position, positionTo) < moveDistance / 100) {
                    transform.position = positionTo;
                    moveStatus = 0;
                } else {
                    float distance = moveSpeed * Time.deltaTime;
                    transform.position = Vector3.MoveTowards(transform.position, positionTo, distance);
                }
            }
        }

        public bool IsShow() {
            return isShow;
        }

        public void Show(GameStarterScp.GAMEMODE _gameMode, DateTime _dt) {
            gameMode = _gameMode;
            // Opens on the slot that holds _dt. For example, a date 20 days after the start date
            // gives page 2, part 5.
            Vector2Int choosed = GetPageAndPart(_dt);
            page = choosed.x;
            part = choosed.y;
            SetPage(page, part);
            // The title text is localized using the mode's enum name as the key.
            Language.LanguageBase.SetLanguage_Text(title.transform, gameMode.ToString());
            // The slide only starts when the panel is hidden, so a repeated Show call just
            // refreshes the page and title.
            if (!IsShow()) {
                moveStatus = 1;
                isShow = true;
            }
        }

        public void Hide() {
            if (IsShow()) {
                moveStatus = -1;
                isShow = false;
            }
        }

        public void AddPage() {
            // Paging forward stops on the page that holds the latest recorded day for this mode.
            if (PageScaleEnd(gameMode, page) < 0) {
                page += 1;
                SetPage(page, part);
            }
        }

        public void MinusPage() {
            // Paging back stops on the page that holds the calendar start date.
            if (PageScaleBegin(gameMode, page) > 0) {
                page -= 1;
                SetPage(page, part);
            }
        }

        private void SetPage(int _page, int _part) {
            // The two flags tell the page whether an earlier page and a later page can be reached,
            // which lets it enable or disable its paging controls.
            pageScp.ShowPage(_page, _part, PageScaleBegin(gameMode, _page) > 0, PageScaleEnd(gameMode, _page) < 0);
        }

        public Vector2Int GetChoosePageAndPart() {
            // The part comes from the selection made in the page child, while the page is this
            // panel's own.
            int part = pageScp.GetChoosedPart();
            return new Vector2Int(page, part);
        }

        public string GetChooseDay() {
            Vector2Int pageAndPart = GetChoosePageAndPart();
            int page = pageAndPart.x, part = pageAndPart.y;
            // A part of 0 or less counts as no choice and gives null, and SudokuLevelSureScp.Click
            // then does nothing. Otherwise the date is formatted as eight digits: year, month,
            // day.
            string dayStr = part > 0 ? GetDateTime(page, part).ToString("yyyyMMdd") : null;
            return dayStr;
        }

        /// <summary>返回-1表示在起始页之前，返回1表示在起始页之后，0表示刚好是起始页</summary>
        private static float PageScaleBegin(GameStarterScp.GAMEMODE gameMode, int page) {
            GameRecorderScp gameRecorder = GameRecorderScp.GetGameRecorder();
            RoundRecorder latestRoundRecorder = gameRecorder.GetLatestRoundRecoder(gameMode);
            System.DateTime dtBegin = SudokuCalendarScp.GetStartDate();
            var pageAndPart = GetPageAndPart(dtBegin);
            int pageBegin = pageAndPart.x;
            if (page < pageBegin) {
                return -1;
            } else if (page == pageBegin) {
                return 0;
            } else {
                return 1;
            }
        }
        /// <summary>
        /// Compares page with the page of the latest recorded round for the mode, or with the start
        /// date's page when no round exists. It returns -1 before that page, 0 on it and 1 after
        /// it.
        /// </summary>
        private static float PageScaleEnd(GameStarterScp.GAMEMODE gameMode, int page) {
            GameRecorderScp gameRecorder = GameRecorderScp.GetGameRecorder();
            RoundRecorder latestRoundRecorder = gameRecorder.GetLatestRoundRecoder(gameMode);
            System.DateTime dtLatest = latestRoundRecorder == null ? SudokuCalendarScp.GetStartDate() : latestRoundRecorder.GetTimeDay();
            var pageAndPart = GetPageAndPart(dtLatest);
            int pageLatest = pageAndPart.x;
            if (page < pageLatest) {
                return -1;
            } else if (page == pageLatest) {
                return 0;
            } else {
                return 1;
            }
        }
        /// <summary>
        /// Status of one day slot. It returns -1 when the slot's date is after the latest recorded
        /// day (or after the start date if nothing is recorded), 1 when a complete round exists for
        /// that date, and 0 otherwise. A date equal to the latest day is not -1, because only a
        /// strictly positive difference counts.
        /// </summary>
        public static int GetPartStatus(GameStarterScp.GAMEMODE gameMode, int page, int part) {
            GameRecorderScp gameRecorder = GameRecorderScp.GetGameRecorder();
            RoundRecorder latestRoundRecorder = gameRecorder.GetLatestRoundRecoder(gameMode);
            System.DateTime dtLatest = latestRoundRecorder == null ? SudokuCalendarScp.GetStartDate() : latestRoundRecorder.GetTimeDay();
            System.DateTime dtPage = GetDateTime(page, part);
            RoundRecorder roundRecorderPage = gameRecorder.GetRoundRecorder(gameMode, dtPage);
            if ((dtPage - dtLatest).TotalSeconds > 0) {
                return -1;
            } else if (roundRecorderPage != null && roundRecorderPage.IsComplete()) {
                return 1;
            } else {
                return 0;
            }
        }
        public static Vector2Int GetPageAndPart(System.DateTime dt) {
            System.DateTime dtBegin = SudokuCalendarScp.GetStartDate();
            // Partial days are truncated. Because C# integer division truncates toward zero, a
            // date one day before the start gives page 1, part 0.
            int daySpan = (int)(dt - dtBegin).TotalDays;
            int page = daySpan / partCntOfOnePage;
            int part = daySpan % partCntOfOnePage;
            return new Vector2Int(page + 1, part + 1);
        }
        public static Vector3Int GetPageAndPartAndLevel(System.DateTime dt) {
            Vector2Int pageAndPart = GetPageAndPart(dt);
            int page = pageAndPart.x;
            int part = pageAndPart.y;
            int level = GetLevel(page, part);
            return new Vector3Int(page, part, level);
        }
        public static int GetLevel(int page, int part) {
            // The level is the 1-based day index. Page 2, part 5 gives 16 + 5 = 21.
            return (page - 1) * partCntOfOnePage + part;
        }
        public static System.DateTime GetDateTime(int page, int part) {
            // This reverses GetPageAndPart for parts 1 to 16. Page 2, part 5 gives a span of 20,
            // so the result is the start date plus 20 days.
            int span = (page - 1) * partCntOfOnePage + (part - 1);
            return SudokuCalendarScp.GetStartDate().AddDays(span);
        }

        public void SetSureButton(bool canInteractive) {
            sureButton.interactable = canInteractive;
        }
    }
}
