using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ArmyChess
{
    /// <summary>
    /// Builds the statistics panel from the live board. It reads the per-camp, per-role and
    /// per-status counts from ChessBoardScp.GetPieceStat and passes them to the red or blue
    /// MenuStatCampScp child. It then writes the player's stored win and game totals for the
    /// board's mode.
    /// </summary>
    public class MenuStatImageScp : MonoBehaviour
    {
        public void ShowStat()
        {
            ChessBoardScp chessBoardScp = GameObject.Find("ChessBoard").GetComponent<ChessBoardScp>();
            Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>>> pieceStat = chessBoardScp.GetPieceStat();
            MenuStatCampScp campRedMenuStatCampScp = transform.Find("MenuStatCampRed").GetComponent<MenuStatCampScp>();
            MenuStatCampScp campBlueMenuStatCampScp = transform.Find("MenuStatCampBlue").GetComponent<MenuStatCampScp>();

            // Both sides are cleared first because SetStat only turns slots on.
            campRedMenuStatCampScp.ClearStat();
            campBlueMenuStatCampScp.ClearStat();
            foreach (KeyValuePair<PieceScp.CAMP, Dictionary<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>>> campStat in pieceStat)
            {
                PieceScp.CAMP camp = campStat.Key;
                foreach (KeyValuePair<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>> roleStat in campStat.Value)
                {
                    PieceScp.ROLE role = roleStat.Key;
                    // Each role entry must hold all three statuses; a missing key throws
                    // KeyNotFoundException.
                    int cntFront = roleStat.Value[PieceScp.STATUS.FRONT];
                    int cntBack = roleStat.Value[PieceScp.STATUS.BACK];
                    int cntDead = roleStat.Value[PieceScp.STATUS.DEAD];
                    switch (camp)
                    {
                        case PieceScp.CAMP.RED:
                            campRedMenuStatCampScp.SetStat(camp, role, cntFront, cntBack, cntDead);
                            break;
                        case PieceScp.CAMP.BLUE:
                            campBlueMenuStatCampScp.SetStat(camp, role, cntFront, cntBack, cntDead);
                            break;
                        // Counts for any camp other than RED or BLUE are not shown.
                        default:
                            break;
                    }
                }
            }

            int cntWin = home.StatisticScp.GetWin(chessBoardScp.gameMode);
            int cntDraw = home.StatisticScp.GetDraw(chessBoardScp.gameMode);
            int cntLose = home.StatisticScp.GetLose(chessBoardScp.gameMode);
            int cntWinStreak = home.StatisticScp.GetWinStreak(chessBoardScp.gameMode);
            int cntTotal = cntWin + cntDraw + cntLose;
            Text menuStatInfoText = transform.Find("MenuStatInfoText").GetComponent<Text>();
            // Shows wins over all games played, for example "3胜/6局" for 3 wins, 1 draw and 2
            // losses.
            menuStatInfoText.text = $"{cntWin}胜/{cntTotal}局";
        }
    }
}
