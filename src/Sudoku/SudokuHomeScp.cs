/*
 * Controls the sliding home panel. Awake caches the hidden and shown positions, along with the
 * calendar, level, setting, background and board components found by scene name. Start chooses the
 * title image by language and sets the slide speed. Show and Hide set the slide direction and
 * switch the board's click handling off and on. Update runs the slide and also closes the panel
 * when a click lands outside its rectangle while no calendar, level or setting panel is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using home;
using Language;

namespace Sudoku
{
    public class SudokuHomeScp : MonoBehaviour
    {
        private Vector3 positionHide;
        private Vector3 positionShow;
        private SudokuCalendarScp sudokuCalendarScp;
        private SudokuLevelScp sudokuLevelScp;
        private SudokuSettingScp sudokuSettingScp;
        private SudokuBGScp sudokuBGScp;
        private SudokuBoardScp sudokuBoardScp;
        private bool isShow = false;
        private int moveStatus = 0;
        private float moveSpeed;
        private float moveDistance;

        /// <summary>
        /// Done in Awake because Show and Hide use these references and can be called from other
        /// scripts, such as the game-over return button.
        /// </summary>
        private void Awake()
        {
            positionHide = transform.position;
            positionShow = GameObject.Find("SudokuHomeShow").transform.position;
            sudokuCalendarScp = GameObject.Find("SudokuCalendar").GetComponent<SudokuCalendarScp>();
            sudokuLevelScp = GameObject.Find("SudokuLevel").GetComponent<SudokuLevelScp>();
            sudokuSettingScp = GameObject.Find("SudokuSetting").GetComponent<SudokuSettingScp>();
            sudokuBGScp = GameObject.Find("SudokuBG").GetComponent<SudokuBGScp>();
            sudokuBoardScp = GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>();
        }

        void Start()
        {
            // Any language other than CH uses the OTHER title image.
            string type = LanguageBase.GetLanguage() == LanguageBase.LanguageType.CH ? "CH" : "OTHER";
            transform.Find("Title").SetLanguage_RawImage(type);

            moveDistance = Vector3.Distance(positionShow, positionHide);
            // A full slide takes 0.3 seconds, the same as the game-over panel.
            moveSpeed = moveDistance / 0.3f;
        }

        private void Update()
        {
            // Outside-click dismissal is skipped while any child panel is open, so clicks inside
            // those panels do not close home beneath them.
            if (IsShow() && !sudokuCalendarScp.IsShow() && !sudokuLevelScp.IsShow() && !sudokuSettingScp.IsShow()
                && Input.GetMouseButtonDown(0))
            {
                RectTransform rt = GetComponent<RectTransform>();
                Vector2 sudokuHomeScpPosition = sudokuBGScp.GetPositionInScreen(transform.position);
                float w = rt.rect.width;
                float h = rt.rect.height;
                // The bounds assume a centered pivot, taking the position plus or minus half the
                // width and height. For example, a center of (500, 800) with a 400×600 rect gives
                // corners (300, 500) and (700, 1100).
                Vector2 leftBottom = new Vector2(sudokuHomeScpPosition.x - w / 2, sudokuHomeScpPosition.y - h / 2);
                Vector2 rightTop = new Vector2(sudokuHomeScpPosition.x + w / 2, sudokuHomeScpPosition.y + h / 2);
                Vector2 mousePosition = sudokuBGScp.GetMousePositionInScreen();
                // A click exactly on an edge counts as inside and does not close the panel.
                if (!(mousePosition.x >= leftBottom.x && mousePosition.y >= leftBottom.y
                    && mousePosition.x <= rightTop.x && mousePosition.y <= rightTop.y))
                {
                    Hide();
                }
            }

            if (moveStatus != 0)
            {
                Vector3 target = moveStatus > 0 ? positionShow : positionHide;
                float distance = Vector3.Distance(transform.position, target);
                // Snaps to the target within one percent of the slide distance and stops moving.
                if (distance < moveDistance / 100)
                {
                    transform.position = target;
                    moveStatus = 0;
                }
                else
                {
                    float delta = moveSpeed * Time.deltaTime;
                    transform.position = Vector3.MoveTowards(transform.position, target, delta);
                }
            }
        }

        public SudokuCalendarScp GetCalendar()
        {
            return sudokuCalendarScp;
        }

        public SudokuLevelScp GetLevel()
        {
            return sudokuLevelScp;
        }

        public bool IsShow()
        {
            return isShow;
        }

        public void Show()
        {
            if (!isShow)
            {
                moveStatus = 1;
                // Board clicks are turned off while home is open and turned back on in Hide.
                sudokuBoardScp.ClickOff();
                isShow = true;
            }
        }

        public void Hide()
        {
            if (isShow)
            {
                moveStatus = -1;
                // When the board reports being paused, PauseEvent is called before clicks are
                // restored.
                if (sudokuBoardScp.IsPause())
                {
                    sudokuBoardScp.PauseEvent();
                }
                sudokuBoardScp.ClickOn();
                isShow = false;
            }
        }

        IEnumerator MoveCoroutine(Vector3 positionTo)
        {
            float timeCost = 0.5f;
            Vector3 positionFrom = transform.position;
            float theta = 0;
            while (theta <= Mathf.PI / 2)
            {
                float ratio = Mathf.Sin(theta);
                transform.position = Vector3.Lerp(positionFrom, positionTo, ratio);
                float delta = Mathf.PI / (timeCost / Time.deltaTime);
                theta += delta;
                yield return new WaitForSeconds(Time.deltaTime);
            }

            transform.position = positionTo;
        }
    }
}
