/*
 * Drives the Sudoku scenes through simulated clicks, taps and swipes, then checks the state of the
 * board, calendar, level picker, settings and result panel, along with the saved rounds and puzzle
 * files behind them. Each test loads a scene, reaches the board by a menu path or by the Play
 * helper, and reads back the shared background object for the mode and day in play. The helpers
 * find pieces by row and column, enter numbers through the number bar, and fetch the solution so
 * that right and wrong entries can be made on any puzzle. The constructor clears the process-wide
 * records and statistics first, so that no test sees another's rounds or wins.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Audio;
using home;
using Host;
using Language;
using Rate;
using Sudoku;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GAMEMODE = home.GameStarterScp.GAMEMODE;

namespace Games.Tests.Sudoku
{
    public class SudokuTests : SceneTest
    {
        /// <summary>
        /// Path prefix of the tool buttons under the board, such as pencil, eraser, undo and hint.
        /// </summary>
        private const string Tools = "SudokuBoard/ToolsBar/";
        /// <summary>
        /// Path prefix of the result panel, whose title, info fields and buttons the loss and win
        /// tests read.
        /// </summary>
        private const string Over = "SudokuGameOver/";

        public SudokuTests()
        {
            // The records and the statistics live as long as the program, as in the game: each
            // test starts with none of them.
            typeof(GameRecorderScp).GetField("gameRecorderScp", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ((Dictionary<string, int>)typeof(StatisticScp).GetField("stat", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            // English is chosen so that every text assertion, such as "Mistakes 1/3" or "Hard",
            // matches the English wording.
            LanguageBase.SaveLanguage(LanguageBase.LanguageType.EN);
        }

        /// <summary>
        /// Looked up on each use, so after a scene reload it returns the board of the new scene.
        /// </summary>
        private static SudokuBoardScp Board
        {
            get { return Find<SudokuBoardScp>("SudokuBoard"); }
        }

        /// <summary>
        /// Holds the mode and day of the puzzle in play; tests read gameMode and dt from it after a
        /// choice in a picker.
        /// </summary>
        private static SudokuBGScp BG
        {
            get { return Find<SudokuBGScp>("SudokuBG"); }
        }

        private static string TextOf(string path)
        {
            return Find<Text>(path).text;
        }

        /// <summary>A first start, with the home menu closed so that the board plays.</summary>
        private void Play()
        {
            Load("Sudoku");
            Commands.Click("SudokuHome/Buttons/ReturnButton");
            Engine.Run(0.5f);
        }

        /// <summary>
        /// T3 is the solved grid: Record stores T3 for a done round and T2, the givens, for an open
        /// one, and the index test checks that each given is 0 or the matching T3 value.
        /// </summary>
        private static int[][] Solution()
        {
            return SudokuDataScp.GetSudokuDataScp().GetSudokuData(BG.gameMode, BG.dt).T3;
        }

        /// <summary>
        /// Scans in row-major order, x being the row and y the column, so index 0 is the first
        /// empty cell of the top-most row that has one; several tests rely on this fixed order.
        /// </summary>
        private static List<Vector2Int> EmptyCells()
        {
            List<Vector2Int> cells = new List<Vector2Int>();
            for (int r = 0; r < 9; r++)
            {
                for (int c = 0; c < 9; c++)
                {
                    if (Board.GetPiece(r, c).GetNum() <= 0)
                    {
                        cells.Add(new Vector2Int(r, c));
                    }
                }
            }
            return cells;
        }

        private static void TapCell(Vector2Int cell)
        {
            // The board converts the grid position to a screen point, so the tap lands on the cell
            // whatever the layout.
            Vector2 p = Board.RowCol2Screen(cell.x, cell.y);
            Commands.Tap(p.x, p.y);
        }

        /// <summary>
        /// Selects the cell first, then presses the number bar button; n must be 1 to 9 to name an
        /// existing button.
        /// </summary>
        private static void Enter(Vector2Int cell, int n)
        {
            TapCell(cell);
            Commands.Click("SudokuBoard/NumsBar/Num" + n);
        }

        private static int Wrong(Vector2Int cell)
        {
            // Shifts the right answer by one within 1 to 9, so the result always differs from it:
            // 4 gives 5, 9 gives 1.
            return Solution()[cell.x][cell.y] % 9 + 1;
        }

        /// <summary>Right numbers in every empty cell, then the second in which the board sees it.</summary>
        private static void Solve()
        {
            int[][] s = Solution();
            // The empty cells are gathered once before the loop, so cells filled during it do not
            // change the list.
            foreach (Vector2Int cell in EmptyCells())
            {
                Enter(cell, s[cell.x][cell.y]);
            }
            Engine.Run(1.1f);
        }

        /// <summary>The board's save thread keeps the round once a second of real time.</summary>
        private static void RealSecond()
        {
            // Sleeps in wall-clock time, not engine time, and 1.5 s leaves a margin over the
            // one-second save interval.
            System.Threading.Thread.Sleep(1500);
        }

        private static void TapDay(DateTime day)
        {
            // Each child of the Day container is one day cell, matched by its yyyyMMdd string; the
            // tap uses the cell's world position turned into screen coordinates by the main
            // camera.
            foreach (Transform t in Commands.Find("SudokuCalendar/Board/Day").transform)
            {
                if (t.GetComponent<DayPrefScp>().GetDay() == day.ToString("yyyyMMdd"))
                {
                    Vector3 p = Camera.main.WorldToScreenPoint(t.position);
                    Commands.Tap(p.x, p.y);
                    return;
                }
            }
            // Reached only when the shown month has no cell for the day.
            Assert.Fail("no day " + day);
        }

        private static Color Rgba(float r, float g, float b, float a)
        {
            // Takes 0 to 255 channel values and scales them to Unity's 0 to 1 range, so 200
            // becomes about 0.784.
            return new Color(r, g, b, a) / 255f;
        }

        [Fact]
        public void FirstStartShowsTheHomeAndEachModeOpensItsPicker()
        {
            Load("Sudoku");
            SudokuHomeScp home = Find<SudokuHomeScp>("SudokuHome");
            Assert.True(home.IsShow());
            // The home panel at the origin is its shown position; while it covers the board, the
            // board takes no clicks.
            Assert.Equal(Vector3.zero, home.transform.position);
            Assert.False(Board.IsClickOn());

            Commands.Click("SudokuHome/Modes/SUDOKU_MEIRITIAOZHAN");
            SudokuCalendarScp calendar = Find<SudokuCalendarScp>("SudokuCalendar");
            Assert.True(calendar.IsShow());
            Assert.Equal("Daily Challenge", TextOf("SudokuCalendar/Board/Banner/Title"));
            Commands.Click("SudokuCalendar/Board/ReturnButton");
            Assert.False(calendar.IsShow());

            // Each level mode opens the same picker, which carries the chosen mode and shows its
            // name in the banner.
            Commands.Click("SudokuHome/Modes/SUDOKU_XIUXIAN_KUNNAN");
            SudokuLevelScp level = Find<SudokuLevelScp>("SudokuLevel");
            Assert.True(level.IsShow());
            Assert.Equal(GAMEMODE.SUDOKU_XIUXIAN_KUNNAN, level.gameMode);
            Assert.Equal("Hard", TextOf("SudokuLevel/Board/Banner/Title"));
        }

        [Fact]
        public void TheCalendarTurnsMonthsKeepsTheFutureShutAndPlaysTheChosenDay()
        {
            const string label = "SudokuCalendar/Board/Month/Label";
            DateTime today = DateTime.Today;
            Load("Sudoku");
            Commands.Click("SudokuHome/Modes/SUDOKU_MEIRITIAOZHAN");
            Engine.Run(1f);
            SudokuCalendarScp calendar = Find<SudokuCalendarScp>("SudokuCalendar");
            // The calendar opens on today, in the invariant English month format, with no day of
            // the month done yet.
            Assert.Equal(today.ToString("yyyyMMdd"), calendar.GetChooseDay());
            Assert.Equal(today.ToString("MMMM yyyy", CultureInfo.InvariantCulture), TextOf(label));
            Assert.Equal("0/" + DateTime.DaysInMonth(today.Year, today.Month), TextOf("SudokuCalendar/Board/Month/Progress"));
            // Tomorrow is only shown when it falls in the same month; tapping a future day leaves
            // the choice on today.
            if (today.AddDays(1).Month == today.Month)
            {
                TapDay(today.AddDays(1));
                Assert.Equal(today.ToString("yyyyMMdd"), calendar.GetChooseDay());
            }
            // A right-to-left swipe would go to the next month, which lies in the future, so the
            // label stays.
            Commands.Swipe(900, 900, 300, 900);
            Assert.Equal(today.ToString("MMMM yyyy", CultureInfo.InvariantCulture), TextOf(label));

            Commands.Click("SudokuCalendar/Board/Month/ArrowDown");
            Engine.Run(0.5f);
            // The drop list opens with the down arrow; Drop01 is January of the shown year.
            Commands.Click("SudokuCalendar/Board/Month/DropList/Drop01");
            Assert.Equal("January " + today.Year, TextOf(label));
            // A left-to-right swipe goes back one month, across the year boundary here.
            Commands.Swipe(300, 900, 900, 900);
            Assert.Equal("December " + (today.Year - 1), TextOf(label));
            // Before December, a year on from last December is past today: the arrow keeps the month.
            if (today.Month < 12)
            {
                Commands.Click("SudokuCalendar/Board/Month/ArrowDown");
                Commands.Click("SudokuCalendar/Board/Month/ArrowRight");
                Assert.Equal("December " + (today.Year - 1), TextOf(label));
                Commands.Click("SudokuCalendar/Board/Month/ArrowDown");
            }
            // Gives the month change time to finish before its day cells are searched.
            Engine.Run(0.6f);
            DateTime day = new DateTime(today.Year - 1, 12, 2);
            TapDay(day);
            Assert.Equal(day.ToString("yyyyMMdd"), calendar.GetChooseDay());

            // Confirming hands the mode and the chosen day to the background object and opens the
            // board ready to take input.
            Commands.Click("SudokuCalendar/Board/SureButton");
            Assert.Equal(GAMEMODE.SUDOKU_MEIRITIAOZHAN, BG.gameMode);
            Assert.Equal(day, BG.dt);
            Assert.Equal(day.ToString("yyyy-MM-dd"), TextOf("SudokuBanner/Day"));
            Assert.True(Board.IsClickOn());
        }

        /// <summary>A round of a level: done when its grid is the solution; the latest has the highest time.</summary>
        private static void Record(GAMEMODE mode, int level, bool done, int timeRecord)
        {
            // Levels map to days: GetDateTime with page 1 and the level number gives the day whose
            // puzzle the level plays.
            DateTime day = SudokuLevelScp.GetDateTime(1, level);
            var puzzle = SudokuDataScp.GetSudokuDataScp().GetSudokuData(mode, day);
            // The round takes the puzzle's id from T1 and the day in yyyyMMdd form, the same
            // string the calendar uses.
            RoundRecorder r = new RoundRecorder { gameMode = mode, id = puzzle.T1, timeDay = day.ToString("yyyyMMdd"), timeRecord = timeRecord };
            r.data = done ? puzzle.T3 : puzzle.T2;
            r.dataDraft = new Dictionary<Vector2Int, HashSet<int>>();
            GameRecorderScp.GetGameRecorder().SetRecorder(r);
        }

        [Fact]
        public void LevelPagesShowLockedOpenAndDoneLevelsAndPlayTheChosenOne()
        {
            const string page = "SudokuLevel/Board/Page/";
            Load("Sudoku");
            Record(GAMEMODE.SUDOKU_XIUXIAN_RONGYI, 3, true, 1);
            Record(GAMEMODE.SUDOKU_XIUXIAN_RONGYI, 20, false, 2);
            Commands.Click("SudokuHome/Modes/SUDOKU_XIUXIAN_RONGYI");
            Engine.Run(0.5f);
            // The latest level, 20, is part 4 of page 2; the ones after it are locked.
            Assert.Equal("Page 2", TextOf(page + "Label"));
            Assert.Equal("20", TextOf(page + "DropList/Drop04/Label"));
            // The outline marks the level the picker proposes; level 20 is the latest, being
            // recorded with the higher time.
            Assert.True(Commands.Find(page + "DropList/Drop04/Outline").activeSelf);
            Assert.False(Find<Button>(page + "DropList/Drop05").interactable);
            Assert.True(Find<Button>(page + "ArrowLeft").interactable);
            Assert.False(Find<Button>(page + "ArrowRight").interactable);

            Commands.Click(page + "ArrowLeft");
            Engine.Run(0.5f);
            Assert.Equal("Page 1", TextOf(page + "Label"));
            // Level 3 was recorded with its solution, so it shows the hook mark.
            Assert.True(Commands.Find(page + "DropList/Drop03/Hook").activeSelf);
            // Part 16 of page 1 is open, being before level 20: with 16 parts a page, level 20 is
            // part 4 of page 2.
            Assert.True(Find<Button>(page + "DropList/Drop16").interactable);
            Commands.Swipe(900, 900, 300, 900);
            Engine.Run(0.5f);
            Assert.Equal("Page 2", TextOf(page + "Label"));
            Commands.Swipe(300, 900, 900, 900);
            Engine.Run(0.5f);

            // Back on page 1 after the two swipes, tapping the done level 3 leaves the choice at
            // part 4, while the open level 5 below is taken.
            Commands.Click(page + "DropList/Drop03");
            Assert.Equal(4, Find<SudokuLevelScp>("SudokuLevel").GetChoosePageAndPart().y);
            Commands.Click(page + "DropList/Drop05");
            Commands.Click("SudokuLevel/Board/SureButton");
            Assert.Equal(SudokuLevelScp.GetDateTime(1, 5), BG.dt);
            // For a level the banner shows the level number instead of a date.
            Assert.Equal("Level 5", TextOf("SudokuBanner/Day"));
            Assert.True(Board.IsClickOn());

            // Home's button opens the daily challenge's own day, not the level's.
            Load("Home");
            Commands.Click("Canvas/Modes/SUDOKU_MEIRITIAOZHAN");
            Assert.Equal(GAMEMODE.SUDOKU_MEIRITIAOZHAN, BG.gameMode);
            Assert.Equal(DateTime.Today, BG.dt);
        }

        [Fact]
        public void TheBoardKeepsRightNumbersCountsWrongOnesAndHighlightsTheSameNumber()
        {
            Play();
            Vector2Int cell = EmptyCells()[0];
            int right = Solution()[cell.x][cell.y];
            Enter(cell, Wrong(cell));
            // A wrong number is not kept in the cell, which stays at 0.
            Assert.Equal(0, Board.GetPiece(cell.x, cell.y).GetNum());
            // The mistake count and the timer are checked only after a second of engine time has
            // run.
            Engine.Run(1.1f);
            Assert.Equal("Mistakes 1/3", TextOf("SudokuBoard/Error"));
            Assert.StartsWith("Time 00:0", TextOf("SudokuBoard/Timer"));
            Assert.NotEqual("Time 00:00", TextOf("SudokuBoard/Timer"));

            Enter(cell, right);
            Assert.Equal(right, Board.GetPiece(cell.x, cell.y).GetNum());
            // Every piece holding the entered number is painted in this grey, not only the tapped
            // one.
            Color chosen = Rgba(200, 200, 200, 255);
            for (int r = 0; r < 9; r++)
            {
                for (int c = 0; c < 9; c++)
                {
                    SudokuNumPrefScp piece = Board.GetPiece(r, c);
                    if (piece.GetNum() == right)
                    {
                        Assert.Equal(chosen, piece.transform.Find("BG").GetComponent<RawImage>().color);
                    }
                }
            }

            // A row finished just before a pause leaves its cells writable in the next puzzle.
            foreach (Vector2Int c in EmptyCells().Where(c => c.x == cell.x))
            {
                Enter(c, Solution()[c.x][c.y]);
            }
            // The first click pauses and the second resumes before the board is left.
            Commands.Click("SudokuBoard/PauseButton");
            Commands.Click("SudokuBoard/PauseButton");
            Commands.Click("SudokuBoard/ReturnButton");
            Commands.Click("SudokuHome/Modes/SUDOKU_MEIRITIAOZHAN");
            Engine.Run(1f);
            Commands.Click("SudokuCalendar/Board/SureButton");
            // The new puzzle's row still has an empty cell, and entering its answer must be kept.
            Vector2Int next = EmptyCells().First(c => c.x == cell.x);
            Enter(next, Solution()[next.x][next.y]);
            Assert.Equal(Solution()[next.x][next.y], Board.GetPiece(next.x, next.y).GetNum());
        }

        [Fact]
        public void PencilMarksAreErasedAndUndoneHintsAreCountedAndPauseStopsTheBoard()
        {
            Play();
            List<Vector2Int> empty = EmptyCells();
            SudokuNumPrefScp piece = Board.GetPiece(empty[0].x, empty[0].y);
            TapCell(empty[0]);
            Commands.Click(Tools + "Tools_Pencil");
            // The pencil label shows the notes state in the English wording chosen by the
            // constructor.
            Assert.Equal("Notes: on", TextOf(Tools + "Tools_Pencil/Text"));
            Commands.Click("SudokuBoard/NumsBar/Num3");
            Commands.Click("SudokuBoard/NumsBar/Num5");
            Assert.Equal(new[] { 3, 5 }, piece.GetNumDraft().OrderBy(n => n));
            // Undo takes back the last mark only, here the 5.
            Commands.Click(Tools + "Tools_Undo");
            Assert.Equal(new[] { 3 }, piece.GetNumDraft());
            Commands.Click(Tools + "Tools_Eraser");
            Assert.Empty(piece.GetNumDraft());
            // Undo also reverses the eraser, bringing the 3 back.
            Commands.Click(Tools + "Tools_Undo");
            Assert.Equal(new[] { 3 }, piece.GetNumDraft());

            // A hint writes the answer even in pencil mode, which stays on.
            Commands.Click(Tools + "Tools_Help");
            Assert.Equal(Solution()[empty[0].x][empty[0].y], piece.GetNum());
            Assert.Empty(piece.GetNumDraft());
            Assert.Equal("Notes: on", TextOf(Tools + "Tools_Pencil/Text"));
            // The count falls from 3 to 2 with one hint.
            Assert.Equal("2", TextOf(Tools + "Tools_Help/Count"));
            for (int i = 1; i <= 2; i++)
            {
                TapCell(empty[i]);
                Commands.Click(Tools + "Tools_Help");
            }
            // Once the hints are used up the count reads "Ad"; pressing the button then shows 3
            // again.
            Assert.Equal("Ad", TextOf(Tools + "Tools_Help/Count"));
            Commands.Click(Tools + "Tools_Help");
            Assert.Equal("3", TextOf(Tools + "Tools_Help/Count"));

            Commands.Click("SudokuBoard/PauseButton");
            string time = TextOf("SudokuBoard/Timer");
            // While paused, two seconds of engine time leave the timer text unchanged and the grid
            // hidden.
            Engine.Run(2f);
            Assert.Equal(time, TextOf("SudokuBoard/Timer"));
            Assert.True(Commands.Find("SudokuBoard/PauseImg").activeSelf);
            Assert.False(Commands.Find("SudokuBoard/Board").activeSelf);
            // A hint pressed during the pause is not taken, so the count stays at 3.
            Commands.Click(Tools + "Tools_Help");
            Assert.Equal("3", TextOf(Tools + "Tools_Help/Count"));
            Commands.Click("SudokuBoard/PauseButton");
            Engine.Run(1.1f);
            Assert.NotEqual(time, TextOf("SudokuBoard/Timer"));
            Assert.True(Commands.Find("SudokuBoard/Board").activeSelf);

            // A newly loaded puzzle has nothing to undo.
            TapCell(empty[3]);
            // Notes are still on after the hints, so the 7 goes in as a pencil mark.
            Commands.Click("SudokuBoard/NumsBar/Num7");
            Commands.Click("SudokuBoard/ReturnButton");
            Commands.Click("SudokuHome/Modes/SUDOKU_MEIRITIAOZHAN");
            Engine.Run(1f);
            Commands.Click("SudokuCalendar/Board/SureButton");
            // Undo right after loading another puzzle must not bring back the 7 written in the
            // earlier one.
            Commands.Click(Tools + "Tools_Undo");
            Assert.Empty(Board.GetPiece(empty[3].x, empty[3].y).GetNumDraft());
        }

        [Fact]
        public void SettingsChangeWhatTheBoardDoesAndTheLanguage()
        {
            const string toggles = "SudokuSetting/Board/SudokuSettingToggle";
            Play();
            // A pencil 5 lights up with the chosen 5 while the highlight setting is on.
            int[][] s = Solution();
            // Walks the 81 cells in row-major order, i / 9 being the row and i % 9 the column, to
            // find the first cell holding 5.
            Vector2Int five = Enumerable.Range(0, 81).Select(i => new Vector2Int(i / 9, i % 9)).First(c => Board.GetPiece(c.x, c.y).GetNum() == 5);
            Vector2Int cell = EmptyCells()[0];
            TapCell(cell);
            Commands.Click(Tools + "Tools_Pencil");
            // The 5 is entered as a pencil mark; notes are then turned off before the given 5 is
            // tapped.
            Commands.Click("SudokuBoard/NumsBar/Num5");
            Commands.Click(Tools + "Tools_Pencil");
            TapCell(five);
            RawImage mark = Board.GetPiece(cell.x, cell.y).transform.Find("NumDraft/Num5").GetComponent<RawImage>();
            Assert.Equal(Rgba(255, 127, 93, 255), mark.color);

            Commands.Click("SudokuBoard/ReturnButton");
            Commands.Click("SudokuHome/Buttons/SettingButton");
            Assert.True(Find<SudokuSettingScp>("SudokuSetting").IsShow());
            Commands.Click(toggles + "DraftHighlight");
            // Turning the highlight setting off repaints the mark grey at once, before the board
            // is shown again.
            Assert.Equal(Rgba(100, 100, 100, 255), mark.color);
            Commands.Click(toggles + "Timer");
            Commands.Click(toggles + "Error");
            Commands.Click(toggles + "Audio");
            Assert.Equal("Sound: off", TextOf(toggles + "Audio/Text"));
            // The audio choice is kept in player preferences as the string "False", and both
            // sources are muted.
            Assert.Equal("False", PlayerPrefs.GetString("audio_switch"));
            Assert.Equal(0f, Find<AudioSource>("AudioPlay").volume);
            Assert.Equal(0f, Find<AudioSource>("AudioBackground").volume);
            Assert.Equal("audio_off", Find<RawImage>("SudokuBoard/AudioButton").texture.name);
            Commands.Click("SudokuSetting/ReturnButton");
            Commands.Click("SudokuHome/Buttons/ReturnButton");
            Engine.Run(1.1f);
            // With the timer setting off, the timer shows dashes instead of minutes and seconds.
            Assert.Equal("Time --:--", TextOf("SudokuBoard/Timer"));
            // Without the limit, four mistakes do not end the round.
            for (int i = 0; i < 4; i++)
            {
                Enter(cell, Wrong(cell));
                Engine.Run(1.1f);
            }
            // Without the mistake limit the count shows no "/3" bound and the round goes on.
            Assert.Equal("Mistakes 4", TextOf("SudokuBoard/Error"));
            Assert.False(Board.IsGameOver());

            // Option 0 of the language drop list is kept as "CH" in player preferences, and the
            // board's texts change to it.
            Commands.Choose("SudokuSetting/Board/Language", 0);
            Engine.Run(0.5f);
            Assert.Equal("CH", PlayerPrefs.GetString("language_type"));
            Assert.Equal("提示", TextOf(Tools + "Tools_Help/Text"));
            Assert.Equal("用时 --:--", TextOf("SudokuBoard/Timer"));
        }

        [Fact]
        public void TheFourthMistakeLosesAndTheRoundIsRelivedOrRetried()
        {
            Play();
            Vector2Int cell = EmptyCells()[0];
            for (int i = 1; i <= 4; i++)
            {
                // Checked before each entry, so the round must last through the first three
                // mistakes and end only on the fourth.
                Assert.False(Board.IsGameOver());
                Enter(cell, Wrong(cell));
                Engine.Run(1.1f);
            }
            Assert.True(Board.IsGameOver());
            Assert.False(Board.IsWinner());
            Engine.Run(0.5f);
            // The result panel at the origin is its shown position, after half a second of engine
            // time.
            Assert.Equal(Vector3.zero, Commands.Find("SudokuGameOver").transform.position);
            Assert.Equal("Failed", TextOf(Over + "Board/Title"));
            Assert.Equal("4", TextOf(Over + "Board/InfoBar/ErrorInfo"));
            Assert.True(Commands.Find(Over + "ButtonBar/ReliveButton").activeSelf);

            Commands.Click(Over + "ButtonBar/ReliveButton");
            // Reliving keeps the board but resets the mistakes to none and hides the result panel.
            Engine.Run(1.1f);
            Assert.False(Board.IsGameOver());
            Assert.Equal("Mistakes 0/3", TextOf("SudokuBoard/Error"));
            Assert.False(Find<SudokuGameOverScp>("SudokuGameOver").IsShow());

            Vector2Int other = EmptyCells()[1];
            // A right entry gives the retry below something to clear.
            Enter(other, Solution()[other.x][other.y]);
            for (int i = 1; i <= 4; i++)
            {
                Enter(cell, Wrong(cell));
                Engine.Run(1.1f);
            }
            // Retry deletes the round that the save thread keeps.
            RealSecond();
            Commands.Click(Over + "ButtonBar/SureButton");
            Assert.False(Board.IsGameOver());
            // Retry starts the same puzzle afresh: no mistakes, the earlier right entry gone and
            // the timer back at no more than a second.
            Assert.Equal(0, Board.GetError().T1);
            Assert.Equal(0, Board.GetPiece(other.x, other.y).GetNum());
            Assert.True(Board.GetTimeCost().T3 <= 1);
        }

        [Fact]
        public void AWinShowsTheResultAfterTheRatePanelAndGoesOnToTheNextLevel()
        {
            Play();
            // With these two wins, solving this round makes three.
            StatisticScp.RecordWin(GAMEMODE.SUDOKU_XIUXIAN_PUTONG);
            StatisticScp.RecordWin(GAMEMODE.SUDOKU_XIUXIAN_DASHI);
            Solve();
            Assert.True(Board.IsWinner());
            // The third win asks for a rating once; the result waits for the answer.
            Assert.True(Commands.Find("Rate").activeSelf);
            Assert.Equal("Enjoying the game?", TextOf("Rate/Title"));
            Assert.False(Find<SudokuGameOverScp>("SudokuGameOver").IsShow());
            Commands.Click("Rate/No");
            Assert.False(Commands.Find("Rate").activeSelf);
            // After the answer the panel is not shown again: ShowRate returns false.
            Assert.False(RateScp.ShowRate(() => { }));
            Engine.Run(0.5f);
            Assert.True(Find<SudokuGameOverScp>("SudokuGameOver").IsShow());
            Assert.Equal("Solved!", TextOf(Over + "Board/Title"));
            // Play starts on level 1, so the level field reads 1; no mistakes were made.
            Assert.Equal("1", TextOf(Over + "Board/InfoBar/DateInfo"));
            Assert.Equal("0", TextOf(Over + "Board/InfoBar/ErrorInfo"));
            var time = Board.GetTimeCost();
            // The time reads hours, then minutes and seconds with two digits, from the board's T1,
            // T2 and T3.
            Assert.Equal(string.Format("{0}:{1:D2}:{2:D2}", time.T1, time.T2, time.T3), TextOf(Over + "Board/InfoBar/CostInfo"));
            // A won round has no retry button.
            Assert.False(Commands.Find(Over + "ButtonBar/SureButton").activeSelf);

            Commands.Click(Over + "ButtonBar/ReturnButton");
            // Return after a win moves on to level 2 with a fresh board.
            Assert.Equal(SudokuLevelScp.GetDateTime(1, 2), BG.dt);
            Assert.Equal("Level 2", TextOf("SudokuBanner/Day"));
            Assert.False(Board.IsGameOver());
            Assert.True(EmptyCells().Count > 0);
        }

        [Fact]
        public void ARoundComesBackAsItWasAndAFinishedDayShowsItsCheckMark()
        {
            DateTime today = DateTime.Today;
            Load("Sudoku");
            Commands.Click("SudokuHome/Modes/SUDOKU_MEIRITIAOZHAN");
            Engine.Run(1f);
            Commands.Click("SudokuCalendar/Board/SureButton");
            List<Vector2Int> empty = EmptyCells();
            // The round gets a right entry, a pencil 4, a mistake and a hint, which fills the
            // selected cell with its answer.
            Enter(empty[0], Solution()[empty[0].x][empty[0].y]);
            TapCell(empty[1]);
            Commands.Click(Tools + "Tools_Pencil");
            Commands.Click("SudokuBoard/NumsBar/Num4");
            Commands.Click(Tools + "Tools_Pencil");
            Enter(empty[2], Wrong(empty[2]));
            Engine.Run(1.1f);
            Commands.Click(Tools + "Tools_Help");

            // Leaving the scene saves the round; it comes back on the next start.
            Load("Sudoku");
            Assert.Equal(today, BG.dt);
            Assert.True(Board.IsClickOn());
            Assert.Equal(Solution()[empty[0].x][empty[0].y], Board.GetPiece(empty[0].x, empty[0].y).GetNum());
            Assert.Equal(new[] { 4 }, Board.GetPiece(empty[1].x, empty[1].y).GetNumDraft());
            Assert.Equal(Solution()[empty[2].x][empty[2].y], Board.GetPiece(empty[2].x, empty[2].y).GetNum());
            Assert.Equal("Mistakes 1/3", TextOf("SudokuBoard/Error"));
            // One hint was used, so the count reads 2 instead of 3.
            Assert.Equal("2", TextOf(Tools + "Tools_Help/Count"));
            Assert.True(Board.GetTimeCost().T3 > 0);

            // The calendar rings the day by its share of filled cells.
            Commands.Click("SudokuBoard/ReturnButton");
            Commands.Click("SudokuHome/Modes/SUDOKU_MEIRITIAOZHAN");
            Engine.Run(1.5f);
            foreach (Transform t in Commands.Find("SudokuCalendar/Board/Day").transform)
            {
                if (t.GetComponent<DayPrefScp>().GetDay() == today.ToString("yyyyMMdd"))
                {
                    // Only the right entry and the hint count as filled; the pencil mark and the
                    // rejected number do not, so two cells out of the empty ones give the
                    // fraction.
                    Assert.Equal(2f / empty.Count, t.Find("Circle").GetComponent<Image>().fillAmount, 4);
                }
            }
            Commands.Click("SudokuCalendar/Board/SureButton");
            Solve();
            Engine.Run(0.5f);
            // Waits for the save thread to keep the finished round before leaving.
            RealSecond();
            Commands.Click(Over + "ButtonBar/ReturnButton");
            Assert.True(Find<SudokuHomeScp>("SudokuHome").IsShow());

            // The calendar opens on the latest day without a round, yesterday.
            Commands.Click("SudokuHome/Modes/SUDOKU_MEIRITIAOZHAN");
            Engine.Run(0.5f);
            // On the first of the month yesterday lies in the month before, so a forward swipe
            // returns to the current month.
            if (today.Day == 1)
            {
                Commands.Swipe(900, 900, 300, 900);
            }
            Engine.Run(1f);
            Assert.Equal("1/" + DateTime.DaysInMonth(today.Year, today.Month), TextOf("SudokuCalendar/Board/Month/Progress"));
            TapDay(today);
            // A finished day is offered for replay.
            Assert.Equal("Replay", TextOf("SudokuCalendar/Board/SureButton/Text"));
            foreach (Transform t in Commands.Find("SudokuCalendar/Board/Day").transform)
            {
                // The hook is shown on today's cell only, the one finished day.
                Assert.Equal(t.GetComponent<DayPrefScp>().GetDay() == today.ToString("yyyyMMdd"), t.Find("Hook").gameObject.activeSelf);
            }
        }

        [Fact]
        public void TheIndexGivesEachDayItsPuzzleFromItsChunk()
        {
            Load("Sudoku");
            SudokuDataScp data = SudokuDataScp.GetSudokuDataScp();
            DateTime start = SudokuCalendarScp.GetStartDate();
            string dir = Path.Combine(Application.streamingAssetsPath, "Sudoku");
            // Each index line is split on commas into mode, first puzzle, last puzzle and file
            // name.
            string[][] index = File.ReadAllLines(Path.Combine(dir, "sudoku_idx.txt")).Select(l => l.Split(',')).ToArray();
            // Eight puzzles a mode in chunks of four: day 13 wraps to puzzle 5, the second of chunk 4..7.
            Assert.Equal(5, data.GetIndexGlobal(GAMEMODE.SUDOKU_XIUXIAN_KUNNAN, start.AddDays(13)));
            var puzzle = data.GetSudokuData(GAMEMODE.SUDOKU_XIUXIAN_KUNNAN, start.AddDays(13));
            string file = index.Single(l => l[0] == "SUDOKU_XIUXIAN_KUNNAN" && l[1] == "4" && l[2] == "7")[3];
            // Each chunk line splits on '|' into the encoded givens and the encoded solution,
            // compared below with EncodeData of T2 and T3.
            string[] line = File.ReadAllLines(Path.Combine(dir, file))[1].Split('|');
            Assert.Equal(5, puzzle.T1);
            Assert.Equal(line[0], SudokuDataScp.EncodeData(puzzle.T2));
            Assert.Equal(line[1], SudokuDataScp.EncodeData(puzzle.T3));

            // Every mode has its puzzles; the givens agree with solutions that keep the rules.
            foreach (GAMEMODE mode in Enum.GetValues(typeof(GAMEMODE)).Cast<GAMEMODE>().Where(m => m.ToString().StartsWith("SUDOKU")))
            {
                // Days 0 to 7 from the start date give puzzles 0 to 7 of each mode.
                for (int d = 0; d < 8; d++)
                {
                    var p = data.GetSudokuData(mode, start.AddDays(d));
                    Assert.Equal(d, p.T1);
                    for (int i = 0; i < 9; i++)
                    {
                        Assert.Equal(Enumerable.Range(1, 9), p.T3[i].OrderBy(n => n));
                        Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(r => p.T3[r][i]).OrderBy(n => n));
                        // Box i covers rows i / 3 * 3 to +2 and columns i % 3 * 3 to +2; for i = 5
                        // and k = 4 the cell is row 4, column 7.
                        Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(k => p.T3[i / 3 * 3 + k / 3][i % 3 * 3 + k % 3]).OrderBy(n => n));
                        for (int j = 0; j < 9; j++)
                        {
                            // Each given is either empty, 0, or equal to the solution's value
                            // there.
                            Assert.Contains(p.T2[i][j], new[] { 0, p.T3[i][j] });
                        }
                    }
                }
            }
        }

        [Fact]
        public void ARoundsSaveLineReadsBack()
        {
            // Each row is shifted by three, plus one more at each band of three rows: row 4,
            // column 0 gives (12 + 1 + 0) % 9 + 1 = 5.
            int[][] grid = Enumerable.Range(0, 9).Select(r => Enumerable.Range(0, 9).Select(c => (r * 3 + r / 3 + c) % 9 + 1).ToArray()).ToArray();
            grid[4][7] = 0;
            RoundRecorder round = new RoundRecorder
            {
                gameMode = GAMEMODE.SUDOKU_XIUXIAN_DASHI, id = 3, timeCost = 75, toolsHelpRemain = 1,
                timeBegin = 10, timeRecord = 20, timeDay = "20180104", errorCnt = 2,
            };
            round.data = grid;
            // The pencil marks sit on the cell left empty, so the decoded dictionary can be
            // checked there.
            round.dataDraft = new Dictionary<Vector2Int, HashSet<int>> { { new Vector2Int(4, 7), new HashSet<int> { 1, 7 } } };
            RoundRecorder back = RoundRecorder.Decode(round.Encode());
            // Encoding the decoded round must give back the same line, so no field is lost or
            // reordered.
            Assert.Equal(round.Encode(), back.Encode());
            Assert.Equal(GAMEMODE.SUDOKU_XIUXIAN_DASHI, back.gameMode);
            Assert.Equal(new DateTime(2018, 1, 4), back.GetTimeDay());
            Assert.Equal(grid, back.data);
            Assert.Equal(new[] { 1, 7 }, back.dataDraft[new Vector2Int(4, 7)].OrderBy(n => n));
            // With a 0 in the grid the round is not complete.
            Assert.False(back.IsComplete());
            // A full grid is kept as done, without the grid.
            grid[4][7] = 5;
            round.data = grid;
            Assert.True(RoundRecorder.Decode(round.Encode()).IsComplete());
            // The third '|' field, the grid, is left empty for a complete round.
            Assert.Equal("", round.Encode().Split('|')[2]);
        }
    }
}
