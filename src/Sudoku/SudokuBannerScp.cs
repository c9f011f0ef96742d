/*
 * Fills the banner's title and day text from the mode and day held by SudokuBG. Start shows the
 * banner once. It relies on SudokuBG's Awake having already set those values, which holds because
 * Awake runs before any Start for objects active at load.
 */
using Language;
using System;
using UnityEngine.UI;
using UnityEngine;
using home;
using ToolsScp;

namespace Sudoku
{
	public class SudokuBannerScp : MonoBehaviour
	{
        // Start is called before the first frame update
        void Start()
        {
            ShowBanner();
        }

        public void ShowBanner()
        {
            var sudokuBGScp = GameObject.Find("SudokuBG").GetComponent<SudokuBGScp>();
            LanguageBase.SetLanguage_Text(transform.Find("Title"), null, new object[0]);
            DateTime dt = sudokuBGScp.dt;
            switch (sudokuBGScp.gameMode)
            {
                // The SUDOKU_MEIRITIAOZHAN mode shows the date as year, month and day arguments of
                // the DAY key. Modes not listed in this switch leave the Day text unchanged.
                case GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN:
                    {
                        var y = dt.ToString("yyyy");
                        var m = dt.ToString("MM");
                        var d = dt.ToString("dd");
                        LanguageBase.SetLanguage_Text(transform.Find("Day"), "DAY", new object[] { y, m, d });
                    }
                    break;
                case GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI:
                case GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG:
                case GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN:
                case GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI:
                    {
                        // Only the z part of the result, the level, is shown.
                        var pageAndPartAndLevel = SudokuLevelScp.GetPageAndPartAndLevel(dt);
                        LanguageBase.SetLanguage_Text(transform.Find("Day"), "PAGE", new object[] { pageAndPartAndLevel.z });
                    }
                    break;
            }
        }
    }
}
