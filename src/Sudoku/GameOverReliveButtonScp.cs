/*
 * Relive button on the game-over panel. It asks AdsScp for a rewarded video, then at once revives
 * the board and hides the panel, without waiting for the ad to end.
 */
using UnityEngine;
using Ads;
using home;
using Sudoku;

namespace Sudoku
{
    using GAMEMODE = GameStarterScp.GAMEMODE;

    public class GameOverReliveButtonScp : MonoBehaviour {

        public void Click()
        {

            ShowRewardAds();

            SudokuBoardScp sudokuBoardScp = GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>();
            sudokuBoardScp.Relive();
            transform.parent.parent.GetComponent<Sudoku.SudokuGameOverScp>().Hide();
        }

		private void ShowRewardAds(){
			GAMEMODE gameMode = GameObject.Find ("SudokuBG").GetComponent<SudokuBGScp> ().gameMode;
			// When ShowVideoRewardAds returns false, the finish handler is called directly, so the
			// reward path runs whether or not an ad played.
			if (!AdsScp.ShowVideoRewardAds (AdsScp.AdsVideoRewardType.TOOLS, gameMode, HelpAdsFinishHandler, null)) {
				HelpAdsFinishHandler ();
			}
		}

		//广告结束 发放奖励
		private void HelpAdsFinishHandler(){
		}
    }
}
