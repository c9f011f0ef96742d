/*
 * Slides the calendar panel between its starting position and the SudokuCalendarShow object's
 * position, and holds the chosen day and game mode that the sure button reads. Show and Hide only
 * set moveStatus and isShow. Update then moves the panel frame by frame and, on arrival, calls the
 * board's ResetSize so tap mapping follows the new position. SetChooseDay, called by the board,
 * switches the sure button between play and replay text using the game recorder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using ToolsScp;
using Language;
using home;

namespace Sudoku {
    public class SudokuCalendarScp : MonoBehaviour {
        /// <summary>
        /// Day zero of the puzzle calendar, as yyyyMMdd; SudokuDataScp counts date offsets from it.
        /// </summary>
        public const String startDay = "20180101";
        private String chooseDay;
        public GameStarterScp.GAMEMODE gameMode;
        private SudokuBoardScp sudokuBoardScp;
        private SudokuCalendarBoardScp sudokuCalendarBoard;
        private Text title;
        private Vector3 positionHide;
        private Vector3 positionShow;
        private bool isShow = false;
        /// <summary>
        /// +1 while sliding in, -1 while sliding out, 0 when idle.
        /// </summary>
        private int moveStatus = 0;
        private float moveSpeed;
        private float moveDistance;

        public static DateTime GetStartDate() {
            return DateTime.ParseExact(startDay, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        void Start() {
            this.positionHide = this.transform.position;
            this.positionShow = GameObject.Find("SudokuCalendarShow").transform.position;
            this.sudokuCalendarBoard = this.transform.Find("Board").GetComponent<SudokuCalendarBoardScp>();
            this.title = this.transform.Find("Board").Find("Banner").Find("Title").GetComponent<Text>();
            GameObject sudokuBoardObject = GameObject.Find("SudokuBoard");
            this.sudokuBoardScp = sudokuBoardObject.GetComponent<SudokuBoardScp>();
            this.moveDistance = Vector3.Distance(this.positionShow, this.positionHide);
            // Gives a speed at which a full slide takes about 0.3 seconds.
            this.moveSpeed = this.moveDistance / 0.3f;
        }

        void Update() {
            if (this.moveStatus != 0) {
                Vector3 posDest = (this.moveStatus > 0) ? this.positionShow : this.positionHide;
                // Snaps to the target once it is closer than 1% of the slide distance.
                if (Vector3.Distance(this.transform.position, posDest) < this.moveDistance / 100) {
                    this.transform.position = posDest;
                    // The board's screen rectangle depends on its position, so it is recomputed
                    // after each move.
                    this.sudokuCalendarBoard.ResetSize();
                    this.moveStatus = 0;
                } else {
                    float step = this.moveSpeed * Time.deltaTime;
                    this.transform.position = Vector3.MoveTowards(this.transform.position, posDest, step);
                }
            }
        }

        /// <summary>
        /// Returns the fraction of the span from dtBegin to dtEnd that has passed at dtNow: halfway
        /// gives 0.5, dtBegin gives 0, and times past dtEnd exceed 1. The division is in float, so
        /// equal begin and end timestamps give infinity or NaN rather than an exception.
        /// </summary>
        public static float DateScale(DateTime dtBegin, DateTime dtEnd, DateTime dtNow) {
            return ((float)Tools.GetTimeStamp(dtNow) - (float)Tools.GetTimeStamp(dtBegin)) / ((float)Tools.GetTimeStamp(dtEnd) - (float)Tools.GetTimeStamp(dtBegin));
        }

        /// <summary>
        /// Measures from the start date to now, so today gives close to 1.
        /// </summary>
        public static float DateScale(DateTime dtNow) {
            DateTime dtBegin = SudokuCalendarScp.GetStartDate();
            DateTime dtEnd = DateTime.Now;
            return SudokuCalendarScp.DateScale(dtBegin, dtEnd, dtNow);
        }

        public bool IsShow() {
            return this.isShow;
        }

        /// <summary>
        /// Always reloads the board for _dt and retitles it with the mode name. The slide-in and
        /// the ClickOff call on the sudoku board happen only if the panel was hidden.
        /// </summary>
        public void Show(GameStarterScp.GAMEMODE _gameMode, DateTime _dt) {
            this.gameMode = _gameMode;
            this.gameObject.SetActive(true);
            this.sudokuCalendarBoard.SetCalendar(_dt);
            LanguageBase.SetLanguage_Text(this.title.transform, gameMode.ToString());
            if (!this.IsShow()) {
                this.moveStatus = 1;
                this.sudokuBoardScp.ClickOff();
                this.isShow = true;
            }
        }

        /// <summary>
        /// isShow turns false at once, so the board stops handling input while the panel is still
        /// sliding out.
        /// </summary>
        public void Hide() {
            if (this.IsShow()) {
                this.moveStatus = -1;
                this.isShow = false;
            }
        }

        private IEnumerator MoveCoroutine(Vector3 positionTo) {
            float timeCost = 0.5f;
            Vector3 positionFrom = this.transform.position;

            float theta = 0;
            while(theta <= Mathf.PI / 2) {
                float ratio = Mathf.Sin(theta);
                this.transform.position = Vector3.Lerp(positionFrom, positionTo, ratio);
                float delta = Mathf.PI / (timeCost / Time.deltaTime);
                theta += delta;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            
            this.transform.position = positionTo;
            this.sudokuCalendarBoard.ResetSize();
        }

        /// <summary>
        /// Stores the chosen day (yyyyMMdd, or null for none). The sure button reads Replay only
        /// when a recorded round for this mode and day is complete; otherwise it reads Play.
        /// </summary>
        public void SetChooseDay(String day) {
            this.chooseDay = day;
            if (this.chooseDay == null) {
                this.transform.Find("Board").Find("SureButton").GetComponent<SudokuCalendarSureButtonScp>().SetText_Play();
            } else {
                GameRecorderScp gameRecorder = GameRecorderScp.GetGameRecorder();
                RoundRecorder roundRecorder = gameRecorder.GetRoundRecorder(this.gameMode, DateTime.ParseExact(this.chooseDay, "yyyyMMdd", CultureInfo.InvariantCulture));
                if (roundRecorder != null && roundRecorder.IsComplete()) {
                    this.transform.Find("Board").Find("SureButton").GetComponent<SudokuCalendarSureButtonScp>().SetText_Replay();
                } else {
                    this.transform.Find("Board").Find("SureButton").GetComponent<SudokuCalendarSureButtonScp>().SetText_Play();
                }
            }
        }

        public String GetChooseDay() {
            return this.chooseDay;
        }
    }
}
