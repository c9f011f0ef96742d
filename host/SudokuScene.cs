// The Sudoku scene: the board with its number bar and tools, and the panels that slide over it
// (home menu, calendar, level pages, settings, result, rate), each starting at its hidden spot
// beside the screen and sliding to its marker. The UI camera shows one world unit a pixel, so the
// rect sizes that the scripts read as screen pixels are the world's. Every root is built inactive
// and woken at the end, as Unity wakes a loaded scene: each script then finds the others' components.
using Audio;
using home;
using Language;
using Rate;
using Sudoku;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Panels start one whole screen away from view: SudokuHome at x -1080; the calendar, level and
    /// settings panels at x +1080; and the result panel at y -1920. Each is just outside the 1080
    /// by 1920 view.
    /// </summary>
    public static class SudokuScene
    {
        /// <summary>
        /// The marker roots made by Place (SudokuHomeShow, SudokuCalendarShow, SudokuLevelShow,
        /// SudokuGameOverShow) are not listed. They carry no scripts and stay active from the
        /// start.
        /// </summary>
        private static readonly string[] roots =
        {
            "UICamera", "SudokuBG", "AudioBackground", "AudioPlay", "SudokuBanner", "SudokuBoard", "SudokuHome",
            "SudokuCalendar", "SudokuLevel", "SudokuSetting", "SudokuGameOver", "Rate",
        };

        public static void Build()
        {
            // Hiding every root first means no script added below wakes before the end of Build.
            // Scenes.Add puts an inactive object back inactive after setting Inspector values.
            foreach (string root in roots)
            {
                Scenes.Hidden(root);
            }
            // Half the screen height, 960, as orthographic size makes the view 1920 units tall,
            // which is one unit a pixel.
            Scenes.MainCamera("UICamera", Screen.height / 2f);
            Scenes.Add<CameraScp>("UICamera");
            Scenes.Add<SudokuBGScp>("SudokuBG");
            Scenes.Add<AudioPlayerSudokuBGScp>("AudioBackground", a => a.acBackground = Scenes.Clip("sudoku_background"));
            Scenes.Add<AudioPlayerSudokuScp>("AudioPlay", a =>
            {
                a.acWrite = Scenes.Clip("sudoku_write");
                a.acCompletePart = Scenes.Clip("sudoku_complete_part");
                a.acWin = Scenes.Clip("sudoku_win");
                a.acFail = Scenes.Clip("sudoku_fail");
            });
            // At z 860 the banner's centre is at pixel y 960 + 860 = 1820, near the top.
            Place("SudokuBanner", 0f, 860f);
            Scenes.Add<SudokuBannerScp>("SudokuBanner");
            Board();
            Home();
            Calendar();
            Level();
            Setting();
            GameOver();
            Scenes.Add<RateScp>("Rate");
            Scenes.Add<RateYesScp>("Rate/Yes");
            Scenes.Add<RateNoScp>("Rate/No");
            // Roots wake in the list's order, UICamera first and Rate last.
            foreach (string root in roots)
            {
                Scenes.Object(root).SetActive(true);
            }
        }

        private static void Board()
        {
            GameObject cell = Scenes.Prefab("SudokuNumPref");
            SudokuNumPrefScp cellScp = cell.AddComponent<SudokuNumPrefScp>();
            // The cell's base size is 116 by 116.
            cellScp.originWidth = cellScp.originHeigh = 116f;
            for (int i = 1; i <= 9; i++)
            {
                // Each of the cell prefab's NumDraft children Num1 to Num9 gets the texture of its
                // digit.
                Scenes.Object("NumDraft/Num" + i, cell).GetComponent<RawImage>().texture = Number(i);
            }
            // At z 140 the 1160-tall board centres at pixel y 1100 and spans y 520 to 1680.
            Size(Place("SudokuBoard", 0f, 140f), 1080f, 1160f);
            Scenes.Add<SudokuBoardScp>("SudokuBoard", b =>
            {
                b.originWidth = 1080f;
                b.originHeight = 1160f;
                b.numPref = cell.transform;
            });
            // The grid gets the same 1080 by 1160 size as the board that holds it.
            Size(Scenes.Object("SudokuBoard/Grid"), 1080f, 1160f);
            Scenes.Add<GameBoardScp>("SudokuBoard/Grid", g =>
            {
                g.originWidth = 1080f;
                g.originHeigh = 1160f;
            });
            Place("SudokuBoard/Error", -380f, 620f);
            Place("SudokuBoard/Timer", 380f, 620f);
            Scenes.Add<SudokuReturnButtonScp>(Place("SudokuBoard/ReturnButton", -480f, 720f));
            Scenes.Add<SudokuPauseButtonScp>(Place("SudokuBoard/PauseButton", 480f, 720f));
            Scenes.Add<SudokuAudioButtonScp>(Place("SudokuBoard/AudioButton", 360f, 720f));
            Size(Place("SudokuBoard/NumsBar", 0f, -680f), 1080f, 120f);
            Scenes.Add<NumsBarScp>("SudokuBoard/NumsBar", n =>
            {
                n.widthOrigin = 1080f;
                n.heightOrigin = 120f;
            });
            // x = 120n - 600 puts Num1 at -480 and Num9 at 480, 120 apart. That gives nine
            // 120-wide slots filling the bar's 1080 width.
            for (int i = 1; i <= 9; i++)
            {
                int n = i;
                Scenes.Add<SudokuNumScp>(Place("SudokuBoard/NumsBar/Num" + n, 120f * n - 600f, 0f), s => s.n = n);
                Scenes.Object("SudokuBoard/NumsBar/Num" + n + "/NumImg").GetComponent<RawImage>().texture = Number(n);
            }
            // The four tools are 270 apart, at -405, -135, 135 and 405, on a row below the number
            // bar.
            Scenes.Add<Tools_UndoScp>(Place("SudokuBoard/ToolsBar/Tools_Undo", -405f, -840f));
            Scenes.Add<Tools_EraserScp>(Place("SudokuBoard/ToolsBar/Tools_Eraser", -135f, -840f));
            Scenes.Add<Tools_PencilScp>(Place("SudokuBoard/ToolsBar/Tools_Pencil", 135f, -840f));
            Scenes.Add<Tools_HelpScp>(Place("SudokuBoard/ToolsBar/Tools_Help", 405f, -840f));
        }

        private static void Home()
        {
            // Placed one screen width to the left, off screen.
            Size(Place("SudokuHome", -Screen.width, 0f), 900f, 1400f);
            Scenes.Add<SudokuHomeScp>("SudokuHome");
            Place("SudokuHomeShow", 0f, 0f);
            Place("SudokuHome/Title", 0f, 560f);
            Size(Place("SudokuHome/Modes", 0f, 0f), 800f, 900f);
            Scenes.Add<OptionBoardScp>("SudokuHome/Modes", o =>
            {
                o.originWidth = 800f;
                o.originHeigh = 900f;
            });
            GameStarterScp.GAMEMODE[] modes =
            {
                GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI,
                GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG, GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN,
                GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI,
            };
            // Mode buttons run down from z 360 in steps of 150: 360, 210, 60, -90, -240.
            for (int i = 0; i < modes.Length; i++)
            {
                GameStarterScp.GAMEMODE mode = modes[i];
                // Each button object is named after its mode.
                Scenes.Add<SudokuGameButtonScp>(Place("SudokuHome/Modes/" + mode, 0f, 360f - 150f * i), b => b.gameMode = mode);
            }
            Scenes.Add<SudokuHomeSettingScp>(Place("SudokuHome/Buttons/SettingButton", -200f, -560f));
            Scenes.Add<SudokuHomeReturnScp>(Place("SudokuHome/Buttons/ReturnButton", 200f, -560f));
        }

        private static void Calendar()
        {
            GameObject day = Scenes.Prefab("DayPref");
            day.AddComponent<DayPrefScp>();
            // Placed one screen width to the right, off screen.
            Place("SudokuCalendar", Screen.width, 0f);
            // The calendar is given SUDOKU_MEIRITIAOZHAN, the first of the home page's modes.
            Scenes.Add<SudokuCalendarScp>("SudokuCalendar", c => c.gameMode = GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN);
            Place("SudokuCalendarShow", 0f, 0f);
            Size(Scenes.Object("SudokuCalendar/Board"), Screen.width, 1040f);
            Scenes.Add<SudokuCalendarBoardScp>("SudokuCalendar/Board", b => b.dayPref = day.transform);
            Place("SudokuCalendar/Board/Banner", 0f, 600f);
            Place("SudokuCalendar/Board/Month", 0f, 440f);
            Scenes.Add<MonthScp>("SudokuCalendar/Board/Month");
            Place("SudokuCalendar/Board/Month/Label", -100f, 0f);
            Scenes.Add<MonthProgressScp>(Place("SudokuCalendar/Board/Month/Progress", 300f, 0f));
            Scenes.Add<MonthArrowDownScp>(Place("SudokuCalendar/Board/Month/ArrowDown", 100f, 0f));
            Scenes.Add<MonthArrowLeftScp>(Place("SudokuCalendar/Board/Month/ArrowLeft", -450f, -300f));
            Scenes.Add<MonthArrowRightScp>(Place("SudokuCalendar/Board/Month/ArrowRight", 450f, -300f));
            Size(Place("SudokuCalendar/Board/Month/DropList", 0f, -300f), 800f, 480f);
            Scenes.Add<MonthDropListScp>("SudokuCalendar/Board/Month/DropList", d =>
            {
                d.originWidth = 800f;
                d.originHeight = 480f;
            });
            Scenes.Add<MonthDropScp>("SudokuCalendar/Board/Month/DropList/Drop01");
            Scenes.Add<MonthProgressScp>("SudokuCalendar/Board/Month/DropList/Drop01/Progress");
            // Day is only made here so that it exists; nothing is set on it.
            Scenes.Object("SudokuCalendar/Board/Day");
            Scenes.Add<SudokuCalendarSureButtonScp>(Place("SudokuCalendar/Board/SureButton", 200f, -620f));
            Scenes.Add<SudokuCalendarReturnButtonScp>(Place("SudokuCalendar/Board/ReturnButton", -200f, -620f));
        }

        private static void Level()
        {
            Place("SudokuLevel", Screen.width, 0f);
            Scenes.Add<SudokuLevelScp>("SudokuLevel");
            Place("SudokuLevelShow", 0f, 0f);
            Size(Scenes.Object("SudokuLevel/Board"), Screen.width, 1040f);
            Scenes.Add<SudokuLevelBoardScp>("SudokuLevel/Board");
            Place("SudokuLevel/Board/Banner", 0f, 440f);
            Scenes.Object("SudokuLevel/Board/Page");
            Scenes.Add<SudokuLevelPageScp>("SudokuLevel/Board/Page");
            Place("SudokuLevel/Board/Page/Label", 0f, 330f);
            Scenes.Add<SudokuLevelPageArrowLeftScp>(Place("SudokuLevel/Board/Page/ArrowLeft", -440f, 0f));
            Scenes.Add<SudokuLevelPageArrowRightScp>(Place("SudokuLevel/Board/Page/ArrowRight", 440f, 0f));
            Size(Scenes.Object("SudokuLevel/Board/Page/DropList"), 640f, 640f);
            Scenes.Add<SudokuLevelDropListScp>("SudokuLevel/Board/Page/DropList", d =>
            {
                d.originWidth = 640f;
                d.originHeight = 640f;
            });
            Scenes.Add<SudokuLevelDropScp>("SudokuLevel/Board/Page/DropList/Drop01");
            Scenes.Add<SudokuLevelSureScp>(Place("SudokuLevel/Board/SureButton", 200f, -440f));
            Scenes.Add<SudokuLevelReturnScp>(Place("SudokuLevel/Board/ReturnButton", -200f, -440f));
        }

        private static void Setting()
        {
            Place("SudokuSetting", Screen.width, 0f);
            Scenes.Add<SudokuSettingScp>("SudokuSetting");
            Size(Scenes.Object("SudokuSetting/Board"), 900f, 900f);
            Scenes.Add<SudokuSettingBoardScp>("SudokuSetting/Board", b =>
            {
                b.originWidth = 900f;
                b.originHeigh = 900f;
            });
            string[] names = { "Audio", "Timer", "Error", "DraftHighlight" };
            for (int i = 0; i < names.Length; i++)
            {
                // The toggle type is the index cast to the enum, so the names must follow the
                // enum's order: Audio is 0 and DraftHighlight is 3. Rows fall at z 330, 170, 10
                // and -150.
                SudokuSettingToggleScp.ToggleSettingType type = (SudokuSettingToggleScp.ToggleSettingType)i;
                Scenes.Add<SudokuSettingToggleScp>(Place("SudokuSetting/Board/SudokuSettingToggle" + names[i], 0f, 330f - 160f * i), t => t.type = type);
            }
            Scenes.Add<LanguageSettingScp>(Place("SudokuSetting/Board/Language", 0f, -330f));
            Scenes.Add<LanguageSettingContentScp>("SudokuSetting/Board/Language/Template/Viewport/Content");
            Scenes.Add<SudokuSettingReturnButtonScp>(Place("SudokuSetting/ReturnButton", 0f, -620f));
        }

        private static void GameOver()
        {
            // Placed one screen height below, off screen.
            Place("SudokuGameOver", 0f, -Screen.height);
            Scenes.Add<SudokuGameOverScp>("SudokuGameOver");
            Place("SudokuGameOverShow", 0f, 0f);
            Place("SudokuGameOver/Star", 0f, 500f);
            Place("SudokuGameOver/Board/Title", 0f, 300f);
            Size(Scenes.Object("SudokuGameOver/Board/InfoBar"), 800f, 400f);
            Scenes.Add<SudokuGameOverInfoScp>("SudokuGameOver/Board/InfoBar", b =>
            {
                b.originWidth = 800f;
                b.originHeigh = 400f;
            });
            string[] infos = { "Game", "Date", "Cost", "Error" };
            for (int i = 0; i < infos.Length; i++)
            {
                // Labels sit at x -200 with their values at x 200, on rows z 150, 50, -50 and
                // -150.
                Place("SudokuGameOver/Board/InfoBar/" + infos[i], -200f, 150f - 100f * i);
                Place("SudokuGameOver/Board/InfoBar/" + infos[i] + "Info", 200f, 150f - 100f * i);
            }
            Size(Place("SudokuGameOver/ButtonBar", 0f, -400f), 900f, 160f);
            Scenes.Add<SudokuGameOverButtonBarScp>("SudokuGameOver/ButtonBar", b =>
            {
                b.originWidth = 900f;
                b.originHeight = 160f;
            });
            // The three buttons are 300 apart, centred on the bar.
            Scenes.Add<SudokuGameOverSureButtonScp>(Place("SudokuGameOver/ButtonBar/SureButton", -300f, 0f));
            Scenes.Add<SudokuGameOverReturnButtonScp>(Place("SudokuGameOver/ButtonBar/ReturnButton", 0f, 0f));
            Scenes.Add<GameOverReliveButtonScp>(Place("SudokuGameOver/ButtonBar/ReliveButton", 300f, 0f));
        }

        /// <summary>The object at path, at local x and z (the screen's x and y, in pixels).</summary>
        private static string Place(string path, float x, float z)
        {
            // y stays 0 so every object lies on the plane the camera looks down on. Returning the
            // path lets a call nest inside Scenes.Add.
            Scenes.Object(path).transform.localPosition = new Vector3(x, 0f, z);
            return path;
        }

        private static void Size(string path, float width, float height)
        {
            Size(Scenes.Object(path), width, height);
        }

        /// <summary>
        /// The cast needs the object's transform to be a RectTransform.
        /// </summary>
        private static void Size(GameObject go, float width, float height)
        {
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        }

        private static Texture Number(int n)
        {
            // The texture name is the prefix followed by n: n = 3 loads Sudoku/Nums/shuzi03.
            return Resources.Load<Texture>("Sudoku/Nums/shuzi0" + n);
        }
    }
}
