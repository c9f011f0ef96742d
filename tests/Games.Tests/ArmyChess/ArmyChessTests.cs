/*
 * Plays the army chess game through the host. Scene tests pick a mode on Home, tap squares at the
 * screen points the board gives for a row and column, and check pieces, panels and the save file.
 * Many tests first write the mode's save file, so the mode resumes a chosen position instead of
 * dealing fifty face-down pieces. That file also tells WaitForAI when the AI, running on its own
 * thread, has acted. The last tests call the rule, tree, AI and board classes directly, with no
 * scene. Counts such as wins are read before an action and compared after it, not with fixed
 * numbers.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using AIScp;
using home;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using CAMP = PieceScp.CAMP;
using ROLE = PieceScp.ROLE;
using STATUS = PieceScp.STATUS;

namespace Games.Tests.ArmyChess
{
    public class ArmyChessTests : SceneTest
    {
        /// <summary>
        /// The mode's name as GameStarterScp.GAMEMODE spells it; it names both the Home button
        /// under Canvas/Modes and the save file.
        /// </summary>
        private const string Classic = "JUNQI_JINGDIANFANQI";
        /// <summary>
        /// Path prefix of the rules page each mode shows at its start; its Sure button closes the
        /// whole menu.
        /// </summary>
        private const string Rule2 = "Canvas/MenuImage/MenuRule2Image/";

        /// <summary>Chooses the mode on Home and runs the first frames of its game.</summary>
        private void Start(string mode)
        {
            Load("Home");
            Commands.Click("Canvas/Modes/" + mode);
            Engine.Run(0.5f);
        }

        private static string SavePath(string mode)
        {
            // One file per mode under dataPath; Classic gives
            // ChessBoardRecord_JUNQI_JINGDIANFANQI.txt. Save writes it, and WaitForAI and several
            // asserts read it back as text.
            return Path.Combine(dataPath, "ChessBoardRecord_" + mode + ".txt");
        }

        /// <summary>A saved game that the mode resumes: pieces "CAMP,ROLE,STATUS,row,col" in board order, the player red.</summary>
        private static void Save(string mode, params string[] pieces)
        {
            // Overwrites any earlier save of the mode. Pieces are joined with ';' and a fixed tail
            // follows, so Save(Classic, "RED,JUNQI,FRONT,0,1") writes
            // "RED,JUNQI,FRONT,0,1|RED|BLUE|0|0|0|0|1".
            File.WriteAllText(SavePath(mode), string.Join(";", pieces) + "|RED|BLUE|0|0|0|0|1");
        }

        private static ChessBoardScp Board
        {
            // Looked up again on each use, so after a reload or a new game it gives the board now
            // in the scene.
            get { return Find<ChessBoardScp>("ChessBoard"); }
        }

        private static PieceScp PieceAt(int row, int col)
        {
            Transform t = Board.GetPiece(row, col);
            // GetPiece gives null for an empty square, and so does PieceAt; tests use that to see
            // taken or moved pieces.
            return t == null ? null : t.GetComponent<PieceScp>();
        }

        private static List<PieceScp> Pieces()
        {
            List<PieceScp> list = new List<PieceScp>();
            // Scans 12 rows by 5 columns in row order; a full deal gives 50 pieces, the count
            // several tests check.
            for (int row = 0; row < 12; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    if (PieceAt(row, col) != null)
                    {
                        list.Add(PieceAt(row, col));
                    }
                }
            }
            return list;
        }

        private static void TapSquare(int row, int col)
        {
            // The board's own mapping turns the square into a screen point. The half second of
            // frames lets a flip or move finish: a tapped piece is ROLLING at once and FRONT only
            // after frames have run.
            Vector3 p = Board.RowCol2Screen(new Vector2(row, col));
            Commands.Tap(p.x, p.y);
            Engine.Run(0.5f);
        }

        /// <summary>Steps frames while the AI thinks on its thread, until its action is saved and shown.</summary>
        private static void WaitForAI(string mode)
        {
            // Holds the text from before the AI acts; the loop ends as soon as the file differs.
            // Each round sleeps 50 ms of real time for the AI thread and steps 0.05 s of game
            // time, so after 200 rounds, about 10 s, the method goes on regardless.
            string before = File.ReadAllText(SavePath(mode));
            for (int i = 0; i < 200 && File.ReadAllText(SavePath(mode)) == before; i++)
            {
                Thread.Sleep(50);
                Engine.Run(0.05f);
            }
            // One more second of frames lets the AI's flip or move finish before the caller
            // asserts.
            Engine.Run(1f);
        }

        private static bool Shown(string path)
        {
            // Uses activeInHierarchy, so a panel under a hidden parent counts as hidden too.
            return Commands.Find(path).activeInHierarchy;
        }

        [Fact]
        public void EachModeStartsWithFiftyFaceDownPiecesAndTheRulesPageWithItsRecord()
        {
            // Gives one mode a recorded game, so at least one record text checked below has a
            // non-zero count.
            StatisticScp.RecordWin(GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI);
            foreach (string mode in new[] { Classic, "JUNQI_ZHADANFANQI", "JUNQI_BAIBIANFANQI", "JUNQI_RANGZIFANQI" })
            {
                Start(mode);
                // A fresh deal: all 50 pieces are face down.
                Assert.Equal(50, Pieces().FindAll(p => p.GetStatus() == STATUS.BACK).Count);
                // GetPieceStat is indexed by camp, then role, then status; the bomb mode deals red
                // 5 bombs, every other mode 2.
                int bombs = Board.GetPieceStat()[CAMP.RED][ROLE.ZHADAN][STATUS.BACK];
                Assert.Equal(mode == "JUNQI_ZHADANFANQI" ? 5 : 2, bombs);
                GameStarterScp.GAMEMODE m = (GameStarterScp.GAMEMODE)System.Enum.Parse(typeof(GameStarterScp.GAMEMODE), mode);
                int count = StatisticScp.GetWin(m) + StatisticScp.GetDraw(m) + StatisticScp.GetLose(m);
                // The record is wins over games, where games are wins plus draws plus losses; 1
                // win, 1 draw and 1 loss read 战绩：1胜/3局.
                Assert.Equal("战绩：" + StatisticScp.GetWin(m) + "胜/" + count + "局", Find<Text>(Rule2 + "MenuRule2ScoreText").text);

                Commands.Click(Rule2 + "MenuRule2SureButton");
                Assert.False(Shown("Canvas/MenuImage"));
                // In the handicap mode the title shows only after its wheel has removed a red
                // piece.
                Assert.Equal(mode != "JUNQI_RANGZIFANQI", Shown("Canvas/GameTitleImage"));
            }

            // The rules page opens as well when the menu's button hides the menu before the menu's Start has run.
            Assert.True(Engine.LoadScene("ArmyChess"));
            Commands.Find("Canvas/MenuImage").SetActive(false);
            Engine.Run(0.5f);
            Assert.True(Shown(Rule2 + "MenuRule2SureButton"));
        }

        [Fact]
        public void TheFirstFlipGivesThePlayerItsColourAndTheAIAnswersEachAction()
        {
            // A fixed seed gives the same deal, and so the same first flipped piece, on every run.
            Random.InitState(7);
            Start(Classic);
            Commands.Click(Rule2 + "MenuRule2SureButton");
            Vector3 p = Board.RowCol2Screen(new Vector2(0, 0));
            // A raw tap with no frames after it, so the piece can be caught mid-flip.
            Commands.Tap(p.x, p.y);
            PieceScp piece = PieceAt(0, 0);
            Assert.Equal(STATUS.ROLLING, piece.GetStatus());
            Engine.Run(0.5f);
            Assert.Equal(STATUS.FRONT, piece.GetStatus());
            // The first flip sets the sides: the player takes the flipped piece's camp and the AI
            // the other one.
            Assert.Equal(piece.GetCamp(), Board.campPlayer);
            Assert.Equal(piece.GetCamp() == CAMP.RED ? CAMP.BLUE : CAMP.RED, Board.campAI);
            // The texture is named camp_role, e.g. RED_JUNQI for a red flag.
            Assert.Equal(piece.GetCamp() + "_" + piece.GetRole(), piece.GetComponent<MeshRenderer>().material.mainTexture.name);

            // With no face-up piece of its own the AI can only flip; then it is the player's turn.
            WaitForAI(Classic);
            // One face-up piece from the player's flip and one from the AI's.
            Assert.Equal(2, Pieces().FindAll(x => x.GetStatus() == STATUS.FRONT).Count);
            PieceScp back = Pieces().Find(x => x.GetStatus() == STATUS.BACK);
            // The flip landing shows that the game took the player's tap, so the turn came back.
            TapSquare((int)back.GetRowCol().x, (int)back.GetRowCol().y);
            Assert.Equal(STATUS.FRONT, back.GetStatus());
        }

        [Fact]
        public void TwoTapsMoveOrAttackAlongLegalRoutesOnly()
        {
            // Red has its flag and a LVZHANG at 6,0; blue has pieces at 7,1, 9,0 and 10,4 and its
            // flag at 11,3.
            Save(Classic, "RED,JUNQI,FRONT,0,1", "RED,LVZHANG,FRONT,6,0", "BLUE,PAIZHANG,FRONT,7,1",
                "BLUE,LIANZHANG,FRONT,9,0", "BLUE,SILING,FRONT,10,4", "BLUE,JUNQI,FRONT,11,3");
            Start(Classic);
            // The piece's Outline child is active while the piece is selected.
            Transform outline = PieceAt(6, 0).transform.Find("Outline");

            // Tapping an enemy piece first selects nothing.
            TapSquare(9, 0);
            Assert.False(outline.gameObject.activeSelf);
            TapSquare(6, 0);
            Assert.True(outline.gameObject.activeSelf);
            // A piece in a camp cannot be attacked, a stronger one neither, and a square off the route is not reached.
            TapSquare(7, 1);
            TapSquare(10, 4);
            TapSquare(8, 1);
            // After the three refused targets, the red piece is still on its square and red is
            // still the player.
            Assert.Equal(ROLE.LVZHANG, PieceAt(6, 0).GetRole());
            Assert.Equal(CAMP.RED, Board.campPlayer);

            // Along the railway to the weaker piece, which is taken.
            TapSquare(9, 0);
            Assert.Null(PieceAt(6, 0));
            Assert.Equal(ROLE.LVZHANG, PieceAt(9, 0).GetRole());
            Assert.Equal(CAMP.RED, PieceAt(9, 0).GetCamp());
            // The save no longer lists the taken blue LIANZHANG.
            Assert.DoesNotContain("LIANZHANG", File.ReadAllText(SavePath(Classic)));
        }

        [Fact]
        public void CompareFollowsTheRanksAndTheRulesOfBombsMinesFlagsAndCamps()
        {
            // The only piece is a blue DILEI at 11,0, so blue keeps a mine; the flag rule below
            // depends on that.
            VirtualChessBoard board = new VirtualChessBoard("BLUE,DILEI,BACK,11,0|RED|BLUE|0|0|0|0|1");
            System.Func<CAMP, ROLE, STATUS, int, int, VirtualPiece> piece = (c, r, s, row, col) => new VirtualPiece(c, r, s, new Vector2(row, col));
            // A red piece at 5,0 attacks a blue one at 6,0. In these asserts a positive result
            // means the attacker wins, zero means both go, and a negative one means it loses or
            // may not attack.
            System.Func<ROLE, ROLE, int> compare = (a, b) => PieceScp.Compare(board,
                piece(CAMP.RED, a, STATUS.FRONT, 5, 0), piece(CAMP.BLUE, b, STATUS.FRONT, 6, 0));

            Assert.True(compare(ROLE.SILING, ROLE.JUNZHANG) > 0);
            Assert.True(compare(ROLE.PAIZHANG, ROLE.GONGBING) > 0);
            Assert.True(compare(ROLE.GONGBING, ROLE.PAIZHANG) < 0);
            Assert.Equal(0, compare(ROLE.LIANZHANG, ROLE.LIANZHANG));
            // A ZHADAN trades with whatever it meets or is met by, the DILEI included.
            Assert.Equal(0, compare(ROLE.ZHADAN, ROLE.SILING));
            Assert.Equal(0, compare(ROLE.GONGBING, ROLE.ZHADAN));
            Assert.Equal(0, compare(ROLE.ZHADAN, ROLE.DILEI));
            Assert.True(compare(ROLE.GONGBING, ROLE.DILEI) > 0);
            Assert.True(compare(ROLE.SILING, ROLE.DILEI) < 0);
            // A DILEI does not attack.
            Assert.True(compare(ROLE.DILEI, ROLE.GONGBING) < 0);
            // The flag falls only to a GONGBING, and only once its camp has no mine left.
            Assert.True(compare(ROLE.GONGBING, ROLE.JUNQI) < 0);
            // Here the only DILEI is red, so blue has none left and the GONGBING takes the flag.
            Assert.True(PieceScp.Compare(new VirtualChessBoard("RED,DILEI,BACK,0,0|RED|BLUE|0|0|0|0|1"),
                piece(CAMP.RED, ROLE.GONGBING, STATUS.FRONT, 5, 0), piece(CAMP.BLUE, ROLE.JUNQI, STATUS.FRONT, 6, 0)) > 0);
            Assert.True(compare(ROLE.SILING, ROLE.JUNQI) < 0);
            Assert.True(compare(ROLE.ZHADAN, ROLE.JUNQI) < 0);

            // From 3,1 the SILING may move into an empty square (null target). The result is
            // negative for the blue PAIZHANG at 2,1, for a face-down blue piece, for a red piece,
            // and for a face-down mover.
            VirtualPiece siling = piece(CAMP.RED, ROLE.SILING, STATUS.FRONT, 3, 1);
            Assert.True(PieceScp.Compare(board, siling, null) > 0);
            Assert.True(PieceScp.Compare(board, siling, piece(CAMP.BLUE, ROLE.PAIZHANG, STATUS.FRONT, 2, 1)) < 0);
            Assert.True(PieceScp.Compare(board, siling, piece(CAMP.BLUE, ROLE.PAIZHANG, STATUS.BACK, 3, 0)) < 0);
            Assert.True(PieceScp.Compare(board, siling, piece(CAMP.RED, ROLE.PAIZHANG, STATUS.FRONT, 3, 0)) < 0);
            Assert.True(PieceScp.Compare(board, piece(CAMP.RED, ROLE.SILING, STATUS.BACK, 3, 1), null) < 0);
        }

        /// <summary>The player's move in a saved classic game, played to its landing.</summary>
        private void PlayMove(int rowFrom, int colFrom, int rowTo, int colTo, params string[] pieces)
        {
            // Each call writes the position and restarts the mode, so a second call in one test
            // begins afresh.
            Save(Classic, pieces);
            Start(Classic);
            TapSquare(rowFrom, colFrom);
            TapSquare(rowTo, colTo);
        }

        private static string GameOverTitle()
        {
            // Null while the panel is hidden, so an assert can tell a game still on from any
            // result.
            return Shown("Canvas/GameOverImage") ? Find<Text>("Canvas/GameOverImage/GameOverTitleText").text : null;
        }

        [Fact]
        public void TakingTheFlagWinsAndAgainRecordsTheWinAndStartsANewGame()
        {
            // The statistics live as long as the program: no rating asked for or given yet.
            StatisticScp.Decode("RATETIME:0;RATEOUTER:0;COMMENT:0;RATESKIP:0");
            // Red's GONGBING at 10,1 takes blue's flag at 11,1; blue has no DILEI in this save.
            PlayMove(10, 1, 11, 1, "RED,JUNQI,FRONT,0,1", "RED,GONGBING,FRONT,10,1", "BLUE,JUNQI,FRONT,11,1", "BLUE,SILING,FRONT,11,4");
            Assert.Equal("恭喜胜利！", GameOverTitle());
            Assert.Equal("caidanzailaiyiju", Find<Image>("Canvas/GameOverImage/GameOverSureButton").sprite.name);
            // The rate panel shows over the result.
            Assert.True(Shown("CanvasRate/LikeImage"));
            Commands.Click("CanvasRate/LikeImage/SkipButton");
            Assert.False(Shown("CanvasRate/LikeImage"));
            // One skip, counted from the 0 the Decode above set.
            Assert.Equal(1, StatisticScp.GetRateSkip());
            // Opening and closing the menu over the result leaves the game over: the opponent does not play on.
            Commands.Click("Canvas/MenuButton");
            Commands.Click("Canvas/MenuImage/MenuSureButton");
            Engine.Run(0.1f);
            // Real time for an AI thread that might have started; game frames alone give it none.
            Thread.Sleep(1800);
            Engine.Run(0.5f);
            // Blue's SILING is still at 11,4.
            Assert.Equal(ROLE.SILING, PieceAt(11, 4).GetRole());

            // Read after the game ended and before the click, so the +1 below is what the click
            // records.
            int wins = StatisticScp.GetWin(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI);
            Commands.Click("Canvas/GameOverImage/GameOverSureButton");
            Engine.Run(0.5f);
            Assert.Equal(wins + 1, StatisticScp.GetWin(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI));
            // The new game is a full deal.
            Assert.Equal(50, Pieces().Count);
        }

        [Fact]
        public void NoMoveLeftLosesOrDrawsAndReturnTakesTheMoveBack()
        {
            // The two LIANZHANG are equal, so both go. Red is left with only its flag while blue
            // still has a PAIZHANG, and red loses.
            string[] loss = { "RED,JUNQI,FRONT,0,1", "RED,LIANZHANG,FRONT,5,0", "BLUE,LIANZHANG,FRONT,6,0", "BLUE,PAIZHANG,FRONT,10,4", "BLUE,JUNQI,FRONT,11,1" };
            PlayMove(5, 0, 6, 0, loss);
            Assert.Null(PieceAt(6, 0));
            Assert.Equal("遗憾失利", GameOverTitle());
            // Return takes the losing move back: the red LIANZHANG is on 5,0 again and no winner
            // is set.
            Commands.Click("Canvas/GameOverImage/GameOverReturnButton");
            Assert.Null(GameOverTitle());
            Assert.Equal(ROLE.LIANZHANG, PieceAt(5, 0).GetRole());
            Assert.Equal(CAMP.NONE, Board.campWinner);

            // Without the blue PAIZHANG only the two flags remain after the trade, and the game is
            // drawn.
            PlayMove(5, 0, 6, 0, "RED,JUNQI,FRONT,0,1", "RED,LIANZHANG,FRONT,5,0", "BLUE,LIANZHANG,FRONT,6,0", "BLUE,JUNQI,FRONT,11,1");
            Assert.Equal("和棋", GameOverTitle());
        }

        [Fact]
        public void TwentyQuietActionsOfferADrawThatCanBeRefusedOrAccepted()
        {
            string[] pieces = { "RED,JUNQI,FRONT,0,1", "RED,SILING,FRONT,5,0", "BLUE,PAIZHANG,FRONT,10,4", "BLUE,JUNQI,FRONT,11,1" };
            Save(Classic, pieces);
            Start(Classic);
            // One short of the offer, so the move below makes the 20th quiet action.
            Board.drawPieceActionCnt = 19;
            TapSquare(5, 0);
            TapSquare(4, 0);
            Assert.Equal("求和", GameOverTitle());
            // On a draw offer the return button shows the refuse sprite.
            Assert.Equal("caidanAnniujujue", Find<Image>("Canvas/GameOverImage/GameOverReturnButton").sprite.name);
            // Refusing takes the move back: the SILING is on 5,0 again.
            Commands.Click("Canvas/GameOverImage/GameOverReturnButton");
            Assert.Null(GameOverTitle());
            Assert.Equal(ROLE.SILING, PieceAt(5, 0).GetRole());

            // Set again, so the same move reaches the offer once more.
            Board.drawPieceActionCnt = 19;
            TapSquare(5, 0);
            TapSquare(4, 0);
            int draws = StatisticScp.GetDraw(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI);
            // Accepting counts a draw for the mode.
            Commands.Click("Canvas/GameOverImage/GameOverSureButton");
            Assert.Equal(draws + 1, StatisticScp.GetDraw(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI));

        }

        [Fact]
        public void UndoTakesBackTheMoveAndTheReplyThenTheAdOrTheRefillGivesAnother()
        {
            string[] pieces = { "RED,JUNQI,FRONT,0,1", "RED,GONGBING,BACK,3,0", "RED,SILING,FRONT,5,0", "BLUE,PAIZHANG,FRONT,10,4", "BLUE,JUNQI,FRONT,11,1" };
            Save(Classic, pieces);
            // The save exactly as written, before any move.
            string start = File.ReadAllText(SavePath(Classic));
            Start(Classic);
            TapSquare(5, 0);
            TapSquare(4, 0);
            WaitForAI(Classic);

            Commands.Click("Canvas/UndoButton");
            // One undo takes back both the move and the reply. The save is the start again, except
            // that the fifth number after RED|BLUE turns from 1 to 0: "|0|0|0|0|1" becomes
            // "|0|0|0|0|0".
            Assert.Equal(start.Replace("|1", "|0"), File.ReadAllText(SavePath(Classic)));
            Assert.Equal(ROLE.SILING, PieceAt(5, 0).GetRole());
            // The one undo is spent, so the button now reads Ad.
            Assert.Equal("Ad", Find<Text>("Canvas/UndoButton/UndoCountText").text);

            // With no ad ready, the click gives the use at once and the count reads 1.
            Commands.Click("Canvas/UndoButton");
            Assert.Equal("1", Find<Text>("Canvas/UndoButton/UndoCountText").text);
            // With the count at 0 and an ad ready, the next click goes through the ad;
            // undoCntPlayer is 1 afterwards.
            Board.undoCntPlayer = 0;
            // Shown ads are counted against the number read here, not against a fixed value.
            int ads = UnityEngine.Advertisements.Advertisement.shown.Count;
            UnityEngine.Advertisements.Advertisement.SetReady(true);
            Commands.Click("Canvas/UndoButton");
            UnityEngine.Advertisements.Advertisement.SetReady(false);
            Assert.Equal(ads + 1, UnityEngine.Advertisements.Advertisement.shown.Count);
            Assert.Equal(1, Board.undoCntPlayer);
        }

        [Fact]
        public void TheMenuShowsTheRulesAndTheStatisticsStartsOverAsALossAndReturnsHome()
        {
            Start(Classic);
            Commands.Click(Rule2 + "MenuRule2SureButton");
            Commands.Click("Canvas/MenuButton");
            // The rules page opens from the menu, and its Sure button closes the whole menu.
            Commands.Click("Canvas/MenuImage/MenuRuleButton");
            Assert.True(Shown("Canvas/MenuImage/MenuRuleImage"));
            Commands.Click("Canvas/MenuImage/MenuRuleImage/MenuRuleSureButton");
            Assert.False(Shown("Canvas/MenuImage"));

            Commands.Click("Canvas/MenuButton");
            Commands.Click("Canvas/MenuImage/MenuStatButton");
            string stat = "Canvas/MenuImage/MenuStatImage/";
            Assert.Equal("tongji04", Find<RawImage>(stat + "MenuStatCampBlue/Siling_1").texture.name);
            Assert.True(Shown(stat + "MenuStatCampRed/Lianzhang_3"));
            Assert.False(Shown(stat + "MenuStatCampRed/Lianzhang_4"));
            int lost = StatisticScp.GetLose(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI);
            // The info text ends with the mode's games, wins plus draws plus losses, e.g. "/3局".
            Assert.EndsWith("/" + (StatisticScp.GetWin(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI) + StatisticScp.GetDraw(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI) + lost) + "局", Find<Text>(stat + "MenuStatInfoText").text);
            Commands.Click(stat + "MenuStatSureButton");
            Assert.False(Shown("Canvas/MenuImage"));

            Commands.Click("Canvas/MenuButton");
            // Starting over counts a loss and opens the rules page of the new game.
            Commands.Click("Canvas/MenuImage/MenuStartOverButton");
            Engine.Run(0.5f);
            Assert.Equal(lost + 1, StatisticScp.GetLose(GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI));
            Assert.True(Shown(Rule2 + "MenuRule2SureButton"));

            Commands.Click(Rule2 + "MenuRule2SureButton");
            Commands.Click("Canvas/MenuButton");
            Commands.Click("Canvas/MenuImage/MenuReturnButton");
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AFlippedPaizhangTurnsIntoTheRoleTheWheelStopsOn()
        {
            // Red's face-down PAIZHANG at 3,0 is the piece to flip; blue has only a DILEI and its
            // flag.
            Save("JUNQI_BAIBIANFANQI", "RED,JUNQI,FRONT,0,1", "RED,PAIZHANG,BACK,3,0", "BLUE,DILEI,FRONT,10,4", "BLUE,JUNQI,FRONT,11,1");
            Start("JUNQI_BAIBIANFANQI");
            Transform wheel = Commands.Find("Canvas/BianshenImage/WheelImage").transform;
            // Moved away from where the scene put it, so the check below holds only if the roles
            // follow the wheel.
            wheel.position = new Vector3(2f, 0f, 3f);
            TapSquare(3, 0);
            Engine.Run(1f);
            Assert.True(Shown("Canvas/BianshenImage/WheelImage"));
            // The roles lie round the wheel's centre, wherever the wheel is.
            Vector3 sum = Vector3.zero;
            foreach (Transform p in wheel)
            {
                sum += p.position;
            }
            // The mean of the children's positions equals the wheel's x and z to 3 decimal places.
            Assert.Equal(2f, sum.x / wheel.childCount, 3);
            Assert.Equal(3f, sum.z / wheel.childCount, 3);
            // The last flip leaves blue no move, but the end is judged on the transformed piece.
            Assert.Null(GameOverTitle());
            // After the first Sure, BianshenInfo names the chosen role; the second Sure closes the
            // panel.
            Commands.Click("Canvas/BianshenImage/BianshenSureButton");
            Engine.Run(1f);
            string info = Find<Text>("Canvas/BianshenImage/BianshenInfo").text;
            Commands.Click("Canvas/BianshenImage/BianshenSureButton");
            Engine.Run(1f);

            Assert.False(Shown("Canvas/BianshenImage"));
            PieceScp piece = PieceAt(3, 0);
            Assert.NotEqual(ROLE.PAIZHANG, piece.GetRole());
            Assert.Equal(STATUS.FRONT, piece.GetStatus());
            // The save shows the piece face up in its new role, and the first number after
            // RED|BLUE turns from 0 to 1.
            Assert.Contains(piece.GetRole() + ",FRONT,3,0;", File.ReadAllText(SavePath("JUNQI_BAIBIANFANQI")));
            Assert.EndsWith("|RED|BLUE|1|0|0|0|1", File.ReadAllText(SavePath("JUNQI_BAIBIANFANQI")));
            Assert.StartsWith("已选定角色: ", info);
            // A DILEI leaves red without a moving piece as well, so the game is drawn; any other
            // role wins for red.
            Assert.Equal(piece.GetRole() == ROLE.DILEI ? "和棋" : "恭喜胜利！", GameOverTitle());
        }

        [Fact]
        public void HandicapModeRemovesTheRedPieceTheWheelStopsOn()
        {
            Start("JUNQI_RANGZIFANQI");
            Commands.Click(Rule2 + "MenuRule2SureButton");
            Engine.Run(0.5f);
            // The handicap mode opens its wheel after the rules page, under the title 让子中.
            Assert.Equal("让子中", Find<Text>("Canvas/BianshenImage/BianshenTitle").text);
            Commands.Click("Canvas/BianshenImage/BianshenSureButton");
            Engine.Run(1f);
            Commands.Click("Canvas/BianshenImage/BianshenSureButton");
            Engine.Run(1f);

            // One red piece fewer: 49 pieces in all, 24 of them red.
            Assert.Equal(49, Pieces().Count);
            Assert.Equal(24, Pieces().FindAll(p => p.GetCamp() == CAMP.RED).Count);
            // The third number after RED|BLUE turns from 0 to 1.
            Assert.EndsWith("|RED|BLUE|0|0|1|0|1", File.ReadAllText(SavePath("JUNQI_RANGZIFANQI")));
            // The title shows once the handicap is done.
            Assert.True(Shown("Canvas/GameTitleImage"));
        }

        [Fact]
        public void LeavingAndComingBackResumesTheSavedGame()
        {
            Start(Classic);
            Commands.Click(Rule2 + "MenuRule2SureButton");
            TapSquare(0, 0);
            WaitForAI(Classic);
            ROLE role = PieceAt(0, 0).GetRole();
            Commands.Click("Canvas/MenuButton");
            Commands.Click("Canvas/MenuImage/MenuReturnButton");

            // Coming back resumes the game: no rules page, the same role at 0,0, and the same two
            // face-up pieces among 50.
            Commands.Click("Canvas/Modes/" + Classic);
            Engine.Run(0.5f);
            Assert.False(Shown("Canvas/MenuImage"));
            Assert.Equal(role, PieceAt(0, 0).GetRole());
            Assert.Equal(2, Pieces().FindAll(p => p.GetStatus() == STATUS.FRONT).Count);
            Assert.Equal(50, Pieces().Count);
        }

        [Fact]
        public void TheTreeFeedsTheBestReplyUpAndSpotsAMoveThatIsTakenBack()
        {
            // Every action moves from 5,0, so only its target and score differ; move(6,0,2) is 5,0
            // to 6,0 scored 2.
            System.Func<int, int, float, PieceAction> move = (row, col, score) => new PieceAction { id = PieceAction.ID.MOVE, move = new Vector4(5, 0, row, col), eScoreOwn = score };
            PieceActionTree tree = new PieceActionTree();
            PieceActionNode a = tree.nodeRoot.AddChild(move(4, 0, 0));
            PieceActionNode b = tree.nodeRoot.AddChild(move(6, 0, 0));
            // a has replies scored 5 and -3; b has one reply, b1, scored 2, whose move vector is
            // the same as b's.
            a.AddChild(move(3, 0, 5));
            PieceActionNode a2 = a.AddChild(move(2, 0, -3));
            PieceActionNode b1 = b.AddChild(move(6, 0, 2));
            // After feeding, a holds -3, the lower of its replies, and b holds 2, so the root
            // prefers b.
            a.FeedSelf();
            b.FeedSelf();

            Assert.Equal(-3, a.pieceAction.GetEScore());
            Assert.Same(b, tree.nodeRoot.GetBestChild());
            // Best first and at most 5: b, then a.
            Assert.Equal(new[] { b, a }, tree.nodeRoot.GetBestChildren(5));
            Assert.Equal(new[] { tree.nodeRoot, b, b1 }, tree.nodeRoot.GetBestBranch());
            // b's reply repeats b's own move vector and counts as taken back; a's replies go to
            // other squares.
            Assert.True(b.IsReback());
            Assert.False(a.IsReback());
            a2.pieceAction.eScoreOwn = 7;
            // Raising a2 to 7 and feeding it upward brings the root's score to 7.
            a2.UpdateBack();
            Assert.Equal(7, tree.nodeRoot.pieceAction.GetEScore());
        }

        [Fact]
        public void EachWorkerSearchesItsOwnCopyAndLeavesTheBoardAsItWas()
        {
            // A red SILING at 5,0 faces a blue LIANZHANG at 6,0; NextStep(2) searches for blue.
            string saved = "RED,JUNQI,FRONT,0,1;RED,SILING,FRONT,5,0;RED,PAIZHANG,FRONT,5,4;BLUE,LIANZHANG,FRONT,6,0;BLUE,PAIZHANG,FRONT,10,4;BLUE,JUNQI,FRONT,11,1|RED|BLUE|0|0|0|0|1";
            VirtualChessBoard board = new VirtualChessBoard(saved);
            AI ai = new AI(board, CAMP.BLUE);
            PieceAction pa = ai.NextStep(2);
            Assert.Equal(PieceAction.ID.MOVE, pa.id);
            // The search leaves the board's text as it was.
            Assert.Equal(saved, board.ToString());
            // Workers 0 and 1 both report usage above zero.
            Assert.True(ai.GetPieceActionUsage(0).T1 > 0);
            Assert.True(ai.GetPieceActionUsage(1).T1 > 0);
        }

        [Fact]
        public void TheSaveStringReadsBackAsTheSameBoard()
        {
            // Every tail field here differs from the tail Save writes, so the round trip checks
            // each one.
            string saved = "RED,JUNQI,FRONT,0,1;BLUE,ZHADAN,BACK,3,4;RED,GONGBING,FRONT,11,3|BLUE|RED|1|2|3|4|0";
            VirtualChessBoard board = new VirtualChessBoard(saved);
            Assert.Equal(saved, board.ToString());
            // pieces is indexed [row, col].
            Assert.Equal(ROLE.ZHADAN, board.pieces[3, 4].role);
            // A change into the other camp, taken back, leaves the board and its counts as they were.
            board.ChangePiece(board.pieces[3, 4].Copy(), new VirtualPiece(CAMP.RED, ROLE.SILING, STATUS.BACK, new Vector2(3, 4)));
            // BackPice restores the piece that ChangePiece swapped for a red SILING.
            board.BackPice();
            Assert.Equal(saved, board.ToString());
            // The counts follow: one blue ZHADAN again and no red SILING.
            Assert.Equal(1, board.GetPieceNum(CAMP.BLUE, ROLE.ZHADAN));
            Assert.Equal(0, board.GetPieceNum(CAMP.RED, ROLE.SILING));
            // The square key is row_col, and SplitKey gives back its two parts.
            Assert.Equal("3_4", PieceScp.GetKey(3, 4));
            Assert.Equal(new[] { "3", "4" }, PieceScp.SplitKey(PieceScp.GetKey(3, 4)));
        }
    }
}
