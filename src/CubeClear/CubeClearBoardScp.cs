using System.Collections.Generic;
using UnityEngine;
using AudioControl;
using home;

namespace CubeClear
{
    using PieceColor = CubeClearPieceScp.PieceColor;
    using ToolsType = ToolsButtonScp.ToolsType;

    /// <summary>
    /// A board of the tap-and-clear game and the parent of its pieces: COLS x ROWS cells one world
    /// unit apart, cell (0,0) at the board's position, columns along x and rows along z, as the
    /// camera maps them to the screen (the board keeps scale 1). A tap on a piece with neighbours of
    /// its colour highlights the group, a tap on the highlighted group clears it; the pieces above
    /// fall DOWN, then emptied columns close up to the LEFT. The round ends when no group is left.
    /// </summary>
    public class CubeClearBoardScp : MonoBehaviour
    {
        public const int COLS = 10;
        public const int ROWS = 10;

        // 方块预制体 (a CubeClearPieceScp), set in the scene.
        public Transform piecePref;
        public ToolsType toolsType;

        private CubeClearPieceScp[,] grid = new CubeClearPieceScp[COLS, ROWS];
        private CubeClearPieceScp chosenPiece; // the piece that COLOUR or LUCKY paints
        private CubeClearBoardScp refreshFrom; // the board a refresh preview was made from
        // The game's state, handed on to the other board when it is shown.
        private int score;
        private int level = 1;
        private bool passShown;
        private bool roundOver = true; // no round before the first Restart
        private bool recorded;         // this game's end is recorded; after a relive it is replaced
        private bool reliveButtonWoken; // the result panel has shown its relive button (which holds the relive counts), or will after its notice
        private PieceColor[,] undoLayout; // the layout before the last clearing
        private int undoScore;

        /// <summary>
        /// The target of a level; the score goes on from level to level.
        /// </summary>
        public static int GetLevelScore(int _level)
        {
            return 1000 + 2000 * (_level - 1);
        }

        public int GetNextLevelScore()
        {
            return GetLevelScore(level + 1);
        }

        /// <summary>
        /// True until the first game's tutorial video has played.
        /// </summary>
        public bool ShouldPlayTutor()
        {
            return !PlayerPrefs.HasKey("cubeclear_tutor");
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
                int col = Mathf.RoundToInt(p.x);
                int row = Mathf.RoundToInt(p.z);
                if (col >= 0 && col < COLS && row >= 0 && row < ROWS && !roundOver && IsSettled())
                {
                    Tap(col, row);
                }
            }
            // A chosen tool may still make a group, so the end waits until it is put down.
            if (!roundOver && toolsType == ToolsType.TOOLS_NONE && IsSettled() && !HasGroup())
            {
                EndRound();
            }
        }

        void Tap(int col, int row)
        {
            CubeClearPieceScp piece = grid[col, row];
            List<Vector2Int> cells = new List<Vector2Int>();
            switch (toolsType)
            {
                case ToolsType.TOOLS_NONE:
                    if (piece == null)
                    {
                        return;
                    }
                    cells = GetGroup(col, row);
                    // A lone piece does nothing.
                    if (cells.Count < 2)
                    {
                        return;
                    }
                    if (piece.isHighlight)
                    {
                        Clear(cells, true);
                        return;
                    }
                    ClearAllHighlight();
                    foreach (Vector2Int cell in cells)
                    {
                        grid[cell.x, cell.y].Highlight(true);
                    }
                    StartCoroutine(GetVoicePlay().PlayAudio_CubeClear_Place());
                    return;
                case ToolsType.TOOLS_WIPE_ROW:
                    if (piece != null)
                    {
                        for (int c = 0; c < COLS; c++)
                        {
                            AddCell(cells, c, row);
                        }
                    }
                    break;
                case ToolsType.TOOLS_WIPE_COL:
                case ToolsType.TOOLS_WIPE_COL_LEFT:
                case ToolsType.TOOLS_WIPE_COL_RIGHT:
                    int wipeCol = toolsType == ToolsType.TOOLS_WIPE_COL ? col : (toolsType == ToolsType.TOOLS_WIPE_COL_LEFT ? col - 1 : col + 1);
                    if (piece != null && wipeCol >= 0 && wipeCol < COLS)
                    {
                        for (int r = 0; r < ROWS; r++)
                        {
                            AddCell(cells, wipeCol, r);
                        }
                    }
                    break;
                case ToolsType.TOOLS_HAMMER:
                    AddCell(cells, col, row);
                    break;
                case ToolsType.TOOLS_ADD:
                    if (piece == null)
                    {
                        grid[col, row] = NewPiece(col, row, RandomColor());
                        StartCoroutine(GetVoicePlay().PlayAudio_CubeClear_Place());
                        Settle();
                        ToolsRestor(true);
                    }
                    return;
                case ToolsType.TOOLS_COLOUR:
                case ToolsType.TOOLS_LUCKY:
                    if (piece != null)
                    {
                        // The piece to recolour flashes as a shadow until a colour button paints it.
                        ClearAllHighlight();
                        ClearAllShadow();
                        chosenPiece = piece;
                        piece.Highlight(true);
                        piece.SetShadow(true);
                        GetChosenTool().ShowColourButton(piece.pieceColor);
                    }
                    return;
                default:
                    // PAUSE stops the taps, and the other tools do their work through their panels.
                    return;
            }
            if (cells.Count > 0)
            {
                Clear(cells, false);
                ToolsRestor(true);
            }
        }

