using System;
using System.Collections;
using UnityEngine;
using home;

namespace CubeClear
{
    /// <summary>
    /// Scene controller on the object "CubeClear": starts the app, reads the mode and holds the two
    /// boards (children Board0 and Board1). One board is on screen; the other is where undo and
    /// refresh lay out the board they go to, so a dropped refresh finds its board as it was.
    /// </summary>
    public class CubeClearBGScp : MonoBehaviour
    {
        private GameStarterScp.GAMEMODE __gameMode;
        public GameStarterScp.GAMEMODE gameMode
        {
            get { return __gameMode; }
        }

        void Awake()
        {
            Application.targetFrameRate = 60;
            // Called before the prefs are read, as SudokuBGScp does.
            AppEntryScp.AwakeInit();
            // A missing mode, or one of another game, falls back to the first CubeClear mode.
            string gameModeStr = PlayerPrefs.GetString("game_mode");
            __gameMode = gameModeStr.StartsWith("CUBECLEAR") && Enum.IsDefined(typeof(GameStarterScp.GAMEMODE), gameModeStr)
                ? (GameStarterScp.GAMEMODE)Enum.Parse(typeof(GameStarterScp.GAMEMODE), gameModeStr)
                : GameStarterScp.GAMEMODE.CUBECLEAR_BAIBIAN;
        }

        /// <summary>
        /// The first game starts one frame late, when every panel it shows has run its Start.
        /// </summary>
        IEnumerator Start()
        {
            yield return null;
            CubeClearBoardScp board = GetBoard();
            board.Restart();
            if (board.ShouldPlayTutor())
            {
                TipsVideoScp tips = PlayTips("CubeClear/Video/tutor");
                // The panel closes when the clip ends; only then has the tutorial been played.
                while (tips.transform.parent.gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                PlayerPrefs.SetString("cubeclear_tutor", "True");
            }
        }

        /// <summary>
        /// The board on screen. Callers fetch it each time, as undo and refresh change it.
        /// </summary>
        public CubeClearBoardScp GetBoard()
        {
            Transform board0 = transform.Find("Board0");
            return (board0.gameObject.activeSelf ? board0 : transform.Find("Board1")).GetComponent<CubeClearBoardScp>();
        }

        /// <summary>
        /// The board off screen.
        /// </summary>
        public CubeClearBoardScp GetOtherBoard()
        {
            Transform board0 = transform.Find("Board0");
            return (board0.gameObject.activeSelf ? transform.Find("Board1") : board0).GetComponent<CubeClearBoardScp>();
        }

        /// <summary>
        /// Shows the tips panel (the parent of TipsVideo) and plays the clip in it.
        /// </summary>
        public TipsVideoScp PlayTips(string videoPath)
        {
            TipsVideoScp tips = GameObject.Find("TipsVideo").GetComponent<TipsVideoScp>();
            tips.transform.parent.gameObject.SetActive(true);
            tips.Play(videoPath);
            return tips;
        }
    }
}
