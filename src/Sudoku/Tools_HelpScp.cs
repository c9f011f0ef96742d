using Ads;
using Language;
using UnityEngine;
using UnityEngine.UI;

namespace Sudoku
{
    /// <summary>
    /// Hint button: writes the answer into the chosen empty cell while hints are left; with none
    /// left it offers a reward video, and refills at once when no video can be shown.
    /// </summary>
    public class Tools_HelpScp : MonoBehaviour
    {
        /// <summary>
        /// Hints at the start of a round and after a refill.
        /// </summary>
        private const int cntStart = 3;

        /// <summary>
        /// A plain field: the board's save thread reads it through GetCnt.
        /// </summary>
        private int cnt = cntStart;

        void Start()
        {
            transform.Find("Text").SetLanguage_Text();
            ShowCnt();
        }

        public void SetCnt(int _cnt)
        {
            cnt = _cnt;
            ShowCnt();
        }

        public void ResetCnt()
        {
            SetCnt(cntStart);
        }

        public int GetCnt()
        {
            return cnt;
        }

        /// <summary>
        /// A hint is spent only when the board wrote one, so a click on a filled cell is free.
        /// </summary>
        public void Click()
        {
            if (cnt > 0)
            {
                if (GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>().Help())
                {
                    SetCnt(cnt - 1);
                }
            }
            else
            {
                home.GameStarterScp.GAMEMODE gameMode = GameObject.Find("SudokuBG").GetComponent<SudokuBGScp>().gameMode;
                if (!AdsScp.ShowVideoRewardAds(AdsScp.AdsVideoRewardType.TOOLS, gameMode, ResetCnt, null))
                {
                    ResetCnt();
                }
            }
        }

        /// <summary>
        /// "Ad" tells the player that the next press offers a video.
        /// </summary>
        private void ShowCnt()
        {
            transform.Find("Count").GetComponent<Text>().text = cnt > 0 ? cnt.ToString() : "Ad";
        }
    }
}
