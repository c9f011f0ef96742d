/*
 * Sets up the sudoku scene and holds its session state: game, mode, day, platform, screen scale
 * and language, exposed through read-only properties. Awake reads the saved settings. InitArgs
 * then picks the mode and day, moving past a finished round, writes them back to PlayerPrefs and
 * records the game click, and ResetArgs later reloads mode and day from those prefs. Start runs a
 * loop that unloads unused assets every three seconds, and the position helpers forward to the UI
 * camera.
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
	public class SudokuBGScp : MonoBehaviour
	{
        private CameraScp cameraScp;

        /// <summary>
        /// Backing fields for the properties below; only Awake, InitArgs and ResetArgs assign them.
        /// </summary>
        private GameStarterScp.GAME __game;
        private GameStarterScp.GAMEMODE __gameMode;
        private LanguageBase.LanguageType __languageType;
        private DateTime __dt;
        private AppEntryScp.Platform __platform;
        private AppEntryScp.ScreenScale __screenScale;

        private SudokuHomeScp __sudokuHomeScp;
        private bool __isFirstStartUp;

        public GameStarterScp.GAME game
        {
            get { return __game; }
        }
        public GameStarterScp.GAMEMODE gameMode
        {
            get { return __gameMode; }
        }
        public LanguageBase.LanguageType languageType
        {
            get { return __languageType; }
        }
        public DateTime dt
        {
            get { return __dt; }
        }
        public AppEntryScp.Platform platform
        {
            get { return __platform; }
        }
        public AppEntryScp.ScreenScale screenScale
        {
            get { return __screenScale; }
        }
        public SudokuHomeScp sudokuHomeScp
        {
            get { return __sudokuHomeScp; }
        }
        public bool isFirstStartUp
        {
            get { return __isFirstStartUp; }
        }

        void Awake()
        {
            // This check must come before InitArgs, which always writes game_mode, so only a run
            // with no saved mode counts as the first startup.
            if (!PlayerPrefs.HasKey("game_mode"))
            {
                __isFirstStartUp   = true;
            }
            Application.targetFrameRate = 60;

            __sudokuHomeScp = GameObject.Find("SudokuHome").GetComponent<SudokuHomeScp>();
            AppEntryScp.AwakeInit();
            cameraScp        = GameObject.Find("UICamera").GetComponent<CameraScp>();
            // Enum.Parse throws on a name that is not a member, so these three prefs must hold
            // valid names by this point.
            __screenScale    = (AppEntryScp.ScreenScale)Enum.Parse(typeof(AppEntryScp.ScreenScale), PlayerPrefs.GetString("screen_scale"));
            __platform       = (AppEntryScp.Platform)Enum.Parse(typeof(AppEntryScp.Platform), PlayerPrefs.GetString("platform"));
            __languageType   = (LanguageBase.LanguageType)Enum.Parse(typeof(LanguageBase.LanguageType), PlayerPrefs.GetString("language_type"));

            InitArgs();

            SudokuDataScp.GetSudokuDataScp();
        }

        private void Start()
        {
            StartCoroutine(MemoryRelease());
        }

        public void InitArgs()
        {
            __game = GameStarterScp.GAME.SUDOKU;
            // With no saved mode, SUDOKU_XIUXIAN_RONGYI is used. With no saved day, the recorder's
            // latest date for that mode is used.
            string gameModeStr = PlayerPrefs.HasKey("game_mode") ? PlayerPrefs.GetString("game_mode") : GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI.ToString();
            __gameMode         = (GameStarterScp.GAMEMODE)Enum.Parse(typeof(GameStarterScp.GAMEMODE), gameModeStr);
            string dayStr = PlayerPrefs.HasKey("sudoku_day") ? PlayerPrefs.GetString("sudoku_day") : GameRecorderScp.GetGameRecorder().GetLatestDate(gameMode).ToString("yyyyMMdd");
             __dt          = DateTime.ParseExact(dayStr, "yyyyMMdd", CultureInfo.InvariantCulture);
            GameRecorderScp gameRecorder = GameRecorderScp.GetGameRecorder();
            RoundRecorder roundRecorder  = gameRecorder.GetRoundRecorder(gameMode, dt);
            // A finished round moves on. SUDOKU_MEIRITIAOZHAN switches to SUDOKU_XIUXIAN_PUTONG
            // and that mode's latest date, read through gameMode after __gameMode has changed.
            // Other modes advance one day, so a completed day D reopens as D+1.
            if (roundRecorder != null && roundRecorder.IsComplete())
            {
                if (gameMode == GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN)
                {
                    __gameMode  = GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG;
                    dayStr      = GameRecorderScp.GetGameRecorder().GetLatestDate(gameMode).ToString("yyyyMMdd");
                    __dt        = DateTime.ParseExact(dayStr, "yyyyMMdd", CultureInfo.InvariantCulture);
                }
                else
                { 
                    __dt        = dt.AddDays(1);
                    dayStr      = dt.ToString("yyyyMMdd");
                }
            }
            // Saving here makes the adjusted mode and day what ResetArgs and the next Awake read.
            PlayerPrefs.SetString("game", game.ToString());
            PlayerPrefs.SetString("game_mode", gameMode.ToString());
            PlayerPrefs.SetString("sudoku_day", dt.ToString("yyyyMMdd"));

            StatisticScp.Load();
            StatisticScp.RecordGameClick(gameMode);
            GameStatScp.StatGameClick(gameMode);
        }

        public void ResetArgs()
        {
            // Unlike InitArgs, no defaults or round-completion check apply here, so both prefs
            // must already exist.
            __gameMode = (GameStarterScp.GAMEMODE)Enum.Parse(typeof(GameStarterScp.GAMEMODE), PlayerPrefs.GetString("game_mode"));
            __dt = DateTime.ParseExact(PlayerPrefs.GetString("sudoku_day"), "yyyyMMdd", CultureInfo.InvariantCulture);

            StatisticScp.RecordGameClick(gameMode);
            GameStatScp.StatGameClick(gameMode);
        }

        /// <summary>
        /// Sums StatisticScp.GetWin over every GAMEMODE whose name starts with SUDOKU.
        /// </summary>
        public static int GetWinCount()
        {
            int winCount = 0;
            var values   = Enum.GetValues(typeof(GameStarterScp.GAMEMODE));
            foreach (GameStarterScp.GAMEMODE gameMode in values)
            {
                if (gameMode.ToString().StartsWith("SUDOKU"))
                {
                    winCount = winCount + StatisticScp.GetWin(gameMode);
                }
            }
            return winCount;
        }

        // 从世界坐标比映射到屏幕位置 
        public Vector2 GetPositionInScreen(Vector3 position)
        {
            return cameraScp.GetPositionInScreen(position);
        }
        // 从屏幕坐标比映射到世界坐标 z = 0
        public Vector3 GetPositionInWorld(float widthScreen, float heightScreen)
        {
            return cameraScp.GetPositionInWorld(widthScreen, heightScreen);
        }
        // 可以直接获取鼠标转屏幕坐标
        public Vector2 GetMousePositionInScreen()
        {
            // Reads Input directly; unlike the other helpers it does not go through the camera.
            return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        // 从屏幕z = 0 映射到世界坐标
        public Vector3 GetPositionInWorld(Vector2 screenPosition)
        {
            return cameraScp.GetPositionInWorld(screenPosition);
        }
        private IEnumerator MemoryRelease()
        {
            // Deactivating or destroying this object stops the loop, as it does any coroutine.
            yield return new WaitForSeconds(3f);
            while(true)
            {
                Resources.UnloadUnusedAssets();
                yield return new WaitForSeconds(3f);
            }
        }
    }
}
