/*
 * Drives the sliding game-over panel. GameOver fills the title, star image, date or page line,
 * time cost and error count through the SetLanguage extensions, picks which buttons to show, and
 * then starts the slide. Show and Hide only set a direction in moveStatus and flip isShow; Update
 * moves the panel between its starting position and the SudokuGameOverShow marker. Start caches
 * every child reference that GameOver and Hide use, so it must run before either is called. The
 * return button reads isCompleted to decide which path to take.
 */
using UnityEngine;
using UnityEngine.UI;
using ToolsScp;
using Language;
using home;

namespace Sudoku
{
    public class SudokuGameOverScp : MonoBehaviour
    {
        /// <summary>
        /// Set only by GameOver, so it stays false until the first game ends.
        /// </summary>
        public bool isCompleted { get; private set; }

        private Vector3 positionHide;
        private Vector3 positionShow;
        private bool isShow = false;
        /// <summary>
        /// 1 means sliding toward positionShow, -1 toward positionHide, and 0 means idle.
        /// </summary>
        private int moveStatus = 0;
        private float moveSpeed;
        private float moveDistance;
        private Animator starAnim;
        private ParticleSystem fireworks;
        private Text title;
        private Text infoGame;
        private Text infoDate;
        private Text infoCost;
        private Text infoError;
        private Text infoGameInfo;
        private Text infoDateInfo;
        private Text infoCostInfo;
        private Text infoErrorInfo;
        private Button sureButton;
        private Button returnButton;
        private Button reliveButton;
        private Text sureButtonText;
        private Text returnButtonText;
        private Text reliveButtonText;

        // Start is called before the first frame update
        void Start()
        {
            // The position at start is taken as the hidden position, so the panel has to begin off
            // screen in the scene.
            positionHide = transform.position;
            positionShow = GameObject.Find("SudokuGameOverShow").transform.position;

            moveDistance = Vector3.Distance(positionShow, positionHide);
            // Chosen so a full slide takes 0.3 seconds; for example, a 600-unit gap gives 2000
            // units per second.
            moveSpeed = moveDistance / 0.3f;

            starAnim = transform.Find("Star").GetComponent<Animator>();
            fireworks = transform.Find("Star").Find("Fireworks").GetComponent<ParticleSystem>();
            // Stopped here so the fireworks run only when GameOver reports a completed game.
            fireworks.Stop();

            title = transform.Find("Board").Find("Title").GetComponent<Text>();
            infoGame = transform.Find("Board").Find("InfoBar").Find("Game").GetComponent<Text>();
            infoDate = transform.Find("Board").Find("InfoBar").Find("Date").GetComponent<Text>();
            infoCost = transform.Find("Board").Find("InfoBar").Find("Cost").GetComponent<Text>();
            infoError = transform.Find("Board").Find("InfoBar").Find("Error").GetComponent<Text>();
            infoGameInfo = transform.Find("Board").Find("InfoBar").Find("GameInfo").GetComponent<Text>();
            infoDateInfo = transform.Find("Board").Find("InfoBar").Find("DateInfo").GetComponent<Text>();
            infoCostInfo = transform.Find("Board").Find("InfoBar").Find("CostInfo").GetComponent<Text>();
            infoErrorInfo = transform.Find("Board").Find("InfoBar").Find("ErrorInfo").GetComponent<Text>();
            sureButton = transform.Find("ButtonBar").Find("SureButton").GetComponent<Button>();
            returnButton = transform.Find("ButtonBar").Find("ReturnButton").GetComponent<Button>();
            reliveButton = transform.Find("ButtonBar").Find("ReliveButton").GetComponent<Button>();

            sureButtonText = transform.Find("ButtonBar").Find("SureButton").Find("Text").GetComponent<Text>();
            returnButtonText = transform.Find("ButtonBar").Find("ReturnButton").Find("Text").GetComponent<Text>();
            reliveButtonText = transform.Find("ButtonBar").Find("ReliveButton").Find("Text").GetComponent<Text>();
        }