        void AddCell(List<Vector2Int> cells, int col, int row)
        {
            if (grid[col, row] != null)
            {
                cells.Add(new Vector2Int(col, row));
            }
        }

        /// <summary>
        /// The cells joined to this one by neighbours (left, right, up, down) of its colour.
        /// </summary>
        List<Vector2Int> GetGroup(int col, int row)
        {
            List<Vector2Int> group = new List<Vector2Int>();
            PieceColor color = grid[col, row].pieceColor;
            Stack<Vector2Int> todo = new Stack<Vector2Int>();
            todo.Push(new Vector2Int(col, row));
            while (todo.Count > 0)
            {
                Vector2Int cell = todo.Pop();
                if (cell.x < 0 || cell.x >= COLS || cell.y < 0 || cell.y >= ROWS || group.Contains(cell)
                    || grid[cell.x, cell.y] == null || grid[cell.x, cell.y].pieceColor != color)
                {
                    continue;
                }
                group.Add(cell);
                todo.Push(new Vector2Int(cell.x + 1, cell.y));
                todo.Push(new Vector2Int(cell.x - 1, cell.y));
                todo.Push(new Vector2Int(cell.x, cell.y + 1));
                todo.Push(new Vector2Int(cell.x, cell.y - 1));
            }
            return group;
        }

