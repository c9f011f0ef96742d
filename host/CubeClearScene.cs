// The CubeClear scene: the game object with its backdrop and two boards, the tool buttons and their
// panels, the score, round, praise and result panels, the help, restart and return buttons, the
// rate panel and the main camera. The camera shows 100 pixels a world unit, so cell (c, r) of the
// board on screen is at pixel (90 + 100c, 410 + 100r): `tap 90 410` taps the bottom left piece.
using System;
using CubeClear;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Objects that start hidden get Hidden before their scripts are added, so those scripts wake
    /// only when the game shows them. The other objects' scripts wake as they are added.
    /// </summary>
    public static class CubeClearScene
    {
        public static void Build()
        {
            // Size 9.6 shows 19.2 world units over the 1920-pixel screen height: 1920 / 19.2 = 100
            // pixels a unit.
            Scenes.MainCamera("Main Camera", 9.6f);
            Scenes.VoicePlay();

            GameObject piecePref = Scenes.Prefab("Piece");
            piecePref.AddComponent<CubeClearPieceScp>();
            // The board's backdrop, fitted to the screen's width.
            Scenes.Add<BluePrintModScp>("CubeClear/BluePrintMod");
            Scenes.Add<CubeClearBGScp>("CubeClear");
            // Board1 is hidden first, so its script waits until the game shows it, while Board0's
            // script wakes now.
            Scenes.Hidden("CubeClear/Board1");
            foreach (string board in new[] { "CubeClear/Board0", "CubeClear/Board1" })
            {
                // Both boards sit at (-4.5, -5.5) in the screen's x and y. With the screen centre
                // at pixel (540, 960) and 100 pixels a unit, that is pixel (540 - 450, 960 - 550)
                // = (90, 410), taking the CubeClear object at the origin.
                Scenes.Object(board).transform.localPosition = new Vector3(-4.5f, 0f, -5.5f);
                Scenes.Add<CubeClearBoardScp>(board, b => b.piecePref = piecePref.transform);
            }

            Scenes.Add<ScoreScp>("Canvas/Score").transform.localPosition = new Vector3(0f, 0f, 8f);
            Scenes.Add<ScoreBarScp>("Canvas/ScoreBar").transform.localPosition = new Vector3(0f, 0f, 7f);
            // Only the level score gets scoreBoardNum 2; the other ScoreScp objects keep their
            // default.
            Scenes.Add<ScoreScp>("Canvas/RoundBoard/ScoreLevel", s => s.scoreBoardNum = 2);
            Scenes.Add<RoundBoardScp>("Canvas/RoundBoard");
            Scenes.Hidden("Canvas/PraiseImg");
            Scenes.Add<PraiseImgScp>("Canvas/PraiseImg");
            Scenes.Hidden("Canvas/PassLevelImg");
            Scenes.Add<PassLevelImgScp>("Canvas/PassLevelImg");
            Scenes.Hidden("Canvas/ScoreRankPraiseImg");
            Scenes.Add<ScoreRankPraiseImgScp>("Canvas/ScoreRankPraiseImg");
            Scenes.Hidden("Canvas/TipsVideoImg");
            Scenes.Add<TipsVideoScp>("Canvas/TipsVideoImg/TipsVideo");

            // The prefab gets the same two dimension buttons as the panel under Tools. GameOverImg
            // is handed this prefab below.
            GameObject statisticPref = Scenes.Prefab("ToolsStatisticsImg");
            statisticPref.AddComponent<ToolsStatisticsImgScp>();
            StatisticsDimButtons(statisticPref);
            Tools();

            // The result panel's scripts wake with the scene, then it hides until a round ends.
            Scenes.Add<GameOverSureButtonScp>("Canvas/GameOverImg/ButtonLayout/GameOverSureButton");
            Scenes.Add<GameOverReliveButtonScp>("Canvas/GameOverImg/ButtonLayout/GameOverReliveButton");
            Scenes.Add<GameOverNextButtonScp>("Canvas/GameOverImg/ButtonLayout/GameOverNextButton");
            Scenes.Add<ScoreScp>("Canvas/GameOverImg/GameOverCurrentInfoImg/ScoreNextLevel");
            Scenes.Add<GameOverImgScp>("Canvas/GameOverImg", g => g.statisticPref = statisticPref.transform);
            Scenes.Object("Canvas/GameOverImg").SetActive(false);

            Scenes.Add<CubeClearHelpSureButtonScp>("Canvas/CubeClearHelpButton/CubeClearHelpImg/CubeClearHelpSureButton");
            Scenes.Add<CubeClearHelpButtonScp>("Canvas/CubeClearHelpButton");
            Scenes.Add<CubeClearRestartButtonScp>("Canvas/CubeClearRestartButton");
            Scenes.Add<CubeClearReturnButtonScp>("Canvas/CubeClearReturnButton");

            Scenes.CanvasRate();
        }

        /// <summary>One button per tool type (ToolsWipeRowButton, ...) and the panels beside them.</summary>
        private static void Tools()
        {
            Scenes.Add<ToolsOverClueImgScp>("Canvas/Tools/ToolsOverClueImg");
            Scenes.Add<ToolsRefreshSureButtonScp>("Canvas/Tools/ToolsRefreshSureButton");
            Scenes.Add<ToolsGiftImgScp>("Canvas/Tools/ToolsGiftImg");
            Scenes.Add<ToolsStatisticsImgScp>("Canvas/Tools/ToolsStatisticsImg");
            StatisticsDimButtons(Scenes.Object("Canvas/Tools/ToolsStatisticsImg"));
            Scenes.Add<ToolsUndoSureButtonScp>("Canvas/Tools/ToolsUndoButton/ToolsUndoSureButton");
            Scenes.Add<ToolsColourButtonScp>("Canvas/Tools/ToolsLuckyButton/ToolsColourAllButton");
            // Each colour's name is capitalised, so HONG becomes Hong and the path ends in
            // ToolsColourHongButton. ToolsColourAllButton is left with the default pieceColor.
            foreach (CubeClearPieceScp.PieceColor color in new[] { CubeClearPieceScp.PieceColor.HONG, CubeClearPieceScp.PieceColor.HUANG,
                CubeClearPieceScp.PieceColor.LAN, CubeClearPieceScp.PieceColor.LV, CubeClearPieceScp.PieceColor.ZI })
            {
                string name = color.ToString().Substring(0, 1) + color.ToString().Substring(1).ToLowerInvariant();
                Scenes.Add<ToolsColourButtonScp>("Canvas/Tools/ToolsColourButton/ToolsColour" + name + "Button", b => b.pieceColor = color);
            }
            // The counter only advances for placed buttons, so skipping TOOLS_NONE leaves no gap
            // in the row.
            int i = 0;
            foreach (ToolsButtonScp.ToolsType type in Enum.GetValues(typeof(ToolsButtonScp.ToolsType)))
            {
                if (type == ToolsButtonScp.ToolsType.TOOLS_NONE)
                {
                    continue;
                }
                string name = "";
                // Each underscore-separated word is capitalised and the words are joined. For
                // example, a type named TOOLS_WIPE_ROW would give ToolsWipeRow.
                foreach (string word in type.ToString().Split('_'))
                {
                    name += word.Substring(0, 1) + word.Substring(1).ToLowerInvariant();
                }
                ToolsButtonScp button = Scenes.Add<ToolsButtonScp>("Canvas/Tools/" + name + "Button", b => b.toolsType = type);
                // Buttons step 0.8 along x from -4.8, in the enum's order: the first at -4.8, the
                // fourth at -2.4, all at z -8.
                button.transform.localPosition = new Vector3(-4.8f + 0.8f * i++, 0f, -8f);
            }
        }

        private static void StatisticsDimButtons(GameObject chart)
        {
            // The Chart child is looked up directly under the given object and sized 800 by 400.
            chart.transform.Find("Chart").GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 400f);
            // The dimension buttons are made under the given object, whether it is the prefab or
            // the scene's panel.
            Scenes.Add<ToolsStatisticsDimButtonScp>("ScoreDimButton", d => d.dimension = ToolsStatisticsDimButtonScp.Dimension.SCORE, chart);
            Scenes.Add<ToolsStatisticsDimButtonScp>("LevelDimButton", d => d.dimension = ToolsStatisticsDimButtonScp.Dimension.LEVEL, chart);
        }
    }
}
