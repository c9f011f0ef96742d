/*
 * Runs a two-sided board game with face-down pieces in Unity, keeping a 12×5 grid of piece
 * Transforms in step with a VirtualChessBoard that holds the game state. Update reads a mouse
 * press, turns it into a cell, and hands it to the current Player. On the opponent's turn it
 * starts a background thread on a copy of the virtual board, then replays the returned action as
 * clicks. Moves and transformations run as coroutines: they close input with SetActive(false),
 * change the view and the virtual board, save to a per-mode file under persistentDataPath, then
 * reopen input and call GameOver. Start either restores that file or deals a fresh shuffled board.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using ArmyChess;
using AIScp;
using AudioControl;
using PlayerScp;
using Ads;
using Rate;
using ToolsScp;
using home;

/// <summary>
/// The pieces array and the virtual board must describe the same position, so every method here
/// that changes one also changes or rebuilds the other.
/// </summary>
public class ChessBoardScp : MonoBehaviour
{
    /// <summary>
    /// The layout table stores these values per cell. KONG has the same value as DABENYIN, so
    /// switches and comparisons treat the two names as one case.
    /// </summary>
    public enum ENCAMPMENT 
    {
        DABENYIN = 0,
        XINGYIN = 1,
        PUTONGYIN = 2,
        DITIEZHAN = 3,
        // The headquarters under the name the AI's scoring uses.
        KONG = DABENYIN,
    };

    // 大本营：0
    // 行营：1
    // 普通营：2
    // 铁路：3
    private static ENCAMPMENT[,] encampmentPosition = new ENCAMPMENT[,]
    {
        { ENCAMPMENT.PUTONGYIN, ENCAMPMENT.DABENYIN,   ENCAMPMENT.PUTONGYIN, ENCAMPMENT.DABENYIN,   ENCAMPMENT.PUTONGYIN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.PUTONGYIN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.PUTONGYIN,  ENCAMPMENT.XINGYIN, ENCAMPMENT.PUTONGYIN,  ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.PUTONGYIN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.PUTONGYIN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.PUTONGYIN,  ENCAMPMENT.XINGYIN, ENCAMPMENT.PUTONGYIN,  ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.PUTONGYIN, ENCAMPMENT.XINGYIN,    ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN, ENCAMPMENT.DITIEZHAN,  ENCAMPMENT.DITIEZHAN },
        { ENCAMPMENT.PUTONGYIN, ENCAMPMENT.DABENYIN,   ENCAMPMENT.PUTONGYIN, ENCAMPMENT.DABENYIN,   ENCAMPMENT.PUTONGYIN },
    };

    /// <summary>
    /// Reads the fixed 12-row by 5-column layout table, so row must be 0–11 and col 0–4. Anything
    /// outside that range throws IndexOutOfRangeException.
    /// </summary>
    public static ENCAMPMENT GetEncampment(int row, int col)
    {
        return encampmentPosition[row, col];
    }

    /// <summary>
    /// Builds the cells one step away from (row, col), chosen by the cell's encampment kind. Only
    /// the PUTONGYIN and DITIEZHAN branches check the grid edges. The other kinds sit where all
    /// their offsets stay inside the 12×5 grid.
    /// </summary>
    public static List<Vector2> GetNeighbour(int row, int col)
    {
        ENCAMPMENT encampment = GetEncampment(row, col);
        List<Vector2> vectorList = new List<Vector2>();
        switch (encampment)
        {
            // DABENYIN cells sit in rows 0 and 11 at columns 1 and 3. They link sideways and to
            // the one row toward the centre: row 0 links to row 1, and row 11 links to row 10.
            case ENCAMPMENT.DABENYIN:
                vectorList.Add(new Vector2(row, col - 1));
                vectorList.Add(new Vector2(row, col + 1));
                if (row < 5)
                {
                    vectorList.Add(new Vector2(row + 1, col));
                }
                else 
                {
                    vectorList.Add(new Vector2(row - 1, col));
                }
                break;
            // XINGYIN cells lie in rows 2–4 and 7–9 at columns 1–3, so all eight surrounding cells
            // exist.
            case ENCAMPMENT.XINGYIN:
                vectorList.Add(new Vector2(row - 1, col - 1));
                vectorList.Add(new Vector2(row - 1, col));
                vectorList.Add(new Vector2(row - 1, col + 1));
                vectorList.Add(new Vector2(row, col - 1));
                vectorList.Add(new Vector2(row, col + 1));
                vectorList.Add(new Vector2(row + 1, col - 1));
                vectorList.Add(new Vector2(row + 1, col));
                vectorList.Add(new Vector2(row + 1, col + 1));
                break;
            case ENCAMPMENT.PUTONGYIN:
                if (row > 0)
                {
                    vectorList.Add(new Vector2(row - 1, col));
                }
                if (col > 0)
                {
                    vectorList.Add(new Vector2(row, col - 1));
                }
                if (col < 4)
                {
                    vectorList.Add(new Vector2(row, col + 1));
                }
                if (row < 11)
                {
                    vectorList.Add(new Vector2(row + 1, col));
                }
                break;
            // DITIEZHAN cells get their four straight links plus diagonal links from a fixed list
            // of cells; every diagonal target is a XINGYIN cell. For example, (5,2) yields (4,1),
            // (4,2), (4,3), (5,1), (5,3) and (6,2).
            case ENCAMPMENT.DITIEZHAN:
                if (row == 3 && col == 4
                    || row == 5 && col == 2
                    || row == 5 && col == 4
                    || row == 8 && col == 4
                    || row == 10 && col == 2
                    || row == 10 && col == 4
                )
                {
                    vectorList.Add(new Vector2(row - 1, col - 1));
                }
                if (row > 0)
                {
                    // Columns 1 and 3 have no vertical link between rows 5 and 6, in either
                    // direction. Columns 0, 2 and 4 do cross between those rows.
                    if (row == 6 && col == 1 || row == 6 && col == 3)
                    {

                    }
                    else 
                    {
                        vectorList.Add(new Vector2(row - 1, col));
                    }
                }
                if (row == 3 && col == 0 
                    || row == 5 && col == 0 
                    || row == 5 && col == 2 
                    || row == 8 && col == 0
                    || row == 10 && col == 0
                    || row == 10 && col == 2
                )
                {
                    vectorList.Add(new Vector2(row - 1, col + 1));
                }
                if (col > 0)
                {
                    vectorList.Add(new Vector2(row, col - 1));
                }
                if (col < 4)
                {
                    vectorList.Add(new Vector2(row, col + 1));
                }
                if (row == 1 && col == 2 
                    || row == 1 && col == 4 
                    || row == 3 && col == 4
                    || row == 6 && col == 2
                    || row == 6 && col == 4
                    || row == 8 && col == 4
                )
                {
                    vectorList.Add(new Vector2(row + 1, col - 1));
                }
                if (row < 11)
                {
                    if (row == 5 && col == 1 || row == 5 && col == 3)
                    {

                    }
                    else
                    {
                        vectorList.Add(new Vector2(row + 1, col));
                    }
                }
                if (row == 1 && col == 0 
                    || row == 1 && col == 2 
                    || row == 3 && col == 0
                    || row == 6 && col == 0
                    || row == 6 && col == 2
                    || row == 8 && col == 0
                )
                {
                    vectorList.Add(new Vector2(row + 1, col + 1));
                }
                break;
            // All four enum values have a case above, so this branch returns an empty list only
            // for a value outside the enum.
            default:
                break;
        }
        return vectorList;
    }

    /// <summary>
    /// Size of the board image in picture units. Screen coordinates are scaled against these values
    /// in Start.
    /// </summary>
    private const float boardWidthPicture = 1241f;
    private const float boardHeightPicture = 2207f;

    /// <summary>
    /// Picture coordinates of the centre of cell (0,0), measured from the lower-left corner. This
    /// is the same origin Unity uses for Input.mousePosition.
    /// </summary>
    private const float originWidthPicture = 122f;
    private const float originHeightPicture = 240f;

    /// <summary>
    /// Rows 0–5 and rows 6–11 are each spaced 142.5 apart. The gap between rows 5 and 6 is 338 − 25
    /// = 313 instead. For example, row 5 is centred at 240 + 5×142.5 = 952.5, and row 6 at 240 +
    /// 5×142.5 + 313 = 1265.5.
    /// </summary>
    private const float intervalHeight1Picture = 142.5f;
    private const float intervalHeight2Picture = 338f - 25f;
    private const float intervalWidthPicture = 249f;

    /// <summary>
    /// Screen pixels per picture unit, set once in Start. For example, a 1080-pixel-wide screen
    /// gives 1080 / 1241 ≈ 0.87.
    /// </summary>
    private float scaleWidthPicture2Screen;
    private float scaleHeightPicture2Screen;

    /// <summary>
    /// Parsed in Start from the "game_mode" PlayerPrefs string. It selects the title texture, the
    /// save file, and the mode-specific rules.
    /// </summary>
    public GameStarterScp.GAMEMODE gameMode;

    private VoicePlayScp voicePlayScp;
    private CanvasScp canvasScp;
    private CanvasRateScp canvasRateScp;
    private UndoButtonScp undoButtonScp;

    private VirtualChessBoard virtualChessBoard;

    /// <summary>
    /// playerCurrent is whichever of the two players has the turn. TurnPlayer swaps it, and
    /// InitPlayers resets it to the player's camp.
    /// </summary>
    private Player playerRed, playerBlue, playerCurrent;

    /// <summary>
    /// These camps are reassigned by the first piece rolled, except in JUNQI_RANGZIFANQI. After
    /// that they are stored on the virtual board so that a loaded game keeps them.
    /// </summary>
    public PieceScp.CAMP campPlayer = PieceScp.CAMP.RED;
    public PieceScp.CAMP campAI = PieceScp.CAMP.BLUE;
    /// <summary>
    /// Stays NONE until a result or a draw offer is set. While it is anything else, the
    /// parameterless SetActive keeps input closed.
    /// </summary>
    public PieceScp.CAMP campWinner = PieceScp.CAMP.NONE;
    /// <summary>
    /// True until the first roll of a fresh game has fixed the camps. A loaded game starts with
    /// this set to false.
    /// </summary>
    private bool isFirstStep = true;

    /// <summary>
    /// View-side mirror of virtualChessBoard.pieces. A null cell has no piece object.
    /// </summary>
    private Transform[,] pieces = new Transform[VirtualChessBoard.rowNum, VirtualChessBoard.colNum];

    /// <summary>
    /// Set when an opponent thread is started and cleared once its action has been replayed. This
    /// lets Update start only one thread per opponent turn.
    /// </summary>
    private bool AIRunFlag;
    /// <summary>
    /// When false, Update returns at once. No clicks are read and no opponent thread starts.
    /// </summary>
    private bool activeFlag = true;
    private bool activeMenuFlag;
    private bool activeBianshenFlag;

    /// <summary>
    /// Arrows drawn along the route of the last move. DeAllArrow destroys them before the next
    /// roll, move, or rebuild.
    /// </summary>
    private List<Transform> arrowList = new List<Transform>();

    /// <summary>
    /// Counts moves in a row that capture nothing. A capture, a roll, an undo or a reset sets it to
    /// 0. GameOver compares it with 20 and 70 once no face-down pieces remain.
    /// </summary>
    public int drawPieceActionCnt;
    /// <summary>
    /// Transformation and handicap counters per camp. Each increment here is also made on
    /// virtualChessBoard, which is the copy that gets saved and restored.
    /// </summary>
    public int bianshengCntRed;
    public int bianshengCntBlue;
    public int rangziCntRed;
    public int rangziCntBlue;
    /// <summary>
    /// Undo uses left for the player. Undo lowers it, and ResetUndo puts it back to 1.
    /// </summary>
    public int undoCntPlayer = 1;

    /// <summary>
    /// Built in Start from the mode name, for example "ChessBoardRecord_JUNQI_JINGDIANFANQI.txt".
    /// Save, load and clear all use this same name under persistentDataPath.
    /// </summary>
    private string chessBoardRecordFileName;

    private Dictionary<GameStarterScp.GAMEMODE, string> 
        chessBoardTitleSourcePathDict = new Dictionary<GameStarterScp.GAMEMODE, string>(){
            {GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI,"ArmyChess/ChessBoard/biaoti03"},
            {GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI,"ArmyChess/ChessBoard/biaoti01"},
            {GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI,"ArmyChess/ChessBoard/biaoti04"},
            {GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI,"ArmyChess/ChessBoard/biaoti02"}
    };
    /// <summary>
    /// Last cell the player clicked, stored as (row, col).
    /// </summary>
    public Vector2 playerClick = new Vector2(0, 0);

    public Transform piecePrefab;
    public Transform arrowPrefab;

    /// <summary>
    /// Runs on a background thread with the board copy that Update passed in. It asks playerCurrent
    /// for an action and pads the turn to at least 1.5 s. aiPieceAction is written only after that
    /// wait, so Update cannot replay the action any earlier. For example, a 400 ms search sleeps a
    /// further 1100 ms.
    /// </summary>
    private void AIRunThread(System.Object _vChessBoard)
    {
        System.DateTime timeStart = System.DateTime.Now;

        // The two stats lists are replaced at the start of every run. They are refilled after
        // aiPieceAction is set, with one entry per search thread taken from AIEffect.
        aiPieceActionTotalList = new List<int>();
        aiPieceActionUsageList = new List<int>();
        VirtualChessBoard vChessBoard = (VirtualChessBoard)_vChessBoard;
        PieceAction _aiPieceAction = playerCurrent.AIRun(vChessBoard, threadNum);
        
        System.DateTime timeEnd = System.DateTime.Now;
        double tspan = timeEnd.Subtract(timeStart).TotalMilliseconds;

        // 智能体处理时长至少 1.5s
        if (tspan < 1500)
        {
            Thread.Sleep(1500-(int)tspan);
        }

        aiPieceAction = _aiPieceAction;
        for (int i = 0; i < threadNum; i++)
        {
            Tuple<int, int> t = playerCurrent.AIEffect(i);
            aiPieceActionTotalList.Add(t.T1);
            aiPieceActionUsageList.Add(t.T2);
        }
    }

    /// <summary>
    /// Forwards a clicked cell to the current Player. What the click means — select, roll or move —
    /// is decided in Player.OnClick.
    /// </summary>
    private void PlayerRun(int row, int col)
    {
        playerClick = new Vector2(row, col);
        playerCurrent.OnClick(row, col);
        // A move or a transformation that is still being shown has closed input; it checks for
        // the game's end itself once it has changed the board.
        if (activeFlag)
        {
            GameOver();
        }
    }

    /// <summary>
    /// Passing a camp forces that result. Passing NONE lets Winner() decide from the board. When
    /// there is no result, this checks instead for a draw by long play without captures.
    /// </summary>
    private void GameOver(PieceScp.CAMP camp = PieceScp.CAMP.NONE)
    {
        if (camp == PieceScp.CAMP.NONE)
        {
            camp = Winner();
        }

        if (camp != PieceScp.CAMP.NONE)
        {
            campWinner = camp;
            SetActive(false);
            if (camp == campPlayer)
            {
                // The win counter is read and raised by one only for the message, so the total
                // shown includes this game. For example, stored 3 wins, 1 draw and 2 losses
                // display as 6 games with 4 won.
                int winn = StatisticScp.GetWin(gameMode);
                int draw = StatisticScp.GetDraw(gameMode);
                int lose = StatisticScp.GetLose(gameMode);

                winn++;

                int count = winn + draw + lose;

                string over_title = "恭喜胜利！";
                string over_content = string.Format("您已征战{0}盘\n其中获胜{1}盘", count, winn);

                canvasScp.GameOver(over_title, over_content, campWinner == campPlayer);

                SetActive(false);
                StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_GameWin());
            }
            else if (camp == campAI)
            {
                string over_title = "遗憾失利";
                string over_content = "胜败乃兵家常事\n再接再厉";

                canvasScp.GameOver(over_title, over_content, campWinner == campPlayer);

                SetActive(false);
                StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_GameLose());
            }
            else if (camp == PieceScp.CAMP.BOTH)
            {
                string over_title = "和棋";
                string over_content = "还差一点点就取胜\n加油";

                canvasScp.GameOver(over_title, over_content, campWinner == campPlayer);

                SetActive(false);
                StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_GameDraw());
            }
            // The panel's own rules decide whether it shows over the result.
            canvasRateScp.ShowRate();
        }
        else
        {
            // 长打不变作和处理

            if (virtualChessBoard.GetPieceBackNum() <= 0)
            {
                // The draw checks apply only once GetPieceBackNum reports no face-down pieces. At
                // 70 or more non-capturing moves the game is declared drawn. From 20 to 69 a draw
                // offer is shown instead. Both paths set campWinner to BOTH, which keeps input
                // closed.
                if (drawPieceActionCnt >= 70)
                {
                    campWinner = PieceScp.CAMP.BOTH;
                    string over_title = "和棋";
                    string over_content = "还差一点点就取胜\n加油";

                    canvasScp.GameOver(over_title, over_content, campWinner == campPlayer);

                    SetActive(false);
                    StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_GameDraw());
                }
                else if (drawPieceActionCnt >= 20)
                {
                    campWinner = PieceScp.CAMP.BOTH;
                    string over_title = "求和";
                    string over_content = "与其你死我亡\n不如握手言和";

                    canvasScp.GameDrawQuest(over_title, over_content);

                    SetActive(false);
                    StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_GameDraw());
                }
            }


        }
    }

    // Use this for initialization
    private void Awake()
    {
        // Caps rendering at 30 frames per second.
        Application.targetFrameRate = 30;
    }

    void Start()
    {
        // Enum.Parse throws if the stored string is not the name of a GAMEMODE member. The
        // dictionary lookup below throws if the mode has no title entry.
        gameMode = (GameStarterScp.GAMEMODE)System.Enum.Parse(typeof(GameStarterScp.GAMEMODE), PlayerPrefs.GetString("game_mode"));
        chessBoardRecordFileName = string.Format("ChessBoardRecord_{0}.txt", gameMode);

        string chessBoardTitelSourcePath = chessBoardTitleSourcePathDict[gameMode];
        MeshRenderer chessBoardTitleObjectRenderer = transform.Find("ChessBoardTitle").GetComponent<MeshRenderer>();
        chessBoardTitleObjectRenderer.material.mainTexture = (Texture)Resources.Load(chessBoardTitelSourcePath);

        voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();
        canvasScp = GameObject.Find("Canvas").GetComponent<CanvasScp>();
        canvasRateScp = GameObject.Find("CanvasRate").GetComponent<CanvasRateScp>();

        // 游戏场次只有超过 0 次的情况下才会拉起广告！！！
        int winn = StatisticScp.GetWin(gameMode);
        int draw = StatisticScp.GetDraw(gameMode);
        int lose = StatisticScp.GetLose(gameMode);
        int count = winn + draw + lose;
        if( count > 0 && AdsScp.CanShowVideoAds() )
        {
            AdsScp.ShowVideoAds(gameMode, null, null);
        }

        undoButtonScp = GameObject.Find("UndoButton").GetComponent<UndoButtonScp>();
        
        // Scales the board object to the screen in units of 1000 pixels. For example, 1080×1920
        // gives (1.08, 1, 1.92).
        transform.localScale = new Vector3(Screen.width / 100f / 10, 1, Screen.height / 100f / 10);

        scaleWidthPicture2Screen = Screen.width / boardWidthPicture;
        scaleHeightPicture2Screen = Screen.height / boardHeightPicture;

        // LoadChessBoard rebuilds players, pieces and camps from the save file when one exists.
        // Only without a file is a new board dealt and the rule image shown.
        if (!LoadChessBoard())
        {
            isFirstStep = true;
            InitPlayers();
            InitPieces();
            virtualChessBoard = VirtualChessBoard.Create(this);
            canvasScp.ShowRuleImage(gameMode);

            // In this mode every PAIZHANG is swapped for a ZHADAN of the same camp, status and
            // cell. The swap is made in both the view and the virtual board before play starts.
            if (gameMode == GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI)
            {
                foreach (VirtualPiece vPiece in virtualChessBoard.PieceIter())
                {
                    if (vPiece.role == PieceScp.ROLE.PAIZHANG)
                    {
                        int row = (int)vPiece.rowCol.x;
                        int col = (int)vPiece.rowCol.y;

                        VirtualPiece vPieceZhadan = new VirtualPiece(vPiece.camp, PieceScp.ROLE.ZHADAN, vPiece.status, vPiece.rowCol);

                        DestroyPiece(row, col);
                        InitOnePiece(vPieceZhadan, true);
                        virtualChessBoard.ChangePiece(vPiece, vPieceZhadan);
                    }
                }
            }

            // Here the camps are fixed instead of being set by the first roll. Rangzi then removes
            // one piece from the player's camp.
            if (gameMode == GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI)
            {
                campPlayer = PieceScp.CAMP.RED;
                campAI = PieceScp.CAMP.BLUE;
                StartCoroutine(Rangzi(campPlayer));
            }
        }
        else
        {
            // A restored game keeps the camps from the file, so isFirstStep is false and the first
            // roll does not reassign them.
            isFirstStep = false;
            canvasScp.SetCamp(campPlayer, campAI);
            canvasScp.ShowGameTitle();
        }

        // Run on both paths, so the button shows either the restored count or the default of 1.
        undoButtonScp.SetUndoCount(undoCntPlayer);
    }

    void Update()
    {
        if (!activeFlag)
        {
            return;
        }

        // The thread starts before the rolling check, so the search overlaps any flip animation.
        // It receives a copy of the board, not virtualChessBoard itself.
        if (playerCurrent.GetCamp() == campAI && !AIRunFlag)
        {
            Thread thread = new Thread(AIRunThread);
            thread.IsBackground = true; // 设置为后台线程（当前台线程结束后，后台线程也会立刻结束）
            thread.Start(virtualChessBoard.Copy());

            AIRunFlag = true;
        }

        // Neither a returned action nor a click is handled while any piece is still flipping.
        if (HasPieceRolling())
        {
            return;
        }

        // 上次玩家AI走了1步
        if (aiPieceAction != null)
        {
            // The opponent's action is replayed through the same OnClick path as the player uses:
            // one click for a roll, or a from-click then a to-click for a move.
            switch (aiPieceAction.id)
            {
                // 上次AI翻棋
                case PieceAction.ID.ROLL: 
                    {
                        int row = (int)aiPieceAction.roll.x;
                        int col = (int)aiPieceAction.roll.y;
                        playerCurrent.OnClick(row, col);
                    }
                    break;
                case PieceAction.ID.MOVE:
                    {
                        int rowFrom = (int)aiPieceAction.move.x;
                        int colFrom = (int)aiPieceAction.move.y;
                        int rowTo = (int)aiPieceAction.move.z;
                        int colTo = (int)aiPieceAction.move.w;
                        playerCurrent.OnClick(rowFrom, colFrom);
                        playerCurrent.OnClick(rowTo, colTo);
                    }
                    break;
                // An action of NONE means the opponent produced no action, and the player is given
                // the win.
                case PieceAction.ID.NONE:
                    AIRunFlag = false;
                    aiPieceAction = null;

                    GameOver(campPlayer);
                    return;
            }

            // Both flags are cleared before GameOver so the next opponent turn can start a fresh
            // thread. As for the player, an action still being shown checks for the end itself.
            AIRunFlag = false;
            aiPieceAction = null;

            if (activeFlag)
            {
                GameOver();
            }
            return;
        }

        // 玩家走一步
        if (playerCurrent.GetCamp() == campPlayer && Input.GetMouseButtonDown(0))
        {
            // Only the z value of this point is used. Screen2RowCol reads just x and y.
            Vector3 worldPos = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, worldPos.z);

            Vector2 rowCol = Screen2RowCol(mousePos);
            // Screen2RowCol returns -1 for a click outside every row or column window, so such
            // clicks are ignored.
            if (rowCol.x >= 0 && rowCol.y >= 0)
            {
                int row = (int)rowCol.x;
                int col = (int)rowCol.y;
                PlayerRun(row, col);
            }
        }
    }

    //只保存返回的数据
    public void Save(string filePath)
    {
        // Writes the virtual board's text form to any path given. SaveChessBoard writes the same
        // text to the mode's own file.
        File.WriteAllText(filePath, virtualChessBoard.ToString(), Encoding.UTF8);
    }

    public void SaveChessBoard()
    {
        string filePath = Application.persistentDataPath + "/" + chessBoardRecordFileName;
        File.WriteAllText(filePath, virtualChessBoard.ToString(), Encoding.UTF8);
    }

    public void Load(string filePath)
    {
        // Unlike LoadChessBoard, this does not copy the transformation, handicap or undo counters
        // from the file.
        string configRaw = File.ReadAllText(filePath, Encoding.UTF8);
        VirtualChessBoard vChessBoard = new VirtualChessBoard(configRaw);
        campPlayer = vChessBoard.campPlayer;
        campAI = vChessBoard.campAI;
        InitPlayers();
        InitPieces(vChessBoard);
        virtualChessBoard = vChessBoard;
    }

    /// <summary>
    /// Returns true and replaces players, view and virtual board when the mode's file exists.
    /// Otherwise it returns false and changes nothing.
    /// </summary>
    public bool LoadChessBoard()
    {
        string filePath = Application.persistentDataPath + "/" + chessBoardRecordFileName;
        if (File.Exists(filePath))
        {
            string configRaw = File.ReadAllText(filePath, Encoding.UTF8);
            VirtualChessBoard vChessBoard = new VirtualChessBoard(configRaw);
            campPlayer = vChessBoard.campPlayer;
            campAI = vChessBoard.campAI;
            bianshengCntRed = vChessBoard.bianshengCntRed;
            bianshengCntBlue = vChessBoard.bianshengCntBlue;
            rangziCntRed = vChessBoard.rangziCntRed;
            rangziCntBlue = vChessBoard.rangziCntBlue;
            undoCntPlayer = vChessBoard.undoCntPlayer;
            InitPlayers();
            InitPieces(vChessBoard);
            virtualChessBoard = vChessBoard;
            return true;
        }

        return false;
    }

    /// <summary>
    /// With the file gone, the next Start deals a fresh game.
    /// </summary>
    public void ClearChessBoard()
    {
        string filePath = Application.persistentDataPath + "/" + chessBoardRecordFileName;
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

    /// <summary>
    /// Scans a copy of the board. The checks are ordered. A missing red JUNQI gives BLUE the win,
    /// which also covers both JUNQIs missing. A missing blue JUNQI gives RED the win. Any face-down
    /// piece means no result yet. After that, mobility decides: a side whose non-JUNQI pieces all
    /// have an empty SearchRoute loses, and both sides stuck gives BOTH.
    /// </summary>
    public PieceScp.CAMP Winner()
    {
        bool flagJunqiRed = false;
        bool flagJunqiBlue = false;

        bool flagPieceRed = false;
        bool flagPieceBlue = false;

        bool flagBlock = false;

        VirtualChessBoard vChessBoard = virtualChessBoard.Copy();
        foreach (VirtualPiece vPiece in vChessBoard.PieceIter())
        {
            // Face-down pieces also count toward the JUNQI flags. Since the JUNQI checks come
            // first, a missing flag decides the game even while pieces are still face down.
            if (vPiece.status == PieceScp.STATUS.BACK)
            {
                flagBlock = true;
            }
            if (vPiece.role == PieceScp.ROLE.JUNQI)
            {
                if (vPiece.camp == PieceScp.CAMP.RED)
                {
                    flagJunqiRed = true;
                }
                else if (vPiece.camp == PieceScp.CAMP.BLUE)
                {
                    flagJunqiBlue = true;
                }
            }
            else
            {
                int row = (int)vPiece.rowCol.x;
                int col = (int)vPiece.rowCol.y;
                if (vChessBoard.SearchRoute(row, col).Count > 0)
                {
                    if (vPiece.camp == PieceScp.CAMP.RED)
                    {
                        flagPieceRed = true;
                    }
                    else if (vPiece.camp == PieceScp.CAMP.BLUE)
                    {
                        flagPieceBlue = true;
                    }
                }
            }
        }
        if (!flagJunqiRed)
        {
            return PieceScp.CAMP.BLUE;
        }
        if (!flagJunqiBlue)
        {
            return PieceScp.CAMP.RED;
        }

        if (flagBlock)
        {
            return PieceScp.CAMP.NONE;
        }

        if (!flagPieceRed && !flagPieceBlue)
        {
            return PieceScp.CAMP.BOTH;
        }
        if (!flagPieceRed)
        {
            return PieceScp.CAMP.BLUE;
        }
        if (!flagPieceBlue)
        {
            return PieceScp.CAMP.RED;
        }

        return PieceScp.CAMP.NONE;
    }

    /// <summary>
    /// Clears the outgoing player's selection before handing over the turn. If playerCurrent is
    /// neither player, it is left unchanged.
    /// </summary>
    public void TurnPlayer()
    {
        playerCurrent.ClearClick();

        if (playerCurrent == playerRed)
        {
            playerCurrent = playerBlue;
        }
        else if (playerCurrent == playerBlue)
        {
            playerCurrent = playerRed;
        }
    }

    /// <summary>
    /// Returns null for an empty cell.
    /// </summary>
    public Transform GetPiece(int row, int col)
    {
        return pieces[row, col];
    }

    public Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>>> GetPieceStat()
    {
        return virtualChessBoard.GetStatistic();
    }



    /// <summary>
    /// DestroyImmediate removes the object at once, so the cell can be refilled within the same
    /// frame. The cell is set to null even when it was already empty.
    /// </summary>
    public void DestroyPiece(int row, int col)
    {
        if (pieces[row, col] != null)
        {
            Transform piece = pieces[row, col];
            DestroyImmediate(piece.gameObject);
        }

        pieces[row, col] = null;
    }

    public void DestroyPieceAll()
    {
        for (int i = 0; i < pieces.GetLength(0); i++)
        {
            for (int j = 0; j < pieces.GetLength(1); j++)
            {
                DestroyPiece(i, j);
            }
        }
    }

    /// <summary>
    /// Order in this method: the view is changed first, then the action is recorded and applied to
    /// the virtual board, then the game is saved, input is opened again, and the game-over check
    /// comes last, on the changed board. The sounds read
    /// the virtual board before the action is applied, so they still see both pieces.
    /// </summary>
    IEnumerator MovePieceCoroutin(int rowFrom, int colFrom, int rowTo, int colTo, int compare)
    {
        // 取消 Arrow 的展示
        DeAllArrow();
        // 取消 Outline 的展示
        ZoomOutline(rowFrom, colFrom, false);

        // The moving piece is raised 0.5 units while it slides and set back to its starting height
        // at the end.
        Transform pieceFrom = pieces[rowFrom, colFrom];
        Vector3 posSrc = pieceFrom.transform.position;
        pieceFrom.transform.position = new Vector3(posSrc.x, posSrc.y + 0.5f, posSrc.z);

        // The route starts at the source cell. Each later cell adds one segment: an arrow plus
        // four interpolation steps of 0.25. For example, a three-cell route draws 2 arrows and
        // waits 8 times.
        List<Vector2Int> routes = virtualChessBoard.SearchRoute2(rowFrom, colFrom, rowTo, colTo);

        Vector2Int rowColOld = routes[0];

        foreach (Vector2Int rowColNew in routes.GetRange(1, routes.Count-1))
        {
            Transform arrow = Instantiate(arrowPrefab, new Vector3(0, 0, 0), arrowPrefab.rotation);
            arrow.GetComponent<ArrowScp>().InitParam(transform, rowColOld, rowColNew);

            arrowList.Add(arrow);

            // 当前坐标
            Vector3 screenPosOld = RowCol2Screen(new Vector2(rowColOld.x, rowColOld.y));
            Vector3 screenPosNew = RowCol2Screen(new Vector2(rowColNew.x, rowColNew.y));

            float widthOld = WidthScreen2Unit(screenPosOld.x);
            float heightOld = HeightScreen2Unit(screenPosOld.y);

            float widthNew = WidthScreen2Unit(screenPosNew.x);
            float heightNew = HeightScreen2Unit(screenPosNew.y);

            Vector3 positionOld = new Vector3(widthOld, pieceFrom.position.y, heightOld);
            Vector3 positionNew = new Vector3(widthNew, pieceFrom.position.y, heightNew);

            for (int j = 1; j <= 4; j++)
            {
                Vector3 positionLerp = Vector3.Lerp(positionOld, positionNew, 0.25f * j);
                pieceFrom.transform.position = positionLerp; 
                yield return new WaitForSeconds(0.001f);
            }

            rowColOld = rowColNew;
        }

        pieceFrom.transform.position = new Vector3(pieceFrom.transform.position.x, posSrc.y, pieceFrom.transform.position.z);

        // The defender's object is removed before the mover takes its cell.
        DestroyPiece(rowTo, colTo);

        pieceFrom.GetComponent<PieceScp>().Move(rowTo, colTo);
        pieces[rowTo, colTo] = pieceFrom;
        pieces[rowFrom, colFrom] = null;

        // A compare of 0 removes the mover as well, leaving the cell empty. For any other value,
        // the moved piece stays on the destination cell.
        if (compare == 0)
        {
            DestroyPiece(rowTo, colTo);
            pieces[rowTo, colTo] = null;
        }

        VirtualPiece vPieceFrom = virtualChessBoard.pieces[rowFrom, colFrom];
        VirtualPiece vPieceTo = virtualChessBoard.pieces[rowTo, colTo];

        // The sound is chosen in this order: empty target gives the move sound; a ZHADAN on either
        // side gives the bomb sound; equal roles give the draw sound; anything else gives the
        // attack sound.
        if (vPieceTo == null)
        {
            StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_PieceMove());
        }
        else 
        {
            if (vPieceFrom.role == PieceScp.ROLE.ZHADAN || vPieceTo.role == PieceScp.ROLE.ZHADAN)
            {
                StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_PieceAttackZhadan());
            }
            else 
            {
                if (vPieceFrom.role == vPieceTo.role)
                {
                    StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_GameDraw());
                }
                else 
                {
                    StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_PieceAttack());
                }
            }
        }

        // Whether the target was occupied is read before ActionPiece changes the board. A capture
        // resets the draw counter, and any other move adds one. For example, the 20th move in a
        // row without a capture brings it to 20.
        bool isKillPieceAction = false;

        if (virtualChessBoard.pieces[rowTo, colTo] != null)
        {
            isKillPieceAction = true;
        }

        // The action's camp, role and status come from the source cell before the action is
        // applied.
        PieceAction pieceAction = new PieceAction();
        pieceAction.id = PieceAction.ID.MOVE;
        pieceAction.move = new Vector4(rowFrom, colFrom, rowTo, colTo);
        pieceAction.camp = virtualChessBoard.pieces[rowFrom, colFrom].camp;
        pieceAction.role = virtualChessBoard.pieces[rowFrom, colFrom].role;
        pieceAction.status = virtualChessBoard.pieces[rowFrom, colFrom].status;

        virtualChessBoard.RecordPieceAction(pieceAction);
        virtualChessBoard.ActionPiece(pieceAction);

        if( isKillPieceAction )
        {
            drawPieceActionCnt = 0;
        }
        else 
        {
            drawPieceActionCnt = drawPieceActionCnt + 1;
        }

        SaveChessBoard();

        SetActive(true);
        // The game ends when the deciding move lands.
        GameOver();
    }

    /// <summary>
    /// Input is closed before the coroutine starts, so Update does nothing — not even starting an
    /// opponent thread — until the coroutine reopens input.
    /// </summary>
    public void MovePiece(int rowFrom, int colFrom, int rowTo, int colTo, int compare)
    {
        SetActive(false);
        StartCoroutine(MovePieceCoroutin(rowFrom, colFrom, rowTo, colTo, compare));
    }

    /// <summary>
    /// Starts the flip animation and records the roll. Any roll resets the draw counter.
    /// </summary>
    public void RollPiece(int row, int col)
    {
        DeAllArrow();

        Transform piece = pieces[row, col];
        PieceScp pieceScp = piece.GetComponent<PieceScp>();
        AddOutline(row, col);
        ZoomOutline(row, col, true);
        pieceScp.Rolling();

        if (pieceScp.GetRole() == PieceScp.ROLE.JUNQI)
        {
            StartCoroutine(voicePlayScp.PlayAudio_ArmyChess_PieceRollJunqi());
        }

        // Outside JUNQI_RANGZIFANQI, the first piece flipped sets the player's camp and the turn.
        // For example, rolling a BLUE piece makes campPlayer BLUE, campAI RED, and playerCurrent
        // playerBlue. These values are stored on the virtual board so they are saved.
        if (isFirstStep)
        {
            if (gameMode != GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI)
            {
                PieceScp.CAMP camp = pieceScp.GetCamp();
                playerCurrent = camp == PieceScp.CAMP.RED ? playerRed : playerBlue;
                campPlayer = camp == PieceScp.CAMP.RED ? PieceScp.CAMP.RED : PieceScp.CAMP.BLUE;
                campAI = camp == PieceScp.CAMP.RED ? PieceScp.CAMP.BLUE : PieceScp.CAMP.RED;

                virtualChessBoard.campPlayer = campPlayer;
                virtualChessBoard.campAI = campAI;
            }

            canvasScp.SetCamp(campPlayer, campAI);
            isFirstStep = false;
        }

        // A PAIZHANG flipped in this mode is flipped directly on the virtual board, with no
        // recorded action. Bianshen then replaces the piece and does the saving.
        if (gameMode == GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI && pieceScp.GetRole() == PieceScp.ROLE.PAIZHANG)
        {
            SetActive(false);
            virtualChessBoard.pieces[row, col].Roll();
            StartCoroutine(Bianshen(row, col));
        }
        else 
        {
            PieceAction pieceAction = new PieceAction();
            pieceAction.id = PieceAction.ID.ROLL;
            pieceAction.roll = new Vector2(row, col);
            pieceAction.camp = virtualChessBoard.pieces[row, col].camp;
            pieceAction.role = virtualChessBoard.pieces[row, col].role;
            pieceAction.status = virtualChessBoard.pieces[row, col].status;

            virtualChessBoard.RecordPieceAction(pieceAction);
            virtualChessBoard.ActionPiece(pieceAction);

            SaveChessBoard();
        }

        drawPieceActionCnt = 0;
    }

    public void Undo()
    {
        // The conditions are checked left to right, so BackPiece runs only when an undo is left
        // and the board can step back. It also fails on the opponent's turn.
        if (undoCntPlayer > 0 && virtualChessBoard.CanBackPiece() && BackPiece())
        {
            int undoCount = undoCntPlayer - 1;

            undoCntPlayer = undoCount;
            virtualChessBoard.undoCntPlayer = undoCount;
            undoButtonScp.SetUndoCount(undoCount);

            drawPieceActionCnt = 0;

            // BackPiece has already saved. This second save stores the lowered undo count.
            SaveChessBoard();
        }
    }

    public void ResetUndo()
    {
        int undoCount = 1;

        undoCntPlayer = undoCount;
        virtualChessBoard.undoCntPlayer = undoCount;
        undoButtonScp.SetUndoCount(undoCount);

        drawPieceActionCnt = 0;

        SaveChessBoard();
    }

    /// <summary>
    /// Allowed only on the player's turn. Two BackPice calls remove the opponent's last action and
    /// the player's action before it, so the turn stays with the player. The view is then rebuilt
    /// from the virtual board.
    /// </summary>
    public bool BackPiece()
    {
        if (playerCurrent.GetCamp() == campPlayer)
        {
            virtualChessBoard.BackPice();
            virtualChessBoard.BackPice();
            virtualChessBoard.ClearPieceActionQueue();
            InitPieces(virtualChessBoard);

            drawPieceActionCnt = 0;

            SaveChessBoard();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Steps back one action at a time, flipping the turn after each, until it is the player's
    /// turn. One step is enough on the opponent's turn; two are needed on the player's own turn.
    /// </summary>
    public void BackPiece2()
    {
        virtualChessBoard.BackPice();
        TurnPlayer();

        while (playerCurrent.GetCamp() != campPlayer)
        {
            virtualChessBoard.BackPice();
            TurnPlayer();
        }

        virtualChessBoard.ClearPieceActionQueue();
        InitPieces(virtualChessBoard);

        drawPieceActionCnt = 0;

        SaveChessBoard();
    }

    IEnumerator Bianshen(int row, int col)
    {
        yield return new WaitForSeconds(1);

        // A copy of the piece is taken before the wheel runs. ChangePiece and the camp check below
        // use this copy.
        VirtualPiece vPieceOld = virtualChessBoard.pieces[row, col].Copy();

        Transform bianshenImg = canvasScp.GetBianshenImage();
        BianshenImageScp bianshenImgScp = bianshenImg.GetComponent<BianshenImageScp>();
        bianshenImgScp.SetTitle("变身中");
        bianshenImgScp.gameObject.SetActive(true);

        // Ten distinct roles. PAIZHANG and JUNQI are not among them.
        List<PieceScp.ROLE> roleList = new List<PieceScp.ROLE>(){
                PieceScp.ROLE.SILING,
                PieceScp.ROLE.DILEI,
                PieceScp.ROLE.SIZHANG,
                PieceScp.ROLE.YINZHANG,
                PieceScp.ROLE.LVZHANG,
                PieceScp.ROLE.JUNZHANG,
                PieceScp.ROLE.LIANZHANG,
                PieceScp.ROLE.TUANZHANG,
                PieceScp.ROLE.ZHADAN,
                PieceScp.ROLE.GONGBING,
        };
        bianshenImgScp.StartWheel(vPieceOld.camp, roleList);

        while (!bianshenImgScp.IsOver())
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The piece picked by the wheel takes the old piece's status and cell, so only its role
        // changes.
        VirtualPiece vPieceNew = bianshenImgScp.GetWheelPiece();
        vPieceNew.status = vPieceOld.status;
        vPieceNew.rowCol = vPieceOld.rowCol;

        yield return new WaitForSeconds(0.5f);
        bianshenImgScp.ClearWheel();
        bianshenImgScp.gameObject.SetActive(false);

        // The view is replaced first, outlined like a fresh flip, and then the virtual board is
        // updated.
        DestroyPiece(row, col);
        InitOnePiece(vPieceNew, true);
        virtualChessBoard.ChangePiece(vPieceOld, vPieceNew);

        playerCurrent.ClearClick();
        if (vPieceOld.camp == PieceScp.CAMP.RED)
        {
            bianshengCntRed += 1;
            virtualChessBoard.bianshengCntRed = virtualChessBoard.bianshengCntRed + 1;
        }
        else if( vPieceOld.camp == PieceScp.CAMP.BLUE)
        {
            bianshengCntBlue += 1;
            virtualChessBoard.bianshengCntBlue = virtualChessBoard.bianshengCntBlue + 1;
        }

        SaveChessBoard();

        SetActive(true);
        // The game ends when the transformed piece decides it.
        GameOver();
    }

    /// <summary>
    /// Waits until input is open before starting, then keeps input closed while the wheel spins.
    /// </summary>
    IEnumerator Rangzi(PieceScp.CAMP camp)
    {
        while (!activeFlag)
        {
            yield return new WaitForSeconds(0.1f);
        }

        SetActive(false);

        Transform bianshenImg = canvasScp.GetBianshenImage();
        BianshenImageScp bianshenImgScp = bianshenImg.GetComponent<BianshenImageScp>();
        bianshenImgScp.SetTitle("让子中");
        bianshenImgScp.gameObject.SetActive(true);

        // Ten slots holding five roles twice each: SILING, LVZHANG, SIZHANG, JUNZHANG and ZHADAN.
        List<PieceScp.ROLE> roleList = new List<PieceScp.ROLE>(){
                PieceScp.ROLE.SILING,
                PieceScp.ROLE.LVZHANG,
                PieceScp.ROLE.SIZHANG,
                PieceScp.ROLE.JUNZHANG,
                PieceScp.ROLE.ZHADAN,
                PieceScp.ROLE.JUNZHANG,
                PieceScp.ROLE.ZHADAN,
                PieceScp.ROLE.SIZHANG,
                PieceScp.ROLE.SILING,
                PieceScp.ROLE.LVZHANG
        };
        bianshenImgScp.StartWheel(camp, roleList);

        while (!bianshenImgScp.IsOver())
        {
            yield return new WaitForSeconds(0.1f);
        }

        VirtualPiece vPieceChoose = bianshenImgScp.GetWheelPiece();
        yield return new WaitForSeconds(0.5f);
        bianshenImgScp.ClearWheel();
        bianshenImgScp.gameObject.SetActive(false);

        // Removes the first piece of the given camp with the chosen role, in PieceIter order, then
        // stops. If the camp has no piece with that role, nothing is removed or counted.
        foreach (VirtualPiece vPiece in virtualChessBoard.PieceIter(camp))
        {
            if (vPiece.role == vPieceChoose.role)
            {
                int row = (int)vPiece.rowCol.x;
                int col = (int)vPiece.rowCol.y;
                DestroyPiece(row, col);
                virtualChessBoard.HandicapPiece(row, col);

                if (camp == PieceScp.CAMP.RED)
                {
                    rangziCntRed += 1;
                    virtualChessBoard.rangziCntRed = virtualChessBoard.rangziCntRed + 1;
                }
                else if (camp == PieceScp.CAMP.BLUE)
                {
                    rangziCntBlue += 1;
                    virtualChessBoard.rangziCntBlue = virtualChessBoard.rangziCntBlue + 1;
                }

                SaveChessBoard();

                break;
            }
        }

        canvasScp.ShowGameTitle();
        SetActive(true);
    }

    /// <summary>
    /// Clears every outline first, so only one piece is outlined at a time.
    /// </summary>
    public void AddOutline(int row, int col)
    {
        Transform piece = pieces[row, col];
        DeAllPiecesOutline();
        piece.GetComponent<PieceScp>().AddOutline();

        // 新增语音
        StartCoroutine(voicePlayScp.PlayAudio_Touch());
    }

    public void ZoomOutline(int row, int col, bool zoom)
    {
        Transform piece = pieces[row, col];
        piece.GetComponent<PieceScp>().ZoomOutline(zoom);
    }

    public void DeAllPiecesOutline()
    {
        Transform piece;
        for (int i = 0; i < pieces.GetLength(0); i++)
        {
            for (int j = 0; j < pieces.GetLength(1); j++)
            {
                piece = pieces[i, j];
                if (piece != null)
                {
                    piece.GetComponent<PieceScp>().DeOutline();
                }
            }
        }
    }

    /// <summary>
    /// The list is replaced after the objects are destroyed, so no destroyed arrows stay in it.
    /// </summary>
    public void DeAllArrow()
    {
        foreach (Transform arrow in arrowList)
        {
            DestroyImmediate(arrow.gameObject);
        }

        arrowList = new List<Transform>(); ;
    }

    /// <summary>
    /// Update waits while this returns true, so any flip animation finishes before the next action.
    /// </summary>
    public bool HasPieceRolling()
    {
        Transform piece;
        for (int i = 0; i < pieces.GetLength(0); i++)
        {
            for (int j = 0; j < pieces.GetLength(1); j++)
            {
                piece = pieces[i, j];
                if (piece == null)
                {
                    continue;
                }
                PieceScp pieceScp = piece.GetComponent<PieceScp>();
                if (pieceScp.GetStatus() == PieceScp.STATUS.ROLLING)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // 入参为Picture中的坐标值Width，出参为屏幕上的坐标值Width
    public float WidthPicture2Screen(float widthPicture)
    {
        // For example, at scale 0.87 a picture x of 620 maps to about 539 screen pixels.
        return widthPicture * scaleWidthPicture2Screen;
    }

    // 入参为Picture中的坐标值Height，出参为屏幕上的坐标值Height
    public float HeightPicture2Screen(float heightPicture)
    {
        return heightPicture * scaleHeightPicture2Screen;
    }

    // 入参为屏幕上的坐标值Width，出参为Picture中的坐标值Width
    public float WidthScreen2Picture(float widthScreen)
    {
        return widthScreen / scaleWidthPicture2Screen;
    }

    // 入参为屏幕上的坐标值Height，出参为Picture中的坐标值Height
    public float HeightScreen2Picture(float heightScreen)
    {
        return heightScreen / scaleHeightPicture2Screen;
    }

    // 入参为屏幕上的坐标值Width，出参为Unity中的坐标值Width
    public float WidthScreen2Unit(float widthScreen)
    {
        // Puts the origin at screen centre with 100 pixels per unit. For example, on a
        // 1080-pixel-wide screen, x = 540 gives 0 and x = 1080 gives 5.4.
        return (widthScreen - Screen.width / 2f) / 100f;
    }

    // 入参为屏幕上的坐标值Height，出参为Unity中的坐标值Height
    public float HeightScreen2Unit(float heightScreen)
    {
        return (heightScreen - Screen.height / 2f) / 100f;
    }

    /// <summary>
    /// Converts to picture units and finds the column and row whose centre window contains the
    /// point. Column windows are ±93.6 around 122 + 249·i, and row windows are ±46.8 around the row
    /// centres. Points between windows leave -1. For example, picture x 380 is within 93.6 of 371,
    /// giving column 1, while x 240 falls in no window.
    /// </summary>
    public Vector2 Screen2RowCol(Vector3 screenPos)
    {
        int row = -1;
        int col = -1;

        float widthScreen = screenPos.x;
        float heightScreen = screenPos.y;

        float widthPicture = WidthScreen2Picture(widthScreen);
        float heightPicture = HeightScreen2Picture(heightScreen);
        float center;

        for (int i = 0; i < VirtualChessBoard.colNum; i++)
        {
            center = originWidthPicture + i * 1f * intervalWidthPicture;
            if (widthPicture >= center - 93.6f && widthPicture <= center + 93.6f)
            {
                col = i;
                break;
            }
        }

        for (int i = 0; i < VirtualChessBoard.rowNum; i++)
        {
            if (i < 6)
            {
                center = originHeightPicture + i * 1f * intervalHeight1Picture;
            }
            else
            {
                center = originHeightPicture + (i - 1) * 1f * intervalHeight1Picture + intervalHeight2Picture;
            }
            if (heightPicture >= center - 46.8f && heightPicture <= center + 46.8f)
            {
                row = i;
                break;
            }
        }

        // x holds the row and y holds the column, matching RowCol2Screen and the rest of the
        // class.
        return new Vector2(row, col);
    }

    /// <summary>
    /// Inverse of Screen2RowCol, returning the cell centre in screen pixels. For example, (6,2)
    /// gives picture point (620, 1265.5), which is then multiplied by the screen scales. A negative
    /// row or column returns (-1,-1,-1).
    /// </summary>
    public Vector3 RowCol2Screen(Vector2 rowCol)
    {
        int row = (int)rowCol.x;
        int col = (int)rowCol.y;
        if (row < 0 || col < 0)
        {
            return new Vector3(-1, -1, -1);
        }

        float widthPicture = originWidthPicture + col * intervalWidthPicture;

        float heightPicture;
        if (row < 6)
        {
            heightPicture = originHeightPicture + row * intervalHeight1Picture;
        }
        else
        {
            heightPicture = originHeightPicture + (row - 1) * intervalHeight1Picture + intervalHeight2Picture;
        }

        float widthScreen = WidthPicture2Screen(widthPicture);
        float heightScreen = HeightPicture2Screen(heightPicture);

        return new Vector3(widthScreen, heightScreen, 0);
    }

    /// <summary>
    /// Creates fresh players, so any earlier selection state is dropped. The turn starts with the
    /// player's camp.
    /// </summary>
    private void InitPlayers()
    {
        playerRed = new Player(transform, PieceScp.CAMP.RED);
        playerBlue = new Player(transform, PieceScp.CAMP.BLUE);
        playerCurrent = campPlayer == PieceScp.CAMP.RED ? playerRed : playerBlue;
    }

    /// <summary>
    /// Places a new piece object at the cell centre, 0.5 units up. This overwrites the pieces entry
    /// without destroying anything, so callers clear the cell first.
    /// </summary>
    private void InitOnePiece(int row, int col, PieceScp.CAMP camp, PieceScp.ROLE role, PieceScp.STATUS status, bool outline = false)
    {
        Vector3 screenPos = RowCol2Screen(new Vector2(row, col));

        float widthScreen = screenPos.x;
        float heightScreen = screenPos.y;

        float widthUnity = WidthScreen2Unit(widthScreen);
        float heightUnity = HeightScreen2Unit(heightScreen);

        //构建Object
        Transform piece = Instantiate(piecePrefab, new Vector3(widthUnity, 0.5f, heightUnity), piecePrefab.rotation);

        //构建Component并配置关键信息
        piece.GetComponent<PieceScp>().InitParam(transform, camp, role, status, new Vector2(row, col), outline);
        // Face-down pieces are turned 180° about their local z axis.
        if (status == PieceScp.STATUS.BACK)
        {
            piece.Rotate(new Vector3(0, 0, 180), Space.Self);

        }

        pieces[row, col] = piece;
    }

    private void InitOnePiece(VirtualPiece vPiece, bool outline = false)
    {
        int row = (int)vPiece.rowCol.x;
        int col = (int)vPiece.rowCol.y;
        InitOnePiece(row, col, vPiece.camp, vPiece.role, vPiece.status, outline);
    }

    private void InitPieces()
    {
        DeAllArrow();
        DestroyPieceAll();

        // Twenty-five roles per side.
        PieceScp.ROLE[] roleArrayA = {
            PieceScp.ROLE.JUNQI,
            PieceScp.ROLE.SILING,
            PieceScp.ROLE.JUNZHANG,
            PieceScp.ROLE.SIZHANG, PieceScp.ROLE.SIZHANG,
            PieceScp.ROLE.LVZHANG, PieceScp.ROLE.LVZHANG,
            PieceScp.ROLE.TUANZHANG, PieceScp.ROLE.TUANZHANG,
            PieceScp.ROLE.YINZHANG, PieceScp.ROLE.YINZHANG,
            PieceScp.ROLE.LIANZHANG, PieceScp.ROLE.LIANZHANG, PieceScp.ROLE.LIANZHANG,
            PieceScp.ROLE.PAIZHANG, PieceScp.ROLE.PAIZHANG, PieceScp.ROLE.PAIZHANG,
            PieceScp.ROLE.GONGBING, PieceScp.ROLE.GONGBING, PieceScp.ROLE.GONGBING,
            PieceScp.ROLE.DILEI, PieceScp.ROLE.DILEI, PieceScp.ROLE.DILEI,
            PieceScp.ROLE.ZHADAN, PieceScp.ROLE.ZHADAN
        };

        PieceScp.ROLE[] roleArrayB = new PieceScp.ROLE[roleArrayA.Length];
        PieceScp.ROLE[] roleArrayC = new PieceScp.ROLE[roleArrayA.Length];

        roleArrayA.CopyTo(roleArrayB, 0);
        roleArrayA.CopyTo(roleArrayC, 0);
        // Each side's copy is shuffled separately by swapping each slot with a random index in
        // 0–24. Random.Range with int arguments excludes the upper bound.
        for (int i = 0; i < roleArrayA.Length; i++)
        {
            int x = Random.Range(0, roleArrayA.Length);
            int y;

            if (x != i)
            {
                PieceScp.ROLE temp;

                temp = roleArrayB[i];
                roleArrayB[i] = roleArrayB[x];
                roleArrayB[x] = temp;
            }

            y = Random.Range(0, roleArrayA.Length);
            if (y != i)
            {
                PieceScp.ROLE temp;

                temp = roleArrayC[i];
                roleArrayC[i] = roleArrayC[y];
                roleArrayC[y] = temp;
            }
        }

        int cntB = 0;
        int cntC = 0;
        // The 60 cells minus the 10 XINGYIN cells leave 50, exactly the two sides' 25 roles. A
        // random camp is picked per cell, falling back to the other side once one runs out, so the
        // error branch is never reached. For example, if red's 25 are used up by the 40th cell,
        // the last 10 cells all go to blue.
        for (int row = 0; row < VirtualChessBoard.rowNum; row++)
        {
            for (int col = 0; col < VirtualChessBoard.colNum; col++)
            {
                // 行营
                bool isXingyin = false;
                if( row == 2 && col == 1 
                    || row == 2 && col == 3 
                    || row == 3 && col == 2
                    || row == 4 && col == 1
                    || row == 4 && col == 3
                    || row == 7 && col == 1
                    || row == 7 && col == 3
                    || row == 8 && col == 2
                    || row == 9 && col == 1
                    || row == 9 && col == 3
                )
                {
                    isXingyin = true;
                }

                if (isXingyin)
                {
                    pieces[row, col] = null;
                }
                else
                {
                    int campRand;
                    PieceScp.CAMP camp;
                    PieceScp.ROLE role;

                    campRand = Random.Range(0, 2);
                    if (campRand == 0 && cntB < roleArrayA.Length)
                    {
                        camp = PieceScp.CAMP.RED;
                        role = roleArrayB[cntB];
                        cntB++;
                    }
                    else if (campRand == 1 && cntC < roleArrayA.Length) 
                    {
                        camp = PieceScp.CAMP.BLUE;
                        role = roleArrayC[cntC];
                        cntC++;
                    }
                    else if (cntB < roleArrayA.Length)
                    {
                        camp = PieceScp.CAMP.RED;
                        role = roleArrayB[cntB];
                        cntB++;
                    }
                    else if (cntC < roleArrayA.Length)
                    {
                        camp = PieceScp.CAMP.BLUE;
                        role = roleArrayC[cntC];
                        cntC++;
                    }
                    else 
                    {
                        Debug.Log("Error");
                        continue;
                    }

                    InitOnePiece(row, col
                        , camp
                        , role
                        , PieceScp.STATUS.BACK
                        );
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole view from a virtual board, with no outlines. Undo and loading use this.
    /// </summary>
    private void InitPieces(VirtualChessBoard vChessBoard)
    {
        DeAllArrow();
        DestroyPieceAll();

        foreach (VirtualPiece vPiece in vChessBoard.PieceIter())
        {
            InitOnePiece(vPiece, false);
        }
    }


    //AI start


    private int threadNum = 1;

    /// <summary>
    /// Written by the background thread and read then cleared by Update on the main thread.
    /// </summary>
    private PieceAction aiPieceAction;

    private List<int> aiPieceActionTotalList = new List<int>();
    private List<int> aiPieceActionUsageList = new List<int>();

    /// <summary>
    /// Sets input directly, ignoring the menu and wheel flags and any result.
    /// </summary>
    public void SetActive(bool active)
    {
        activeFlag = active;
    }

    private void SetActive()
    {
        // Input is open only when neither the menu nor the transform wheel is showing, and no
        // result or draw offer stands.
        activeFlag = !(activeMenuFlag || activeBianshenFlag) && campWinner == PieceScp.CAMP.NONE;
    }

    /// <summary>
    /// Reopening the menu or wheel does not reopen input once a result or draw offer is set,
    /// because campWinner is no longer NONE.
    /// </summary>
    public void SetMenuActive(bool active)
    {
        activeMenuFlag = active;
        SetActive();
    }

    public void SetBianshenActive(bool active)
    {
        activeBianshenFlag = active;
        SetActive();
    }

    /// <summary>
    /// Passed to AIRun and used as the number of AIEffect entries read back. Set it before an
    /// opponent turn starts.
    /// </summary>
    public void SetThreadNum(int n)
    {
        threadNum = n;
    }

    //AI end
}
