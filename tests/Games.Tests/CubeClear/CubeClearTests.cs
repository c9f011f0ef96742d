/*
 * Plays the cube clear scene by tapping screen points computed from a column and row, and checks
 * the board three ways: the board's own layout, the pieces as drawn (from their screen positions
 * and sprites), and the highlighted group. Start fixes the language, the tutorial flag and the
 * random seed. It can also replace the dealt board with rows of colour letters, so a test begins
 * from a known position. Tools, ads, relives and records are checked through button texts,
 * Advertisement.shown and PlayerPrefs, often against values read before the action.
 */
using System.Collections.Generic;
using System.Linq;
using CubeClear;
using home;
using Host;
using Language;
using Rate;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests.CubeClear
{
    public class CubeClearTests : SceneTest
    {
        /// <summary>
        /// Path prefixes for the tool buttons, the game-over panel and that panel's button row.
        /// </summary>
        private const string Tools = "Canvas/Tools/";
        private const string GameOver = "Canvas/GameOverImg/";
        private const string Buttons = GameOver + "ButtonLayout/";
        /// <summary>
        /// A character's index here is its PieceColor value: '.' is 0, 'R' is 1, 'H' is 6. Layout
        /// and Dump convert through it both ways, and unset cells, which hold 0, print as '.'.
        /// </summary>
        private const string Colours = ".RYBGPH";

        // Two groups (GG on top, RR on the right) keep the round going while the tools work.
        private static readonly string[] Base = { "GGRBR", "RBYPR", "BYPRB" };

        private static CubeClearBoardScp Board
        {
            // Fetched on each use, because undo and refresh put a different board object in place
            // (Board1, Board0).
            get { return Find<CubeClearBGScp>("CubeClear").GetBoard(); }
        }

        /// <summary>The scene in English, its tutorial seen, the board given as rows from the top.</summary>
        private void Start(params string[] rows)
        {
            // Marks the tutorial as seen; until it has played, tool clicks choose nothing.
            PlayerPrefs.SetString("cubeclear_tutor", "True");
            LanguageBase.SaveLanguage(LanguageBase.LanguageType.EN);
            // A fixed seed keeps the deal and the refresh shuffle the same on every run.
            Random.InitState(7);
            Load("CubeClear");
            // With no rows, the dealt board stays.
            if (rows.Length > 0)
            {
                Board.Build(Layout(rows));
            }
        }

        private static CubeClearPieceScp.PieceColor[,] Layout(params string[] rows)
        {
            // Indexed [column, row] with row 0 at the bottom, while rows[0] is the top row.
            // Layout("RRRBB", "RRGYY") puts "RRGYY" in row 0 and "RRRBB" in row 1, so layout[0, 1]
            // is 1, the value of 'R'.
            var layout = new CubeClearPieceScp.PieceColor[CubeClearBoardScp.COLS, CubeClearBoardScp.ROWS];
            for (int i = 0; i < rows.Length; i++)
            {
                for (int c = 0; c < rows[i].Length; c++)
                {
                    layout[c, rows.Length - 1 - i] = (CubeClearPieceScp.PieceColor)Colours.IndexOf(rows[i][c]);
                }
            }
            return layout;
        }

        /// <summary>The board as rows from the highest piece down, each without its empty end.</summary>
        private static string Dump(CubeClearPieceScp.PieceColor[,] layout)
        {
            var rows = new List<string>();
            // Walks from the top row down and trims each row's trailing '.'. Empty rows above the
            // highest piece are dropped, but empty rows below it stay as empty strings: GG alone
            // on row 2 gives "GG//", and an empty board gives "".
            for (int r = CubeClearBoardScp.ROWS - 1; r >= 0; r--)
            {
                string row = "";
                for (int c = 0; c < CubeClearBoardScp.COLS; c++)
                {
                    row += Colours[(int)layout[c, r]];
                }
                row = row.TrimEnd('.');
                if (row.Length > 0 || rows.Count > 0)
                {
                    rows.Add(row);
                }
            }
            return string.Join("/", rows);
        }

        /// <summary>The board as the pieces on screen show it (their positions and sprites).</summary>
        private static string Shown()
        {
            var layout = new CubeClearPieceScp.PieceColor[CubeClearBoardScp.COLS, CubeClearBoardScp.ROWS];
            foreach (CubeClearPieceScp p in Pieces())
            {
                // Inverts Tap's mapping (x = 90 + 100·col, y = 410 + 100·row), so a piece at
                // screen (290, 510) is column 2, row 1.
                Vector3 s = Camera.main.WorldToScreenPoint(p.transform.position);
                string sprite = p.GetComponent<SpriteRenderer>().sprite.name;
                // The colour comes from the sprite name: its first character is dropped and the
                // rest, upper-cased, is parsed as a PieceColor name.
                var color = (CubeClearPieceScp.PieceColor)System.Enum.Parse(typeof(CubeClearPieceScp.PieceColor), sprite.Substring(1).ToUpperInvariant());
                layout[Mathf.RoundToInt((s.x - 90) / 100), Mathf.RoundToInt((s.y - 410) / 100)] = color;
            }
            return Dump(layout);
        }

        private static IEnumerable<CubeClearPieceScp> Pieces()
        {
            foreach (Transform t in Board.transform)
            {
                yield return t.GetComponent<CubeClearPieceScp>();
            }
        }

        private static string Highlighted()
        {
            var layout = new CubeClearPieceScp.PieceColor[CubeClearBoardScp.COLS, CubeClearBoardScp.ROWS];
            foreach (CubeClearPieceScp p in Pieces().Where(p => p.isHighlight))
            {
                // Reads local x and z as column and row, since the board lies in its x-z plane,
                // instead of the screen mapping Shown uses.
                layout[Mathf.RoundToInt(p.transform.localPosition.x), Mathf.RoundToInt(p.transform.localPosition.z)] = p.pieceColor;
            }
            return Dump(layout);
        }

        private static void Tap(int col, int row)
        {
            // The grid Shown inverts: column 0, row 0 is screen (90, 410).
            Commands.Tap(90 + 100 * col, 410 + 100 * row);
        }

        private static string Text(string path)
        {
            return Find<Text>(path).text;
        }

        private static bool Shows(string path)
        {
            GameObject go = Commands.Find(path);
            // A path that Commands.Find does not resolve counts as not shown.
            return go != null && go.activeInHierarchy;
        }

        private static string Count(string tool)
        {
            // The NumberText holds the uses left, Ad when an ad refill comes next, or 0 once the
            // tool's total is spent.
            return Text(Tools + tool + "/NumberText");
        }

        [Fact]
        public void EachModeStartsAFullBoardAtLevelOneWithNoScore()
        {
            PlayerPrefs.SetString("cubeclear_tutor", "True");
            foreach (string mode in new[] { "CUBECLEAR_BAIBIAN", "CUBECLEAR_LIUBIAN", "CUBECLEAR_BAOSHI", "CUBECLEAR_XIAOMIEFANGKUAI" })
            {
                Load("Home");
                Commands.Click("Canvas/Modes/" + mode);
                Engine.Run(0.5f);
                Assert.Equal(mode, Find<CubeClearBGScp>("CubeClear").gameMode.ToString());
                string layout = Dump(Board.GetLayout());
                // A full board dumps as ROWS·COLS letters plus ROWS−1 slashes, so this length
                // holds only when every cell is filled.
                Assert.Equal(109, layout.Length);
                Assert.DoesNotContain(".", layout);
                // Only the gems mode has grey gem pieces; the hexagon mode has its own art.
                Assert.Equal(mode == "CUBECLEAR_BAOSHI", layout.Contains("H"));
                Assert.Equal(mode == "CUBECLEAR_LIUBIAN", Pieces().All(p => p.GetComponent<SpriteRenderer>().sprite.name.StartsWith("S")));
                // Score over the level's target; level 1's target is 1000.
                Assert.Equal("0/1000", Text("Canvas/ScoreBar/Number"));
                // The level digit is a texture: shuzifenshu1 for level 1, shuzifenshu2 for level
                // 2.
                Assert.Equal("shuzifenshu1", Find<RawImage>("Canvas/RoundBoard/ScoreLevel/ScoreBoard1").texture.name);
            }
        }

        [Fact]
        public void ATapChoosesAGroupAndASecondClearsItForNTimesNTimesFive()
        {
            Start("RRRBB", "RRGYY");
            // The first tap picks all five reds: RRR on row 1 and RR below them.
            Tap(1, 0);
            Assert.Equal("RRR/RR", Highlighted());
            Assert.Equal("cubeclear_place", Find<AudioSource>("VoicePlay").clip.name);
            // A second tap inside the chosen group clears it.
            Tap(0, 1);
            Assert.Equal("", Highlighted());
            Assert.Equal("cubeclear_clear", Find<AudioSource>("VoicePlay").clip.name);
            // Five pieces: 125 points and the first praise.
            Assert.Equal("hao", Find<RawImage>("Canvas/PraiseImg").texture.name);
            Engine.Run(2f);
            // Without the reds, row 1 keeps BB in columns 3 and 4 and row 0 keeps G, Y, Y. The two
            // empty columns close up, which gives ".BB/GYY".
            Assert.Equal(".BB/GYY", Dump(Board.GetLayout()));
            Assert.Equal(".BB/GYY", Shown());
            Assert.Equal("125/1000", Text("Canvas/ScoreBar/Number"));
            Assert.Equal(125, Find<ScoreScp>("Canvas/Score").GetScore());
        }

        [Fact]
        public void OnlyNeighboursOfTheSameColourMakeAGroup()
        {
            Start("RB", "BRGG", "RRY");
            // The lone Y at column 2, row 0 is no group.
            Tap(2, 0);
            Assert.Equal("", Highlighted());
            // Diagonal is not next to it.
            Tap(0, 2);
            Assert.Equal("", Highlighted());
            // The reds at (0,0), (1,0) and (1,1) join through (1,0).
            Tap(0, 0);
            Assert.Equal(".R/RR", Highlighted());
            // A lone piece leaves the chosen group as it was; another group takes its place.
            Tap(0, 1);
            Assert.Equal(".R/RR", Highlighted());
            // The GG on row 1 replaces the red group; row 0 below it prints empty.
            Tap(3, 1);
            Assert.Equal("..GG/", Highlighted());
        }

        [Fact]
        public void AfterAClearPiecesFallThenEmptyColumnsCloseUpToTheLeft()
        {
            Start("RBGYG", "RBYPG", "RRYBP");
            // The three reds of column 0 and the one at (1,0) go, column 1's two B fall one row,
            // and the empty column 0 closes up, leaving ".GYG/BYPG/BYBP".
            Tap(0, 0);
            Tap(0, 0);
            Engine.Run(2f);
            Assert.Equal(".GYG/BYPG/BYBP", Dump(Board.GetLayout()));
            Assert.Equal(".GYG/BYPG/BYBP", Shown());
            // Neither a fall nor a left shift is still under way.
            Assert.False(Board.HavePieceMoving(CubeClearPieceScp.MoveDirection.DOWN) || Board.HavePieceMoving(CubeClearPieceScp.MoveDirection.LEFT));
        }

        [Fact]
        public void ReachingTheTargetPassesTheLevelAndRunningOutOfGroupsBelowItEndsTheGame()
        {
            // 15 pieces: 1125, past level 1's 1000, with a piece left.
            Start("RRRRR", "RRRRR", "RRRRRB");
            Tap(0, 0);
            Tap(0, 0);
            Assert.True(Shows("Canvas/PassLevelImg"));
            // Passing a level gives the gift tool one use.
            Assert.Equal("1", Count("ToolsGiftButton"));
            Engine.Run(2f);
            // Only a B is left, so the round ends; the reason shows first and the title 3 s later.
            Assert.Equal("No more groups to clear", Text(GameOver + "GameOverBeforeInfoImg/Text"));
            Engine.Run(3f);
            Assert.Equal("Level Passed", Text(GameOver + "Title"));
            Assert.True(Shows(Buttons + "GameOverNextButton"));
            Assert.False(Shows(Buttons + "GameOverSureButton") || Shows(Buttons + "GameOverReliveButton"));
            Assert.Equal("shuzifenshu3", Find<RawImage>(GameOver + "GameOverCurrentInfoImg/ScoreNextLevel/ScoreBoard0").texture.name);
            Commands.Click(Buttons + "GameOverNextButton");
            Assert.False(Shows(GameOver));
            // Level 2 has a target of 3000, and the score carries over.
            Assert.Equal("shuzifenshu2", Find<RawImage>("Canvas/RoundBoard/ScoreLevel/ScoreBoard1").texture.name);
            Assert.DoesNotContain(".", Dump(Board.GetLayout()));
            Assert.Equal("1125/3000", Text("Canvas/ScoreBar/Number"));

            // 20 pieces make 3125: the board is empty and the level passed.
            Board.Build(Layout("RRRRR", "RRRRR", "RRRRR", "RRRRR"));
            Tap(0, 0);
            Tap(0, 0);
            Engine.Run(2f);
            Assert.Equal("Board cleared", Text(GameOver + "GameOverBeforeInfoImg/Text"));
            Engine.Run(3f);
            Commands.Click(Buttons + "GameOverNextButton");

            // At level 3, a board with no group ends the game below the target.
            Board.Build(Layout("RB"));
            Engine.Run(4f);
            Assert.Equal("Game Over", Text(GameOver + "Title"));
            Assert.True(Shows(Buttons + "GameOverSureButton") && Shows(Buttons + "GameOverReliveButton"));
            Assert.False(Shows(Buttons + "GameOverNextButton"));
            // The mode's record is score:level, here 3125 at level 3.
            Assert.Equal("3125:3", PlayerPrefs.GetString("cubeclear_record_CUBECLEAR_BAIBIAN"));
        }

        [Fact]
        public void ARoundLostCanBeRelivedWithOrWithoutAnAdOrRestarted()
        {
            Start("RRB");
            // Two reds score 2 × 2 × 5 = 20, far below 1000, and no group is left.
            Tap(0, 0);
            Tap(0, 0);
            Engine.Run(5f);
            GameOverImgScp gameOver = Find<GameOverImgScp>("Canvas/GameOverImg");
            // The first relive needs an ad.
            Assert.Equal("Ad", Text(Buttons + "GameOverReliveButton/NumberText"));
            // No ad to show: the relive is given straight away, for the next click.
            Commands.Click(Buttons + "GameOverReliveButton");
            Assert.Equal("1", Text(Buttons + "GameOverReliveButton/NumberText"));
            // The second click spends the use: the board is dealt full again and the score stays
            // at 20.
            Commands.Click(Buttons + "GameOverReliveButton");
            Assert.False(Shows(GameOver));
            Assert.DoesNotContain(".", Dump(Board.GetLayout()));
            Assert.Equal("20/1000", Text("Canvas/ScoreBar/Number"));
            Assert.Equal(0, gameOver.GetReliveUseCnt().T1);
            Assert.Equal(2, gameOver.GetReliveUseCnt().T2);

            Board.Build(Layout("RB"));
            Engine.Run(4f);
            // With an ad ready, the click shows the relive ad, and the next click relives.
            Advertisement.SetReady(true);
            Commands.Click(Buttons + "GameOverReliveButton");
            Advertisement.SetReady(false);
            Assert.Equal("vedio_reward_cube_relive", Advertisement.shown.Last());
            Commands.Click(Buttons + "GameOverReliveButton");
            Assert.Equal(1, gameOver.GetReliveUseCnt().T2);

            // The same game ending again replaces its record.
            Board.Build(Layout("RB"));
            Engine.Run(4f);
            Assert.Equal("20:1", PlayerPrefs.GetString("cubeclear_record_CUBECLEAR_BAIBIAN"));
            // Sure starts a new game, and after 1.5 s the score is back at 0.
            Commands.Click(Buttons + "GameOverSureButton");
            Assert.False(Shows(GameOver));
            Engine.Run(1.5f);
            Assert.Equal("0/1000", Text("Canvas/ScoreBar/Number"));
            Assert.Equal(3, gameOver.GetReliveUseCnt().T2);
        }

        [Fact]
        public void AfterAPassedLevelOnlyTheBlastModeOffersAReliveAndRestartBeginsAgain()
        {
            Start("RRRRR", "RRRRR", "RRRRRB");
            Tap(0, 0);
            Tap(0, 0);
            Engine.Run(5f);
            // Restarting from the passed-level state begins again at level 1 with a score of 0 and
            // a full board.
            Commands.Click("Canvas/CubeClearRestartButton");
            Engine.Run(1.5f);
            Assert.Equal("0/1000", Text("Canvas/ScoreBar/Number"));
            Assert.Equal("shuzifenshu1", Find<RawImage>("Canvas/RoundBoard/ScoreLevel/ScoreBoard1").texture.name);
            Assert.DoesNotContain(".", Dump(Board.GetLayout()));

            // With game_mode set before Start loads the scene, the blast mode is played.
            PlayerPrefs.SetString("game_mode", "CUBECLEAR_XIAOMIEFANGKUAI");
            Start("RRRRR", "RRRRR", "RRRRRB");
            Tap(0, 0);
            Tap(0, 0);
            Engine.Run(5f);
            // In this mode a passed level offers a relive beside Next.
            Assert.True(Shows(Buttons + "GameOverReliveButton") && Shows(Buttons + "GameOverNextButton"));
            // No ad is ready: the first click gives the use and the second relives.
            Commands.Click(Buttons + "GameOverReliveButton");
            Commands.Click(Buttons + "GameOverReliveButton");
            // Score and level stay at 1125 over level 1's 1000. The Replace calls strip the
            // rich-text colour tag the bar puts round the score.
            Assert.Equal("1125/1000", Text("Canvas/ScoreBar/Number").Replace("<color=#FFFF00FF>", "").Replace("</color>", ""));
            Assert.Equal("shuzifenshu1", Find<RawImage>("Canvas/RoundBoard/ScoreLevel/ScoreBoard1").texture.name);
        }

        [Fact]
        public void WipeHammerAndAddToolsActOnTheTappedPieceAndSpendAUse()
        {
            Start(Base);
            // Each case gives the tool, the tapped column and row, and the board after. For the
            // hammer on (2,1), the Y there goes and the R above it drops: "GG.BR/RBRPR/BYPRB".
            string[][] cases =
            {
                new[] { "ToolsWipeRowButton", "2", "0", "GGRBR/RBYPR" },
                new[] { "ToolsWipeColButton", "2", "0", "GGBR/RBPR/BYRB" },
                new[] { "ToolsWipeColLeftButton", "1", "0", "GRBR/BYPR/YPRB" },
                new[] { "ToolsWipeColRightButton", "3", "0", "GGRB/RBYP/BYPR" },
                new[] { "ToolsHammerButton", "2", "1", "GG.BR/RBRPR/BYPRB" },
            };
            foreach (string[] c in cases)
            {
                Board.Build(Layout(Base));
                Commands.Click(Tools + c[0]);
                if (c[0] == "ToolsWipeColLeftButton")
                {
                    // Left of the first column there is nothing to wipe: the tool stays chosen.
                    Tap(0, 0);
                    // The tap on column 0 spent no use.
                    Assert.Equal("1", Count(c[0]));
                }
                Tap(int.Parse(c[1]), int.Parse(c[2]));
                Engine.Run(2f);
                Assert.Equal(c[3], Dump(Board.GetLayout()));
                Assert.Equal(c[3], Shown());
                // Each tool had one use. Once it is spent the count reads Ad and the tool is no
                // longer chosen.
                Assert.Equal("Ad", Count(c[0]));
                Assert.False(Find<ToolsButtonScp>(Tools + c[0]).isChoosed);
            }
            Board.Build(Layout(Base));
            Commands.Click(Tools + "ToolsAddButton");
            // The add tool drops one piece into column 2 on top of the rest. Its colour comes from
            // the seeded draw, so only its column is checked.
            Tap(2, 6);
            Engine.Run(2f);
            string[] rows = Dump(Board.GetLayout()).Split('/');
            Assert.Equal(new[] { 2 }, Enumerable.Range(0, 5).Where(i => rows[0].Length > i && rows[0][i] != '.'));
            // Below the new piece the board is Base, unchanged.
            Assert.Equal(Base, rows.Skip(1));
            Assert.Equal("Ad", Count("ToolsAddButton"));
        }

        [Fact]
        public void AToolWithNoUseLeftIsRefilledByAnAdUntilItsTotalIsSpent()
        {
            Start(Base);
            // Three uses: the first from the start, the second refilled with no ad ready, and the
            // third refilled through an ad.
            for (int use = 0; use < 3; use++)
            {
                Board.Build(Layout(Base));
                if (use > 0)
                {
                    Advertisement.SetReady(use == 2);
                    Commands.Click(Tools + "ToolsHammerButton");
                    Advertisement.SetReady(false);
                    Assert.Equal("1", Count("ToolsHammerButton"));
                }
                Commands.Click(Tools + "ToolsHammerButton");
                Tap(0, 0);
            }
            Assert.Equal("vedio_reward_cube_gift", Advertisement.shown.Last());
            // After three uses the count reads 0, not Ad, and no refill follows.
            Assert.Equal("0", Count("ToolsHammerButton"));
            Commands.Click(Tools + "ToolsHammerButton");
            Assert.Equal("This tool is used up", Text(Tools + "ToolsOverClueImg/Text"));
            Assert.False(Find<ToolsButtonScp>(Tools + "ToolsHammerButton").isChoosed);
        }

        [Fact]
        public void ColourAndLuckyPaintTheTappedPiece()
        {
            Start(Base);
            Commands.Click(Tools + "ToolsColourButton");
            // The P at column 3, row 1 is picked and shadowed.
            Tap(3, 1);
            CubeClearPieceScp piece = Pieces().First(p => p.isHighlight);
            Assert.True(piece.isShadow);
            // The piece's own colour, Zi (purple), cannot be chosen; Hong (red) can.
            Assert.False(Find<Button>(Tools + "ToolsColourButton/ToolsColourZiButton").interactable);
            Assert.True(Find<Button>(Tools + "ToolsColourButton/ToolsColourHongButton").interactable);
            Commands.Click(Tools + "ToolsColourButton/ToolsColourHongButton");
            // That piece is now red, so row 1 reads RBYRR.
            Assert.Equal("GGRBR/RBYRR/BYPRB", Dump(Board.GetLayout()));
            Assert.False(piece.isShadow || Shows(Tools + "ToolsColourButton/ToolsColourHongButton"));
            Assert.Equal("Ad", Count("ToolsColourButton"));

            // Red is the colour most pieces have.
            Commands.Click(Tools + "ToolsLuckyButton");
            // Red now has 6 pieces, against B 4, G 2, Y 2 and P 1.
            Assert.Equal("Fhong", Find<RawImage>(Tools + "ToolsLuckyButton/ToolsColourAllButton").texture.name);
            // The Y at (1,0) turns red.
            Tap(1, 0);
            Commands.Click(Tools + "ToolsLuckyButton/ToolsColourAllButton");
            Assert.Equal("GGRBR/RBYRR/BRPRB", Dump(Board.GetLayout()));
            Assert.Equal("Ad", Count("ToolsLuckyButton"));
        }

        [Fact]
        public void UndoTakesTheLastClearBackAndRefreshKeepsOrDropsAReshuffle()
        {
            Start(Base);
            // The GG at the top of columns 0 and 1 is chosen and then cleared, for 2 × 2 × 5 = 20.
            Tap(0, 2);
            Tap(0, 2);
            // Taken back while the score still counts up: the count stops at the old score.
            Engine.Run(0.5f);
            Commands.Click(Tools + "ToolsUndoButton");
            Commands.Click(Tools + "ToolsUndoButton/ToolsUndoSureButton");
            // Undo puts another board object, named Board1, in place.
            Assert.Equal("Board1", Board.name);
            Assert.Equal(string.Join("/", Base), Dump(Board.GetLayout()));
            Engine.Run(1f);
            Assert.Equal(string.Join("/", Base), Shown());
            // The score is back at 0 on the bar and in ScoreScp.
            Assert.Equal("0/1000", Text("Canvas/ScoreBar/Number"));
            Assert.Equal(0, Find<ScoreScp>("Canvas/Score").GetScore());
            Assert.Equal("Ad", Count("ToolsUndoButton"));
            // Nothing left to take back: the use is kept.
            Commands.Click(Tools + "ToolsUndoButton");
            Commands.Click(Tools + "ToolsUndoButton");
            Commands.Click(Tools + "ToolsUndoButton/ToolsUndoSureButton");
            Assert.Equal("1", Count("ToolsUndoButton"));

            Commands.Click(Tools + "ToolsRefreshButton");
            // The preview is a new board, Board0, holding the same pieces shuffled.
            Assert.Equal("Board0", Board.name);
            string preview = Dump(Board.GetLayout());
            Assert.NotEqual(string.Join("/", Base), preview);
            // Sorting both dumps' characters compares them as multisets: the same count of each
            // colour and the same number of row breaks.
            Assert.Equal(string.Concat(string.Join("/", Base).OrderBy(ch => ch)), string.Concat(preview.OrderBy(ch => ch)));
            // Clicking refresh again drops the preview and keeps the use.
            Commands.Click(Tools + "ToolsRefreshButton");
            Assert.Equal(string.Join("/", Base), Dump(Board.GetLayout()));
            Assert.Equal("1", Count("ToolsRefreshButton"));
            // Another tool chosen over a preview acts on the board as it was.
            Commands.Click(Tools + "ToolsRefreshButton");
            Commands.Click(Tools + "ToolsWipeRowButton");
            Tap(2, 0);
            Engine.Run(2f);
            Assert.Equal("GGRBR/RBYPR", Dump(Board.GetLayout()));
            Assert.Equal("Ad", Count("ToolsWipeRowButton"));
            Commands.Click(Tools + "ToolsRefreshButton");
            preview = Dump(Board.GetLayout());
            // Sure keeps the preview and spends the use.
            Commands.Click(Tools + "ToolsRefreshSureButton");
            Assert.Equal(preview, Dump(Board.GetLayout()));
            Assert.False(Shows(Tools + "ToolsRefreshSureButton"));
            Assert.Equal("Ad", Count("ToolsRefreshButton"));
        }

        [Fact]
        public void PauseStopsTheTapsAndTheGiftGivesAUseOfAnotherTool()
        {
            Start(Base);
            Commands.Click(Tools + "ToolsPauseButton");
            Assert.Equal("Paused", Text(Tools + "ToolsPauseImg/Title"));
            Tap(0, 2);
            Assert.Equal("", Highlighted());
            Commands.Click(Tools + "ToolsPauseButton");
            Assert.False(Shows(Tools + "ToolsPauseImg"));
            Tap(0, 2);
            // After resuming, the tap picks GG, and the two rows below print empty.
            Assert.Equal("GG//", Highlighted());

            // The gift has no use until a level is passed.
            Commands.Click(Tools + "ToolsGiftButton");
            Assert.False(Shows(Tools + "ToolsGiftImg"));
            Board.Build(Layout("RRRRR", "RRRRR", "RRRRRB"));
            Tap(0, 0);
            Tap(0, 0);
            // Once a level is passed the gift has a use, and opening it names the gift.
            Commands.Click(Tools + "ToolsGiftButton");
            string gift = Text(Tools + "ToolsGiftImg/Text");
            Assert.StartsWith("Gift: ", gift);
            Commands.Click(Tools + "ToolsGiftImg");
            Assert.False(Shows(Tools + "ToolsGiftImg"));
            Assert.Equal("0", Count("ToolsGiftButton"));
            // Exactly one tool's count reaches 2, from the use the gift gave.
            int given = 0;
            foreach (Transform t in Commands.Find("Canvas/Tools").transform)
            {
                ToolsButtonScp tool = t.GetComponent<ToolsButtonScp>();
                given += tool != null && tool.GetNumber() == 2 ? 1 : 0;
            }
            Assert.Equal(1, given);
        }

        [Fact]
        public void TheTutorialBlocksTheToolsUntilItHasPlayedAndEachToolShowsItsTipsOnce()
        {
            LanguageBase.SaveLanguage(LanguageBase.LanguageType.EN);
            Load("CubeClear");
            // The tutorial plays first, and while it plays a tool click chooses nothing.
            Assert.Equal("tutor", Find<RawImage>("Canvas/TipsVideoImg/TipsVideo").texture.name);
            Commands.Click(Tools + "ToolsHammerButton");
            Assert.False(Find<ToolsButtonScp>(Tools + "ToolsHammerButton").isChoosed);
            // After 2.5 s the tutorial is gone and tools can be chosen.
            Engine.Run(2.5f);
            Assert.False(Shows("Canvas/TipsVideoImg"));
            Commands.Click(Tools + "ToolsHammerButton");
            Assert.True(Find<ToolsButtonScp>(Tools + "ToolsHammerButton").isChoosed);
            // The first choice of a tool plays that tool's tip.
            Assert.Equal("TOOLS_HAMMER", Find<RawImage>("Canvas/TipsVideoImg/TipsVideo").texture.name);
            Engine.Run(2.5f);
            // Unchoosing the tool and choosing it again shows no tip.
            Commands.Click(Tools + "ToolsHammerButton");
            Commands.Click(Tools + "ToolsHammerButton");
            Assert.False(Shows("Canvas/TipsVideoImg"));
            // After a reload the tutorial does not play again.
            Load("CubeClear");
            Assert.False(Shows("Canvas/TipsVideoImg"));
        }

        [Fact]
        public void FinishedGamesAreChartedAndRankedAndTheButtonsHelpRestartAndReturn()
        {
            Start("RRB");
            Tap(0, 0);
            Tap(0, 0);
            Engine.Run(2f);
            // The first finished game, at 20 points, ranks first.
            Assert.Equal("This score ranks No.1", Text("Canvas/ScoreRankPraiseImg/Text"));
            Engine.Run(3f);
            const string chart = GameOver + "GameOverStatisticModImg/GameOverStatisticImg/Chart/";
            Assert.Equal("20", Text(chart + "Bar0"));
            // The current game's bar is yellow.
            Assert.Equal(Color.yellow, Find<Text>(chart + "Bar0").color);
            Commands.Click(Buttons + "GameOverSureButton");
            Board.Build(Layout("RB"));
            Engine.Run(5f);
            // A 0-point game ranks second, and its bar comes after the 20.
            Assert.Equal("This score ranks No.2", Text("Canvas/ScoreRankPraiseImg/Text"));
            Assert.Equal("0", Text(chart + "Bar1"));
            Commands.Click(Buttons + "GameOverSureButton");

            Commands.Click(Tools + "ToolsStatisticsButton");
            Assert.Equal("Score", Text(Tools + "ToolsStatisticsImg/Title"));
            Assert.Equal("20", Text(Tools + "ToolsStatisticsImg/Chart/Bar0"));
            // The level dimension charts the level reached, here 1.
            Commands.Click(Tools + "ToolsStatisticsImg/LevelDimButton");
            Assert.Equal("Level", Text(Tools + "ToolsStatisticsImg/Title"));
            Assert.Equal("1", Text(Tools + "ToolsStatisticsImg/Chart/Bar0"));
            Commands.Click(Tools + "ToolsStatisticsButton");
            Assert.False(Shows(Tools + "ToolsStatisticsImg"));

            Commands.Click("Canvas/CubeClearHelpButton");
            Assert.StartsWith("Tap a piece", Text("Canvas/CubeClearHelpButton/CubeClearHelpImg/Text"));
            Commands.Click("Canvas/CubeClearHelpButton/CubeClearHelpImg/CubeClearHelpSureButton");
            Assert.False(Shows("Canvas/CubeClearHelpButton/CubeClearHelpImg"));

            Board.Build(Layout(Base));
            Tap(0, 2);
            Tap(0, 2);
            // A restart during a game also resets the score and deals a full board.
            Commands.Click("Canvas/CubeClearRestartButton");
            Engine.Run(1.5f);
            Assert.Equal("0/1000", Text("Canvas/ScoreBar/Number"));
            Assert.DoesNotContain(".", Dump(Board.GetLayout()));

            Commands.Click("Canvas/CubeClearReturnButton");
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void FromTheThirdGameOnTheRatePanelFollowsAGameOver()
        {
            // No rows are given, so the dealt board stays until the Build below.
            Start();
            // The counts are kept in memory across tests: these are the first game's, and no rate yet.
            StatisticScp.Decode("CUBECLEAR_BAIBIAN_CLICK:1;CUBECLEAR_LIUBIAN_CLICK:0;CUBECLEAR_BAOSHI_CLICK:0;CUBECLEAR_XIAOMIEFANGKUAI_CLICK:0;RATETIME:0;RATEOUTER:0;COMMENT:0");
            Board.Build(Layout("RB"));
            Engine.Run(4f);
            Assert.False(Shows("CanvasRate/LikeImage"));
            Commands.Click("Canvas/CubeClearRestartButton");
            Commands.Click(Buttons + "GameOverSureButton");
            Board.Build(Layout("RB"));
            Engine.Run(4f);
            // The rate panel follows this game over.
            Assert.Equal("Enjoying the game?", Text("CanvasRate/LikeImage/Title"));
            Commands.Click("CanvasRate/LikeImage/SkipButton");
            Assert.False(Shows("CanvasRate/LikeImage"));
            Assert.Equal(1, StatisticScp.GetRateSkip());

            // Within a day it does not show again.
            Commands.Click(Buttons + "GameOverSureButton");
            Board.Build(Layout("RB"));
            Engine.Run(4f);
            Assert.False(Shows("CanvasRate/LikeImage"));

            CanvasRateScp rate = Find<CanvasRateScp>("CanvasRate");
            // Resetting RATETIME lets ShowRate open the panel again at once.
            StatisticScp.Decode("RATETIME:0");
            rate.ShowRate();
            // On the comment path, Sure leads to a thanks panel, whose button closes everything.
            Commands.Click("CanvasRate/LikeImage/CommentButton");
            Commands.Click("CanvasRate/CommentImage/CommentSureButton");
            Assert.Equal("Thanks for your feedback!", Text("CanvasRate/CommentConfirmImage/Text"));
            Commands.Click("CanvasRate/CommentConfirmImage/CommentConfirmButton");
            Assert.False(Shows("CanvasRate/LikeImage") || Shows("CanvasRate/CommentConfirmImage"));

            StatisticScp.Decode("RATETIME:0;COMMENT:0");
            rate.ShowRate();
            // Like closes the panel and counts one outer rating.
            Commands.Click("CanvasRate/LikeImage/LikeButton");
            Assert.False(Shows("CanvasRate/LikeImage"));
            Assert.Equal(1, StatisticScp.GetRateOuter());
        }
    }
}