        bool HasGroup()
        {
            for (int c = 0; c < COLS; c++)
            {
                for (int r = 0; r < ROWS; r++)
                {
                    if (grid[c, r] != null && ((c + 1 < COLS && grid[c + 1, r] != null && grid[c + 1, r].pieceColor == grid[c, r].pieceColor)
                        || (r + 1 < ROWS && grid[c, r + 1] != null && grid[c, r + 1].pieceColor == grid[c, r].pieceColor)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Every piece stands still in its cell.
        /// </summary>
        bool IsSettled()
        {
            for (int c = 0; c < COLS; c++)
            {
                for (int r = 0; r < ROWS; r++)
                {
                    CubeClearPieceScp p = grid[c, r];
                    if (p != null && (p.moveDirection != CubeClearPieceScp.MoveDirection.NONE
                        || Vector3.Distance(p.transform.localPosition, new Vector3(c, 0, r)) > 0.01f))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool HavePieceMoving(CubeClearPieceScp.MoveDirection dir)
        {
            foreach (Transform child in transform)
            {
                CubeClearPieceScp p = child.GetComponent<CubeClearPieceScp>();
                if (p != null && p.moveDirection == dir)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The cleared pieces fly off (the layout before is kept for undo), the rest close up.
        /// </summary>
        void Clear(List<Vector2Int> cells, bool scored)
        {
            undoLayout = GetLayout();
            undoScore = score;
            Vector3 flyTo = transform.position + new Vector3(COLS / 2f, 0, ROWS + 5);
            foreach (Vector2Int cell in cells)
            {
                CubeClearPieceScp p = grid[cell.x, cell.y];
                grid[cell.x, cell.y] = null;
                p.StopHighlight();
                // Off the board, so that the board does not wait for it.
                p.transform.SetParent(transform.parent, true);
                p.MoveAndDestroy(flyTo);
            }
            StartCoroutine(GetVoicePlay().PlayAudio_CubeClear_Clear());
            Settle();
            if (scored)
            {
                AddScore(cells.Count);
            }
        }

        /// <summary>
        /// Pieces fall into the empty cells below them, then the columns close up to the left: all
        /// DOWN moves are given before the LEFT ones, which wait for them (CubeClearPieceScp.Move).
        /// </summary>
        void Settle()
        {
            for (int c = 0; c < COLS; c++)
            {
                int to = 0;
                for (int r = 0; r < ROWS; r++)
                {
                    if (grid[c, r] != null)
                    {
                        MovePiece(c, r, c, to, CubeClearPieceScp.MoveDirection.DOWN);
                        to++;
                    }
                }
            }
            int toCol = 0;
            for (int c = 0; c < COLS; c++)
            {
                if (grid[c, 0] != null)
                {
                    for (int r = 0; r < ROWS; r++)
                    {
                        MovePiece(c, r, toCol, r, CubeClearPieceScp.MoveDirection.LEFT);
                    }
                    toCol++;
                }
            }
        }

        void MovePiece(int col, int row, int toCol, int toRow, CubeClearPieceScp.MoveDirection dir)
        {
            if (grid[col, row] != null && (col != toCol || row != toRow))
            {
                grid[toCol, toRow] = grid[col, row];
                grid[col, row] = null;
                grid[toCol, toRow].Move(transform.position + new Vector3(toCol, 0, toRow), dir);
            }
        }

        /// <summary>
        /// A group of n is worth n x n x 5.
        /// </summary>
        void AddScore(int n)
        {
            score += n * n * 5;
            ShowScore(true);
            if (n >= 5)
            {
                PraiseImgScp.PraiseType praise = n >= 15 ? PraiseImgScp.PraiseType.TIANA
                    : n >= 10 ? PraiseImgScp.PraiseType.BUKESIYI
                    : n >= 7 ? PraiseImgScp.PraiseType.TAIBANGLE : PraiseImgScp.PraiseType.HAO;
                GameObject.Find("PraiseImg").GetComponent<PraiseImgScp>().ShowPraise(praise);
            }
            if (!passShown && score >= GetLevelScore(level))
            {
                passShown = true;
                GameObject passLevelImg = GameObject.Find("PassLevelImg");
                passLevelImg.SetActive(true);
                passLevelImg.GetComponent<PassLevelImgScp>().HideAfterWhile();
                // A passed level gives the gift a use by itself.
                foreach (ToolsButtonScp tool in GetTools())
                {
                    if (tool.toolsType == ToolsType.TOOLS_GIFT)
                    {
                        tool.AddNumber();
                    }
                }
            }
        }

        void ShowScore(bool smooth)
        {
            GameObject.Find("Score").GetComponent<ScoreScp>().ShowScore(score, ScoreScp.ALIGN.LEFT, smooth);
            GameObject.Find("ScoreBar").GetComponent<ScoreBarScp>().ShowScore(score, GetLevelScore(level));
        }

        void EndRound()
        {
            roundOver = true;
            ClearAllHighlight();
            GameOverImgScp.STATUS status;
            if (score >= GetLevelScore(level))
            {
                status = transform.childCount > 0 ? GameOverImgScp.STATUS.NEXTLEVEL_NOPUT : GameOverImgScp.STATUS.NEXTLEVEL;
            }
            else
            {
                status = GameOverImgScp.STATUS.GAMEOVER_NOPUT;
                GameStarterScp.GAMEMODE mode = GetBG().gameMode;
                ToolsStatisticsImgScp.Record(mode, score, level, recorded);
                recorded = true;
                GameObject rankImg = GameObject.Find("ScoreRankPraiseImg");
                rankImg.SetActive(true);
                ScoreRankPraiseImgScp rank = rankImg.GetComponent<ScoreRankPraiseImgScp>();
                rank.ShowScoreRank(ToolsStatisticsDimButtonScp.Dimension.SCORE,
                    ToolsStatisticsImgScp.GetRank(mode, ToolsStatisticsDimButtonScp.Dimension.SCORE, score));
                rank.HideAfterWhile();
            }
            GameObject gameOverImg = GameObject.Find("GameOverImg");
            gameOverImg.GetComponent<GameOverImgScp>().SetStatus(status);
            gameOverImg.SetActive(true);
            // After a pass the panel shows the relive button only in XIAOMIEFANGKUAI.
            reliveButtonWoken |= status == GameOverImgScp.STATUS.GAMEOVER_NOPUT
                || GetBG().gameMode == GameStarterScp.GAMEMODE.CUBECLEAR_XIAOMIEFANGKUAI;
        }

        /// <summary>
        /// Level 1, score 0, a new board; the tools' counts and the relive counts start again.
        /// </summary>
        public void Restart()
        {
            ToolsRestor(false);
            level = 1;
            score = 0;
            passShown = false;
            recorded = false;
            foreach (ToolsButtonScp tool in GetTools())
            {
                tool.ResetNumber();
            }
            // The counts live on the result panel's relive button, which wakes when it is first shown.
            if (reliveButtonWoken)
            {
                GameObject.Find("GameOverImg").GetComponent<GameOverImgScp>().ResetReliveButton();
            }
            StatisticScp.RecordGameClick(GetBG().gameMode);
            GameStatScp.StatGameClick(GetBG().gameMode);
            ShowLevel();
            StartRound();
        }

        public void NextLevel()
        {
            ToolsRestor(false);
            level++;
            passShown = false;
            ShowLevel();
            StartRound();
        }

        /// <summary>
        /// A full board again at the same level; the score goes on.
        /// </summary>
        public void Relive()
        {
            ToolsRestor(false);
            StartRound();
        }

        void StartRound()
        {
            PieceColor[,] layout = new PieceColor[COLS, ROWS];
            for (int c = 0; c < COLS; c++)
            {
                for (int r = 0; r < ROWS; r++)
                {
                    layout[c, r] = RandomColor();
                }
            }
            Build(layout);
            undoLayout = null;
            roundOver = false;
            ShowScore(false);
        }

        /// <summary>
        /// BAOSHI's board also holds HUI pieces, which RandomGetColor never gives.
        /// </summary>
        PieceColor RandomColor()
        {
            if (GetBG().gameMode == GameStarterScp.GAMEMODE.CUBECLEAR_BAOSHI)
            {
                return (PieceColor)Random.Range((int)PieceColor.HONG, (int)PieceColor.HUI + 1);
            }
            return CubeClearPieceScp.RandomGetColor();
        }

        void ShowLevel()
        {
            GameObject roundBoard = GameObject.Find("RoundBoard");
            roundBoard.SetActive(true);
            RoundBoardScp roundBoardScp = roundBoard.GetComponent<RoundBoardScp>();
            roundBoardScp.SetLevel(level);
            roundBoardScp.SetInfo();
            roundBoardScp.HideAfterWhile();
        }

        /// <summary>
        /// The colour of every cell, [column, row] from the bottom left; UNKNOWN where it is empty.
        /// </summary>
        public PieceColor[,] GetLayout()
        {
            PieceColor[,] layout = new PieceColor[COLS, ROWS];
            for (int c = 0; c < COLS; c++)
            {
                for (int r = 0; r < ROWS; r++)
                {
                    layout[c, r] = grid[c, r] == null ? PieceColor.UNKNOWN : grid[c, r].pieceColor;
                }
            }
            return layout;
        }

        /// <summary>
        /// Puts new pieces in the cells of the layout, in place of all that the board held.
        /// </summary>
        public void Build(PieceColor[,] layout)
        {
            foreach (Transform child in transform)
            {
                DestroyImmediate(child.gameObject);
            }
            for (int c = 0; c < COLS; c++)
            {
                for (int r = 0; r < ROWS; r++)
                {
                    grid[c, r] = layout[c, r] == PieceColor.UNKNOWN ? null : NewPiece(c, r, layout[c, r]);
                }
            }
            chosenPiece = null;
        }

        CubeClearPieceScp NewPiece(int col, int row, PieceColor color)
        {
            Transform t = Instantiate(piecePref, transform);
            t.name = "Piece";
            t.localPosition = new Vector3(col, 0, row);
            CubeClearPieceScp piece = t.GetComponent<CubeClearPieceScp>();
            bool six = GetBG().gameMode == GameStarterScp.GAMEMODE.CUBECLEAR_LIUBIAN;
            piece.InitParams(six ? CubeClearPieceScp.PieceShape.SIX : CubeClearPieceScp.PieceShape.FOUR, color);
            return piece;
        }

        /// <summary>
        /// Lays the layout out on the other board, hands it the game and puts it on screen.
        /// </summary>
        CubeClearBoardScp ShowOther(PieceColor[,] layout, int newScore)
        {
            CubeClearBoardScp other = GetBG().GetOtherBoard();
            other.score = newScore;
            other.level = level;
            other.passShown = passShown;
            other.roundOver = roundOver;
            other.recorded = recorded;
            other.reliveButtonWoken = reliveButtonWoken;
            other.undoLayout = undoLayout;
            other.undoScore = undoScore;
            other.toolsType = toolsType;
            other.refreshFrom = null;
            other.Build(layout);
            other.gameObject.SetActive(true);
            gameObject.SetActive(false);
            other.ShowScore(false);
            return other;
        }

        /// <summary>
        /// Puts every tool down; used spends one use of the chosen tool. A refresh preview that is
        /// put down unused takes back the layout of the board it came from.
        /// </summary>
        public void ToolsRestor(bool used)
        {
            if (refreshFrom != null)
            {
                CubeClearBoardScp from = refreshFrom;
                refreshFrom = null;
                if (!used)
                {
                    Build(from.GetLayout());
                }
            }
            foreach (ToolsButtonScp tool in GetTools())
            {
                if (used && tool.isChoosed)
                {
                    tool.MinusNumber();
                }
                tool.DeChoosed();
            }
            toolsType = ToolsType.TOOLS_NONE;
            chosenPiece = null;
            ClearAllHighlight();
            ClearAllShadow();
        }

        /// <summary>
        /// UNDO's sure button: the layout and score before the last clearing come back.
        /// </summary>
        public void ToolsUndo()
        {
            if (undoLayout == null)
            {
                ToolsRestor(false);
                return;
            }
            CubeClearBoardScp board = ShowOther(undoLayout, undoScore);
            board.undoLayout = null;
            board.ToolsRestor(true);
        }

        /// <summary>
        /// REFRESH: the pieces' colours change places on the other board, which is shown until its
        /// sure button keeps it or putting the tool down drops it.
        /// </summary>
        public void ChangeBluePrint()
        {
            List<PieceColor> colors = new List<PieceColor>();
            PieceColor[,] layout = GetLayout();
            foreach (PieceColor color in layout)
            {
                if (color != PieceColor.UNKNOWN)
                {
                    colors.Add(color);
                }
            }
            for (int i = colors.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                PieceColor tmp = colors[i];
                colors[i] = colors[j];
                colors[j] = tmp;
            }
            int k = 0;
            for (int c = 0; c < COLS; c++)
            {
                for (int r = 0; r < ROWS; r++)
                {
                    if (layout[c, r] != PieceColor.UNKNOWN)
                    {
                        layout[c, r] = colors[k++];
                    }
                }
            }
            ShowOther(layout, score).refreshFrom = this;
        }

        /// <summary>
        /// A colour button: the chosen piece takes its colour.
        /// </summary>
        public void PaintPiece(PieceColor color)
        {
            if (chosenPiece != null)
            {
                chosenPiece.SetColor(color);
                ToolsRestor(true);
            }
        }

        /// <summary>
        /// The colour most pieces have (the first in order on a tie); UNKNOWN on an empty board.
        /// </summary>
        public PieceColor GetMostPieceColor()
        {
            int[] counts = new int[System.Enum.GetNames(typeof(PieceColor)).Length];
            foreach (CubeClearPieceScp p in grid)
            {
                if (p != null)
                {
                    counts[(int)p.pieceColor]++;
                }
            }
            PieceColor most = PieceColor.UNKNOWN;
            for (int i = 1; i < counts.Length; i++)
            {
                if (counts[i] > counts[(int)most])
                {
                    most = (PieceColor)i;
                }
            }
            return most;
        }

        /// <summary>
        /// The chosen tool's tips video, the first time the tool is chosen; the tools that do not
        /// act on the board have none.
        /// </summary>
        public void PlayToolsTips()
        {
            string key = "cubeclear_tips_" + toolsType;
            if (toolsType == ToolsType.TOOLS_NONE || toolsType == ToolsType.TOOLS_PAUSE || toolsType == ToolsType.TOOLS_GIFT
                || toolsType == ToolsType.TOOLS_STATISTICS || PlayerPrefs.HasKey(key))
            {
                return;
            }
            PlayerPrefs.SetString(key, "True");
            GetBG().PlayTips("CubeClear/Video/" + toolsType);
        }

        public void ClearAllShadow()
        {
            foreach (CubeClearPieceScp p in grid)
            {
                if (p != null && p.isShadow)
                {
                    p.SetShadow(false);
                }
            }
        }

        public void ClearAllHighlight()
        {
            foreach (CubeClearPieceScp p in grid)
            {
                if (p != null)
                {
                    p.StopHighlight();
                }
            }
        }

        CubeClearBGScp GetBG()
        {
            return transform.parent.GetComponent<CubeClearBGScp>();
        }

        ToolsButtonScp GetChosenTool()
        {
            foreach (ToolsButtonScp tool in GetTools())
            {
                if (tool.isChoosed)
                {
                    return tool;
                }
            }
            return null;
        }

        /// <summary>
        /// The tool buttons: the children of "Tools" that carry a ToolsButtonScp.
        /// </summary>
        static List<ToolsButtonScp> GetTools()
        {
            List<ToolsButtonScp> tools = new List<ToolsButtonScp>();
            foreach (Transform t in GameObject.Find("Tools").transform)
            {
                ToolsButtonScp tool = t.GetComponent<ToolsButtonScp>();
                if (tool != null)
                {
                    tools.Add(tool);
                }
            }
            return tools;
        }

        static VoicePlayScp GetVoicePlay()
        {
            return GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();
        }
    }
}