        private void Update()
        {
            if (moveStatus != 0)
            {
                Vector3 target = moveStatus > 0 ? positionShow : positionHide;
                float distance = Vector3.Distance(transform.position, target);
                // Snaps once within one percent of the full slide distance, so the last frame
                // lands exactly on the target and moveStatus returns to 0.
                if (distance < moveDistance / 100)
                {
                    transform.position = target;
                    moveStatus = 0;
                }
                else
                {
                    float delta = moveSpeed * Time.deltaTime;
                    // MoveTowards does not overshoot the target, so a long frame simply brings the
                    // panel closer in a single step.
                    transform.position = Vector3.MoveTowards(transform.position, target, delta);
                }
            }
        }

        public bool IsShow()
        {
            return isShow;
        }

        /// <summary>
        /// Private, so the panel can be opened only through GameOver.
        /// </summary>
        private void Show()
        {
            // Calls made while the panel is already shown are ignored, so a second GameOver
            // refreshes the text without restarting the slide.
            if (!IsShow())
            {
                moveStatus = 1;
                isShow = true;
            }
        }

        public void Hide()
        {
            if (IsShow())
            {
                moveStatus = -1;
                isShow = false;
                starAnim.SetTrigger("Stop");
                fireworks.Stop();
            }
        }

        public void GameOver(bool _isCompleted)
        {
            isCompleted = _isCompleted;

            starAnim.SetTrigger("Shining");

            SudokuBGScp sudokuBGScp = GameObject.Find("SudokuBG").GetComponent<SudokuBGScp>();
            SudokuBoardScp sudokuBoardScp = GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>();
            string txt;
            if (_isCompleted)
            {
                txt = "FINISH";
                reliveButton.gameObject.SetActive(false);
                // Each channel is divided by 255 because Color takes components from 0 to 1.
                title.color = new Color(255f / 255, 138f / 255, 0f / 255);
                fireworks.Play();
            }
            else
            {
                txt = "FAIL";
                reliveButton.gameObject.SetActive(true);
                // The relive button text is localized only on the path where that button is shown.
                reliveButtonText.transform.SetLanguage_Text(null);
                title.color = new Color(95f / 255, 95f / 255, 95f / 255);
            }
            starAnim.transform.SetLanguage_Image(txt);

            title.transform.SetLanguage_Text(txt);
            infoGame.transform.SetLanguage_Text(null);
            infoGameInfo.transform.SetLanguage_Text(null);

            // In SUDOKU_MEIRITIAOZHAN mode the line shows the puzzle date split into year, month
            // and day. Other modes show the z component from GetPageAndPartAndLevel as a page
            // number.
            if (sudokuBGScp.gameMode == GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN)
            {
                infoDate.transform.SetLanguage_Text("DAY");
                infoDateInfo.transform.SetLanguage_Text("DAY", sudokuBGScp.dt.ToString("yyyy"), 
                    sudokuBGScp.dt.ToString("MM"), sudokuBGScp.dt.ToString("dd"));
            }
            else
            {
                Vector3Int pageAndPartAndLevel = SudokuLevelScp.GetPageAndPartAndLevel(sudokuBGScp.dt);
                infoDate.transform.SetLanguage_Text("PAGE");
                infoDateInfo.transform.SetLanguage_Text("PAGE", pageAndPartAndLevel.z);
            }

            Triple<int, int, int> timeCost = sudokuBoardScp.GetTimeCost();
            infoCost.transform.SetLanguage_Text(null);
            // The three time-cost parts are passed as format arguments in the order T1, T2, T3.
            infoCostInfo.transform.SetLanguage_Text(null, timeCost.T1, timeCost.T2, timeCost.T3);
            
            Tuple<int, int> error = sudokuBoardScp.GetError();
            infoError.transform.SetLanguage_Text(null);
            // Only T1 of the error tuple is displayed.
            infoErrorInfo.transform.SetLanguage_Text(null, error.T1);

            sureButtonText.transform.SetLanguage_Text(null);
            returnButtonText.transform.SetLanguage_Text(null);

            // The sure button, which deletes the record and reloads the board, appears only after
            // a failure; the return button is always shown.
            sureButton.gameObject.SetActive(!isCompleted);
            returnButton.gameObject.SetActive(true);
            
            Show();
        }
    }
}
