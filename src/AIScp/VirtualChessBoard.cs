/*
 * Keeps a 12-by-5 board of VirtualPiece objects in memory, along with per-camp piece counts and
 * running piece and encampment scores for the player and AI camps, and searches it to pick moves.
 * Each step method (NonePiece, RollPiece, MovePiece, ChangePiece) pushes the four scores onto
 * their stacks and one or two PieceAction records onto stepStack. BackPice pops them again, so
 * every search applies an action, recurses and undoes it in strict last-in-first-out order on this
 * one board. SearchRoute and SearchAllRoute generate moves by walking neighbours and DITIEZHAN
 * squares through ChessBoardScp, and the searches score their leaves with EvaluateSituation.
 * EvaluatePieceAction, DividePieceAction and CombinePieceAction rank single moves by category, and
 * ToString and the string constructor turn a board into text and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AIScp
{
    /// <summary>
    /// All board state is mutable and shared by every method here, and nothing is synchronized. A
    /// caller that changes the board must leave it as it found it: each ActionPiece of a NONE, ROLL
    /// or MOVE is matched by exactly one BackPice before the caller reads the board again. Copy
    /// gives an independent board when a second, separate line of play is needed.
    /// </summary>
    public class VirtualChessBoard
    {
        /// <summary>
        /// Per-square weight indexed [row, col], sized by rowNum and colNum. GetEncampmentScore
        /// reads it for the positional score of pieces. EvaluatePieceAction reads entries [2,1] and
        /// [0,1] as fixed OCCUPY bonuses, whatever the actual target square is.
        /// </summary>
        public static float[,] encampmentScore = new float[rowNum, colNum] {
            { 0.0f, 3.0f, 0.0f, 3.0f, 0.0f },
            { 0.2f, 0.0f, 0.0f, 0.0f, 0.2f },
            { 0.0f, 4.0f, 0.1f, 4.0f, 0.0f },
            { 0.1f, 0.1f, 2.5f, 0.1f, 0.1f },
            { 0.0f, 4.0f, 0.1f, 4.0f, 0.0f },
            { 0.2f, 0.0f, 0.2f, 0.0f, 0.2f },
            { 0.2f, 0.0f, 0.2f, 0.0f, 0.2f },
            { 0.0f, 4.0f, 0.1f, 4.0f, 0.0f },
            { 0.1f, 0.1f, 2.5f, 0.1f, 0.1f },
            { 0.0f, 4.0f, 0.1f, 4.0f, 0.0f },
            { 0.2f, 0.0f, 0.0f, 0.0f, 0.2f },
            { 0.0f, 3.0f, 0.0f, 3.0f, 0.0f }
        };

        /// <summary>
        /// Board dimensions used to size every pieces array and the weight table. SelectPieceRoll
        /// treats rows 0 and rowNum − 1 (11) apart from the others.
        /// </summary>
        public const int rowNum = 12;
        public const int colNum = 5;

        /// <summary>
        /// Every score below is split between these two camps. A piece whose camp matches neither
        /// adds to neither score.
        /// </summary>
        public PieceScp.CAMP campPlayer;
        public PieceScp.CAMP campAI;
        /// <summary>
        /// These counters, together with rangziCnt and undoCntPlayer, are carried through Create,
        /// Copy, the string constructor and ToString. No method in this class uses them to make a
        /// decision.
        /// </summary>
        public int bianshengCntRed;
        public int bianshengCntBlue;
        public int rangziCntRed;
        public int rangziCntBlue;
        public int undoCntPlayer;

        /// <summary>
        /// Board cells indexed [row, col], with null for an empty square. Each piece also keeps its
        /// own rowCol, and MovePiece, ChangePiece and BackPice update the cell and the piece
        /// together so the two agree.
        /// </summary>
        public VirtualPiece[,] pieces;
        /// <summary>
        /// Undo log. A MOVE step pushes two records: the destination's record (NONE or REMOVE)
        /// first, then the MOVE. A step that removes both pieces pushes two REMOVE records. NONE,
        /// ROLL and ROLLANDCHANGE steps push one record each. BackPice depends on exactly this
        /// pairing.
        /// </summary>
        public Stack<PieceAction> stepStack;
        /// <summary>
        /// Score snapshots taken at the start of each step. Each of the four stacks gets exactly
        /// one entry per step, so their depth equals the number of undoable steps, which can be
        /// less than the depth of stepStack.
        /// </summary>
        public Stack<float> scorePiecePlayerStack;
        public Stack<float> scorePieceAIStack;
        public Stack<float> scoreEncampPlayerStack;
        public Stack<float> scoreEncampAIStack;

        /// <summary>
        /// Per camp, the count of each ROLE in the starting set. Only ChangePiece and its undo in
        /// BackPice change these totals. GetPieceBaseScore and GetStatistic read them.
        /// </summary>
        public Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, int>> pieceTotleNum;
        /// <summary>
        /// How many of each role is on the board now. It starts at zero in both constructors, so
        /// any code that places pieces must also increment it. CalPieceScore reads it, so the
        /// counts must be complete before InitPieceScore runs.
        /// </summary>
        public Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, int>> pieceNum;
        /// <summary>
        /// Sum of CalPieceScore over each on-board piece of the camp, face-down ones included. The
        /// step methods update it by delta, and BackPice restores it from the snapshot stack.
        /// </summary>
        public float piecePlayerScore;
        public float pieceAIScore;

        // 最近12步棋
        private const int pieceActionQueueLen = 12;
        /// <summary>
        /// Encoded forms (PieceAction.Encode) of recent actions. GetPieceActionCount compares these
        /// strings, so two actions count as the same only when their encodings are equal.
        /// </summary>
        public Queue<string> pieceActionQueue;

        /// <summary>
        /// Sum of GetEncampmentScore per camp. InitEncampmentScore rebuilds it counting only FRONT
        /// pieces, and the step methods adjust it as pieces flip, move or leave the board.
        /// </summary>
        public float encampmentPlayerScore;
        public float encampmentAIScore;

        /// <summary>
        /// Set by SearchBestStep and SearchBestStepTree at depth 0: how many root actions were
        /// generated, and how many were tried before a cutoff or the deadline stopped the loop.
        /// </summary>
        public int pieceActionTotal;
        public int pieceActionUsage;

        /// <summary>
        /// Builds an empty board with default camps, zeroed counts and empty stacks, to be filled
        /// in by Create or Copy. The starting totals here are written out again in the string
        /// constructor, so a change to one set must be made in both.
        /// </summary>
        public VirtualChessBoard()
        {
            pieces = new VirtualPiece[rowNum, colNum];
            // All undo stacks start empty, so CanBackPiece is false on a new board.
            stepStack = new Stack<PieceAction>();
            scorePiecePlayerStack = new Stack<float>();
            scorePieceAIStack = new Stack<float>();
            scoreEncampPlayerStack = new Stack<float>();
            scoreEncampAIStack = new Stack<float>();
            pieceTotleNum = new Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, int>>
            {
                {
                    PieceScp.CAMP.RED, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 1},
                        {PieceScp.ROLE.SILING, 1},
                        {PieceScp.ROLE.JUNZHANG, 1},
                        {PieceScp.ROLE.SIZHANG, 2},
                        {PieceScp.ROLE.LVZHANG, 2},
                        {PieceScp.ROLE.TUANZHANG, 2},
                        {PieceScp.ROLE.YINZHANG, 2},
                        {PieceScp.ROLE.LIANZHANG, 3},
                        {PieceScp.ROLE.PAIZHANG, 3},
                        {PieceScp.ROLE.GONGBING, 3},
                        {PieceScp.ROLE.DILEI, 3},
                        {PieceScp.ROLE.ZHADAN, 2},
                    }
                },
                {
                    PieceScp.CAMP.BLUE, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 1},
                        {PieceScp.ROLE.SILING, 1},
                        {PieceScp.ROLE.JUNZHANG, 1},
                        {PieceScp.ROLE.SIZHANG, 2},
                        {PieceScp.ROLE.LVZHANG, 2},
                        {PieceScp.ROLE.TUANZHANG, 2},
                        {PieceScp.ROLE.YINZHANG, 2},
                        {PieceScp.ROLE.LIANZHANG, 3},
                        {PieceScp.ROLE.PAIZHANG, 3},
                        {PieceScp.ROLE.GONGBING, 3},
                        {PieceScp.ROLE.DILEI, 3},
                        {PieceScp.ROLE.ZHADAN, 2},
                    }
                }
            };
            pieceNum = new Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, int>>
            {
                {
                    PieceScp.CAMP.RED, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 0},
                        {PieceScp.ROLE.SILING, 0},
                        {PieceScp.ROLE.JUNZHANG, 0},
                        {PieceScp.ROLE.SIZHANG, 0},
                        {PieceScp.ROLE.LVZHANG, 0},
                        {PieceScp.ROLE.TUANZHANG, 0},
                        {PieceScp.ROLE.YINZHANG, 0},
                        {PieceScp.ROLE.LIANZHANG, 0},
                        {PieceScp.ROLE.PAIZHANG, 0},
                        {PieceScp.ROLE.GONGBING, 0},
                        {PieceScp.ROLE.DILEI, 0},
                        {PieceScp.ROLE.ZHADAN, 0},
                    }
                },
                {
                    PieceScp.CAMP.BLUE, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 0},
                        {PieceScp.ROLE.SILING, 0},
                        {PieceScp.ROLE.JUNZHANG, 0},
                        {PieceScp.ROLE.SIZHANG, 0},
                        {PieceScp.ROLE.LVZHANG, 0},
                        {PieceScp.ROLE.TUANZHANG, 0},
                        {PieceScp.ROLE.YINZHANG, 0},
                        {PieceScp.ROLE.LIANZHANG, 0},
                        {PieceScp.ROLE.PAIZHANG, 0},
                        {PieceScp.ROLE.GONGBING, 0},
                        {PieceScp.ROLE.DILEI, 0},
                        {PieceScp.ROLE.ZHADAN, 0},
                    }
                }
            };
            // The capacity argument only presizes the queue. RecordPieceAction is what keeps it at
            // pieceActionQueueLen entries.
            pieceActionQueue = new Queue<string>(pieceActionQueueLen);
        }

        /// <summary>
        /// Rebuilds a board from the text ToString writes: the piece list, then the two camp names
        /// and the five counters, separated by '|'. Undo stacks, the recent-action queue and
        /// pieceTotleNum are not part of that text, so they start empty or at the defaults written
        /// below.
        /// </summary>
        public VirtualChessBoard(string chessBoardStr)
        {
            pieces = new VirtualPiece[rowNum, colNum];
            stepStack = new Stack<PieceAction>();
            scorePiecePlayerStack = new Stack<float>();
            scorePieceAIStack = new Stack<float>();
            scoreEncampPlayerStack = new Stack<float>();
            scoreEncampAIStack = new Stack<float>();
            pieceTotleNum = new Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, int>>
            {
                {
                    PieceScp.CAMP.RED, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 1},
                        {PieceScp.ROLE.SILING, 1},
                        {PieceScp.ROLE.JUNZHANG, 1},
                        {PieceScp.ROLE.SIZHANG, 2},
                        {PieceScp.ROLE.LVZHANG, 2},
                        {PieceScp.ROLE.TUANZHANG, 2},
                        {PieceScp.ROLE.YINZHANG, 2},
                        {PieceScp.ROLE.LIANZHANG, 3},
                        {PieceScp.ROLE.PAIZHANG, 3},
                        {PieceScp.ROLE.GONGBING, 3},
                        {PieceScp.ROLE.DILEI, 3},
                        {PieceScp.ROLE.ZHADAN, 2},
                    }
                },
                {
                    PieceScp.CAMP.BLUE, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 1},
                        {PieceScp.ROLE.SILING, 1},
                        {PieceScp.ROLE.JUNZHANG, 1},
                        {PieceScp.ROLE.SIZHANG, 2},
                        {PieceScp.ROLE.LVZHANG, 2},
                        {PieceScp.ROLE.TUANZHANG, 2},
                        {PieceScp.ROLE.YINZHANG, 2},
                        {PieceScp.ROLE.LIANZHANG, 3},
                        {PieceScp.ROLE.PAIZHANG, 3},
                        {PieceScp.ROLE.GONGBING, 3},
                        {PieceScp.ROLE.DILEI, 3},
                        {PieceScp.ROLE.ZHADAN, 2},
                    }
                }
            };
            pieceNum = new Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, int>>
            {
                {
                    PieceScp.CAMP.RED, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 0},
                        {PieceScp.ROLE.SILING, 0},
                        {PieceScp.ROLE.JUNZHANG, 0},
                        {PieceScp.ROLE.SIZHANG, 0},
                        {PieceScp.ROLE.LVZHANG, 0},
                        {PieceScp.ROLE.TUANZHANG, 0},
                        {PieceScp.ROLE.YINZHANG, 0},
                        {PieceScp.ROLE.LIANZHANG, 0},
                        {PieceScp.ROLE.PAIZHANG, 0},
                        {PieceScp.ROLE.GONGBING, 0},
                        {PieceScp.ROLE.DILEI, 0},
                        {PieceScp.ROLE.ZHADAN, 0},
                    }
                },
                {
                    PieceScp.CAMP.BLUE, new Dictionary<PieceScp.ROLE, int>
                    {
                        {PieceScp.ROLE.JUNQI, 0},
                        {PieceScp.ROLE.SILING, 0},
                        {PieceScp.ROLE.JUNZHANG, 0},
                        {PieceScp.ROLE.SIZHANG, 0},
                        {PieceScp.ROLE.LVZHANG, 0},
                        {PieceScp.ROLE.TUANZHANG, 0},
                        {PieceScp.ROLE.YINZHANG, 0},
                        {PieceScp.ROLE.LIANZHANG, 0},
                        {PieceScp.ROLE.PAIZHANG, 0},
                        {PieceScp.ROLE.GONGBING, 0},
                        {PieceScp.ROLE.DILEI, 0},
                        {PieceScp.ROLE.ZHADAN, 0},
                    }
                }
            };
            pieceActionQueue = new Queue<string>(pieceActionQueueLen);

            // Fields are read by position, so their order must match ToString exactly. Fewer than
            // eight fields throws IndexOutOfRangeException, and a camp name or number that does
            // not parse makes Enum.Parse or int.Parse throw.
            string[] cbSplited = chessBoardStr.Split('|');
            string piecesStr = cbSplited[0];
            string campPlayerStr = cbSplited[1];
            string campAIStr = cbSplited[2];
            string bianshengCntRedStr = cbSplited[3];
            string bianshengCntBlueStr = cbSplited[4];
            string rangziCntRedStr = cbSplited[5];
            string rangziCntBlueStr = cbSplited[6];
            string undoCntPlayerStr = cbSplited[7];

            campPlayer = (PieceScp.CAMP)System.Enum.Parse(typeof(PieceScp.CAMP), campPlayerStr);
            campAI = (PieceScp.CAMP)System.Enum.Parse(typeof(PieceScp.CAMP), campAIStr);
            bianshengCntRed = int.Parse(bianshengCntRedStr);
            bianshengCntBlue = int.Parse(bianshengCntBlueStr);
            rangziCntRed = int.Parse(rangziCntRedStr);
            rangziCntBlue = int.Parse(rangziCntBlueStr);
            undoCntPlayer = int.Parse(undoCntPlayerStr);

            // The array was just allocated, so every cell is already null. This loop makes the
            // empty starting board explicit before pieces are placed.
            for (int rowIdx = 0; rowIdx < rowNum; rowIdx++)
            {
                for (int colIdx = 0; colIdx < colNum; colIdx++)
                {
                    pieces[rowIdx, colIdx] = null;
                }
            }
            // Each ';'-separated entry becomes one VirtualPiece, placed at its own rowCol and
            // counted into pieceNum as it is placed.
            string[] pieceSet = piecesStr.Split(';');
            foreach (string pieceStr in pieceSet)
            {
                VirtualPiece piece = new VirtualPiece(pieceStr);
                // Casting to int truncates toward zero, so the coordinates in the text must be
                // whole numbers within the board.
                int row = (int)piece.rowCol.x;
                int col = (int)piece.rowCol.y;
                pieces[row, col] = piece;
                pieceNum[piece.camp][piece.role] = pieceNum[piece.camp][piece.role] + 1;
            }
            // Scores are built only after every piece is counted, because CalPieceScore's averaged
            // roles depend on the final pieceNum values.
            InitPieceScore();
            InitEncampmentScore();
        }

        /// <summary>
        /// Recomputes both piece scores from scratch by summing CalPieceScore over every on-board
        /// piece, face-down ones included. For ZHADAN and GONGBING each piece adds the role's
        /// current average, so three pieces averaging s add 3s in total. MovePiece and
        /// HandicapPiece later subtract from that same total.
        /// </summary>
        public void InitPieceScore()
        {
            piecePlayerScore = 0;
            pieceAIScore = 0;

            foreach (VirtualPiece piece in PieceIter())
            {
                PieceScp.CAMP pieceCamp = piece.camp;
                PieceScp.ROLE pieceRole = piece.role;
                float pieceScore = CalPieceScore(pieceCamp, pieceRole);
                if (pieceCamp == campPlayer)
                {
                    piecePlayerScore += pieceScore;
                }
                else if (pieceCamp == campAI)
                {
                    pieceAIScore += pieceScore;
                }
            }
        }

        /// <summary>
        /// Recomputes both encampment scores from scratch, counting only FRONT pieces. A face-down
        /// piece adds its square's weight later, when RollPiece flips it.
        /// </summary>
        public void InitEncampmentScore()
        {
            encampmentPlayerScore = 0f;
            encampmentAIScore = 0f;
            foreach (VirtualPiece piece in PieceIter(PieceScp.STATUS.FRONT))
            {
                int row = (int)piece.rowCol.x;
                int col = (int)piece.rowCol.y;
                PieceScp.CAMP camp = piece.camp;
                PieceScp.ROLE role = piece.role;
                float encampmentScore = GetEncampmentScore(row, col, role);
                if (camp == campPlayer)
                {
                    encampmentPlayerScore += encampmentScore;
                }
                else if (camp == campAI)
                {
                    encampmentAIScore += encampmentScore;
                }
            }
        }

        // 获取某种棋子的总数
        public int GetPieceTotleNum(PieceScp.CAMP camp, PieceScp.ROLE role)
        {
            // Reads the starting totals that ChangePiece may have adjusted. A camp or role missing
            // from the dictionary throws KeyNotFoundException.
            return pieceTotleNum[camp][role];
        }

        // 获取背面子的个数
        public int GetPieceBackNum()
        {
            // Scans the whole board on every call and counts face-down pieces of both camps.
            // HasBackPiece is the cheaper choice when only presence matters.
            int cnt = 0;
            foreach (VirtualPiece piece in PieceIter(PieceScp.STATUS.BACK))
            {
                cnt++;
            }
            return cnt;
        }

        // 获取营地分
        public float GetEncampmentScore(int row, int col, PieceScp.ROLE role)
        {
            // Looks up the square's weight and, for ZHADAN only, raises it by 10% on XINGYIN or
            // KONG squares: a weight of 4.0 becomes 4.4. Every other role gets the table value
            // unchanged. row and col must be within the board, or the array index throws.
            float encampmentScore = VirtualChessBoard.encampmentScore[row, col];
            ChessBoardScp.ENCAMPMENT encampment = ChessBoardScp.GetEncampment(row, col);
            if (role == PieceScp.ROLE.ZHADAN)
            {
                if (encampment == ChessBoardScp.ENCAMPMENT.XINGYIN || encampment == ChessBoardScp.ENCAMPMENT.KONG)
                {
                    encampmentScore = encampmentScore * 1.1f;
                }
            }
            return encampmentScore;
        }

        // 计算棋子分
        public float CalPieceScore(PieceScp.CAMP camp, PieceScp.ROLE role)
        {
            // For ZHADAN and GONGBING the score is an average over num consecutive baseScore
            // entries, each plus 0.1. The entries start at a fixed ROLE index, and num is the
            // current on-board count capped at 2 or 3. With two ZHADAN on board the result is
            // ((baseScore[(ROLE)6] + 0.1) + (baseScore[(ROLE)7] + 0.1)) / 2. Every other role
            // returns its baseScore directly, whatever the count.
            float pieceScore;
            if (role == PieceScp.ROLE.ZHADAN || role == PieceScp.ROLE.GONGBING)
            {
                pieceScore = 0f;
                int num = GetPieceNum(camp, role);

                switch (role)
                {
                    case PieceScp.ROLE.ZHADAN:
                        // The caps keep idx + i at most 7 for ZHADAN and 11 for GONGBING, even
                        // when ChangePiece has raised a count above the usual number.
                        num = Math.Min(num, 2);
                        break;
                    case PieceScp.ROLE.GONGBING:
                        num = Math.Min(num, 3);
                        break;
                    case PieceScp.ROLE.DILEI:
                        num = Math.Min(num, 3);
                        break;
                    default:
                        break;
                }

                // With no pieces of the role on board the score stays 0, and the division below is
                // skipped.
                if (num > 0)
                {
                    // Both roles that reach this point overwrite (int)role in the switch, so the
                    // starting index comes only from the switch.
                    int idx = (int)role;
                    switch (role)
                    {
                        case PieceScp.ROLE.ZHADAN:
                            idx = 6;
                            break;
                        case PieceScp.ROLE.GONGBING:
                            idx = 9;
                            break;
                        default:
                            break;
                    }
                    for (int i = 0; i < num; i++)
                    {
                        pieceScore += VirtualPiece.baseScore[(PieceScp.ROLE)(idx + i)] + 0.1f;
                    }
                    pieceScore /= num;
                }
            }
            else
            {
                pieceScore = VirtualPiece.baseScore[role];
            }
            return pieceScore;
        }

        /// <summary>
        /// Enqueues the encoded action and drops the oldest one once the queue holds more than
        /// pieceActionQueueLen, so after the 13th call it holds 12 again. Within this class only
        /// ChangePiece calls it, so MovePiece steps reach the queue only if a caller records them.
        /// </summary>
        public void RecordPieceAction(PieceAction pieceAction)
        {
            string pieceActionStr = pieceAction.Encode();
            pieceActionQueue.Enqueue(pieceActionStr);
            if (pieceActionQueue.Count > pieceActionQueueLen)
            {
                pieceActionQueue.Dequeue();
            }
        }

        /// <summary>
        /// Counts exact string matches in the recent-action queue. EvaluatePieceAction treats a
        /// count of 2 as a repeat and 3 or more as a move to discard.
        /// </summary>
        public int GetPieceActionCount(PieceAction pieceAction)
        {
            string pieceActionStr = pieceAction.Encode();
            int cnt = 0;
            foreach (string oldPieceActionStr in pieceActionQueue)
            {
                if (oldPieceActionStr.Equals(pieceActionStr))
                {
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Swaps in a new empty queue rather than clearing the old one, so any code still holding
        /// the old queue object keeps its entries.
        /// </summary>
        public void ClearPieceActionQueue()
        {
            pieceActionQueue = new Queue<string>(pieceActionQueueLen);
        }

        // 根据棋盘创建虚拟棋盘
        public static VirtualChessBoard Create(ChessBoardScp chessBoard)
        {
            // Builds the search board from the live ChessBoardScp. Each occupied square's PieceScp
            // component is converted with VirtualPiece.Create and counted, then the scores are
            // computed and the counters copied. Undo stacks and the recent-action queue start
            // empty.
            VirtualChessBoard virtualChessBoard = new VirtualChessBoard();
            virtualChessBoard.campPlayer = chessBoard.campPlayer;
            virtualChessBoard.campAI = chessBoard.campAI;
            // Every cell is written, null ones included, so this board matches the live one square
            // for square.
            for (int row = 0; row < rowNum; row++)
            {
                for (int col = 0; col < colNum; col++)
                {
                    Transform pieceTf = chessBoard.GetPiece(row, col);
                    if (pieceTf != null)
                    {
                        PieceScp piece = pieceTf.GetComponent<PieceScp>();
                        VirtualPiece virtualPiece = VirtualPiece.Create(piece);
                        virtualChessBoard.SetPiece(virtualPiece, row, col);
                        PieceScp.CAMP camp = virtualPiece.camp;
                        PieceScp.ROLE role = virtualPiece.role;
                        virtualChessBoard.pieceNum[camp][role] += 1;
                    }
                    else
                    {
                        virtualChessBoard.SetPiece(null, row, col);
                    }
                }
            }
            // Scores are computed after the whole board has been counted, for the same reason as
            // in the string constructor.
            virtualChessBoard.InitPieceScore();
            virtualChessBoard.InitEncampmentScore();
            virtualChessBoard.bianshengCntRed = chessBoard.bianshengCntRed;
            virtualChessBoard.bianshengCntBlue = chessBoard.bianshengCntBlue;
            virtualChessBoard.rangziCntRed = chessBoard.rangziCntRed;
            virtualChessBoard.rangziCntBlue = chessBoard.rangziCntBlue;
            virtualChessBoard.undoCntPlayer = chessBoard.undoCntPlayer;
            return virtualChessBoard;
        }

        /// <summary>
        /// Makes an independent board. Each piece is duplicated with VirtualPiece.Copy, counts,
        /// totals and the recent-action queue are rebuilt, and scores are recomputed. The undo
        /// stacks are not carried over, so CanBackPiece on the copy is false until the copy takes
        /// its own steps, and nothing done before copying can be undone there.
        /// </summary>
        public VirtualChessBoard Copy()
        {
            VirtualChessBoard virtualChessBoard = new VirtualChessBoard();
            virtualChessBoard.campPlayer = campPlayer;
            virtualChessBoard.campAI = campAI;
            for (int row = 0; row < rowNum; row++)
            {
                for (int col = 0; col < colNum; col++)
                {
                    VirtualPiece virtualPiece = pieces[row, col];
                    if (virtualPiece != null)
                    {
                        virtualChessBoard.SetPiece(virtualPiece.Copy(), row, col);
                        PieceScp.CAMP camp = virtualPiece.camp;
                        PieceScp.ROLE role = virtualPiece.role;
                        virtualChessBoard.pieceNum[camp][role] += 1;
                    }
                    else
                    {
                        virtualChessBoard.SetPiece(null, row, col);
                    }
                }
            }
            // Totals are copied over the constructor defaults because ChangePiece may have changed
            // them on this board.
            foreach (PieceScp.CAMP campKey in pieceTotleNum.Keys)
            {
                foreach (PieceScp.ROLE roleKey in pieceTotleNum[campKey].Keys)
                {
                    virtualChessBoard.pieceTotleNum[campKey][roleKey] = pieceTotleNum[campKey][roleKey];
                }
            }
            // Recent actions are copied in queue order, so repeat counts on the copy match this
            // board's.
            foreach (string pieceActionStr in pieceActionQueue)
            {
                virtualChessBoard.pieceActionQueue.Enqueue(pieceActionStr);
            }

            virtualChessBoard.InitPieceScore();
            virtualChessBoard.InitEncampmentScore();
            virtualChessBoard.bianshengCntRed = bianshengCntRed;
            virtualChessBoard.bianshengCntBlue = bianshengCntBlue;
            virtualChessBoard.rangziCntRed = rangziCntRed;
            virtualChessBoard.rangziCntBlue = rangziCntBlue;
            virtualChessBoard.undoCntPlayer = undoCntPlayer;
            return virtualChessBoard;
        }

        /// <summary>
        /// Lazily yields non-null pieces in row-major order, starting at row 0. The overloads below
        /// do the same with an extra filter on camp, status or both.
        /// </summary>
        public IEnumerable<VirtualPiece> PieceIter()
        {
            VirtualPiece[,] array2D = pieces;
            int lengthRow = array2D.GetLength(0);
            int lengthCol = array2D.GetLength(1);
            for (int row = 0; row < lengthRow; row += 1)
            {
                for (int col = 0; col < lengthCol; col += 1)
                {
                    VirtualPiece piece = array2D[row, col];
                    if (piece != null)
                    {
                        yield return piece;
                    }
                }
            }
        }

        public IEnumerable<VirtualPiece> PieceIter(PieceScp.CAMP camp)
        {
            VirtualPiece[,] array2D = pieces;
            int lengthRow = array2D.GetLength(0);
            int lengthCol = array2D.GetLength(1);
            for (int row = 0; row < lengthRow; row += 1)
            {
                for (int col = 0; col < lengthCol; col += 1)
                {
                    VirtualPiece piece = array2D[row, col];
                    if (piece != null && piece.camp == camp)
                    {
                        yield return piece;
                    }
                }
            }
        }

        public IEnumerable<VirtualPiece> PieceIter(PieceScp.STATUS status)
        {
            VirtualPiece[,] array2D = pieces;
            int lengthRow = array2D.GetLength(0);
            int lengthCol = array2D.GetLength(1);
            for (int row = 0; row < lengthRow; row += 1)
            {
                for (int col = 0; col < lengthCol; col += 1)
                {
                    VirtualPiece piece = array2D[row, col];
                    if (piece != null && piece.status == status)
                    {
                        yield return piece;
                    }
                }
            }
        }

        /// <summary>
        /// Enumeration reads the live array as it goes, so a loop body that moves pieces changes
        /// what the later squares yield.
        /// </summary>
        public IEnumerable<VirtualPiece> PieceIter(PieceScp.CAMP camp, PieceScp.STATUS status)
        {
            VirtualPiece[,] array2D = pieces;
            int lengthRow = array2D.GetLength(0);
            int lengthCol = array2D.GetLength(1);
            for (int row = 0; row < lengthRow; row += 1)
            {
                for (int col = 0; col < lengthCol; col += 1)
                {
                    VirtualPiece piece = array2D[row, col];
                    if (piece != null && piece.camp == camp && piece.status == status)
                    {
                        yield return piece;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the cell only. pieceNum, the scores and the piece's own rowCol are left alone,
        /// which is why Create and Copy count each piece themselves right after calling it.
        /// </summary>
        public void SetPiece(VirtualPiece piece, int row, int col)
        {
            pieces[row, col] = piece;
        }

        /// <summary>
        /// Records a step that changes nothing on the board. A pass still pushes one score snapshot
        /// and one NONE record, so a single BackPice removes it like any other step.
        /// </summary>
        public void NonePiece()
        {
            // 每步之后记录分值
            scorePiecePlayerStack.Push(piecePlayerScore);
            scorePieceAIStack.Push(pieceAIScore);
            scoreEncampPlayerStack.Push(encampmentPlayerScore);
            scoreEncampAIStack.Push(encampmentAIScore);
            // 每步之后记录棋子状态
            PieceAction pieceAction = new PieceAction();
            pieceAction.id = PieceAction.ID.NONE;
            stepStack.Push(pieceAction);
        }

        /// <summary>
        /// Flips the piece at (row, col) with VirtualPiece.Roll and adds its square's encampment
        /// weight to its camp, reading the camp and role after the flip. Piece scores stay the same
        /// because InitPieceScore already counts face-down pieces. The square must hold a piece.
        /// BackPice reverses the flip with RollBack and restores the scores from the snapshot.
        /// </summary>
        public void RollPiece(int row, int col)
        {
            // 每步之后记录分值
            scorePiecePlayerStack.Push(piecePlayerScore);
            scorePieceAIStack.Push(pieceAIScore);
            scoreEncampPlayerStack.Push(encampmentPlayerScore);
            scoreEncampAIStack.Push(encampmentAIScore);

            VirtualPiece pieceRoll = pieces[row, col];
            pieceRoll.Roll();
            PieceScp.CAMP camp = pieceRoll.camp;
            float encampmentScore = GetEncampmentScore(row, col, pieceRoll.role);
            if (camp == campPlayer)
            {
                encampmentPlayerScore += encampmentScore;
            }
            else if (camp == campAI)
            {
                encampmentAIScore += encampmentScore;
            }

            // 每步之后记录棋子状态
            PieceAction pieceAction = new PieceAction();
            pieceAction.id = PieceAction.ID.ROLL;
            pieceAction.roll = new Vector2(row, col);
            stepStack.Push(pieceAction);
        }

        /// <summary>
        /// Applies a move without checking it; legality comes from SearchRoute when move lists are
        /// built. If the target holds a piece and the roles match or either piece is ZHADAN, both
        /// pieces leave the board. Otherwise any target piece is taken and the mover lands there.
        /// Scores change by delta, and the step is logged as two records so BackPice can rebuild
        /// what was removed.
        /// </summary>
        public void MovePiece(int rowFrom, int colFrom, int rowTo, int colTo)
        {
            // 每步之后记录分值
            scorePiecePlayerStack.Push(piecePlayerScore);
            scorePieceAIStack.Push(pieceAIScore);
            scoreEncampPlayerStack.Push(encampmentPlayerScore);
            scoreEncampAIStack.Push(encampmentAIScore);

            // The origin must hold a piece; the target may be empty.
            VirtualPiece pieceFrom = pieces[rowFrom, colFrom];
            VirtualPiece pieceTo = pieces[rowTo, colTo];
            bool isPieceToRemove = false;
            if (pieceTo != null)
            {
                // 如果是同类型或 1 个是 zhadan 的话直接移除
                if (pieceFrom.role == pieceTo.role || pieceFrom.role == PieceScp.ROLE.ZHADAN || pieceTo.role == PieceScp.ROLE.ZHADAN)
                {
                    isPieceToRemove = true;
                }
            }

            // Both pieces go. The target's record is pushed first and the mover's second, so
            // BackPice pops the mover's REMOVE first and then the target's.
            if (isPieceToRemove)
            {
                // 每步之后记录棋子状态
                PieceAction pieceActionTo = new PieceAction();
                pieceActionTo.id = PieceAction.ID.REMOVE;
                pieceActionTo.remove = new Vector2(rowTo, colTo);
                pieceActionTo.camp = pieceTo.camp;
                pieceActionTo.role = pieceTo.role;
                pieceActionTo.status = pieceTo.status;
                stepStack.Push(pieceActionTo);

                pieces[rowTo, colTo] = null;
                // pieceToScoreDelta is the drop in the role's total contribution. Before the
                // removal n pieces added n·old; after it, n−1 pieces add (n−1)·new. The difference
                // is n·old − (n−1)·new = old + (n−1)(old − new). With n = 2, old = 5 and new = 4
                // that gives 5 + 1·1 = 6, which equals 10 − 4. For a flat-scored role old equals
                // new, so the delta is just old.
                int pieceToNumOld = pieceNum[pieceTo.camp][pieceTo.role];
                float pieceToScoreOld = CalPieceScore(pieceTo.camp, pieceTo.role);
                pieceNum[pieceTo.camp][pieceTo.role] = pieceToNumOld - 1;
                float pieceToScoreNew = CalPieceScore(pieceTo.camp, pieceTo.role);
                float pieceToScoreDelta = pieceToScoreOld + (pieceToNumOld - 1) * (pieceToScoreOld - pieceToScoreNew);
                // The removed piece's square weight leaves its camp's encampment score along with
                // it.
                float encampmentScoreTo = GetEncampmentScore(rowTo, colTo, pieceTo.role);

                if (pieceTo.camp == campPlayer)
                {
                    piecePlayerScore -= pieceToScoreDelta;
                    encampmentPlayerScore -= encampmentScoreTo;
                }
                else if (pieceTo.camp == campAI)
                {
                    pieceAIScore -= pieceToScoreDelta;
                    encampmentAIScore -= encampmentScoreTo;
                }

                // 每步之后记录棋子状态
                PieceAction pieceActionFrom = new PieceAction();
                pieceActionFrom.id = PieceAction.ID.REMOVE;
                pieceActionFrom.remove = new Vector2(rowFrom, colFrom);
                pieceActionFrom.camp = pieceFrom.camp;
                pieceActionFrom.role = pieceFrom.role;
                pieceActionFrom.status = pieceFrom.status;
                stepStack.Push(pieceActionFrom);

                // Same counting and scoring as for the target, now applied to the mover's own role
                // and square.
                pieces[rowFrom, colFrom] = null;
                int pieceFromNumOld = pieceNum[pieceFrom.camp][pieceFrom.role];
                float pieceFromScoreOld = CalPieceScore(pieceFrom.camp, pieceFrom.role);
                pieceNum[pieceFrom.camp][pieceFrom.role] = pieceFromNumOld - 1;
                float pieceFromScoreNew = CalPieceScore(pieceFrom.camp, pieceFrom.role);
                float pieceFromScoreDelta = pieceFromScoreOld + (pieceFromNumOld - 1) * (pieceFromScoreOld - pieceFromScoreNew);
                float encampmentScoreFrom = GetEncampmentScore(rowFrom, colFrom, pieceFrom.role);

                if (pieceFrom.camp == campPlayer)
                {
                    piecePlayerScore -= pieceFromScoreDelta;
                    encampmentPlayerScore -= encampmentScoreFrom;
                }
                else if (pieceFrom.camp == campAI)
                {
                    pieceAIScore -= pieceFromScoreDelta;
                    encampmentAIScore -= encampmentScoreFrom;
                }
            }
            else
            {
                // 每步之后记录棋子状态
                PieceAction pieceActionTo = new PieceAction();
                // An empty target still gets a NONE record pushed before the MOVE. That way
                // BackPice, after popping a MOVE, always has a second record to pop.
                if (pieceTo == null)
                {
                    pieceActionTo.id = PieceAction.ID.NONE;
                }
                else
                {
                    pieceActionTo.id = PieceAction.ID.REMOVE;
                    pieceActionTo.remove = new Vector2(rowTo, colTo);
                    pieceActionTo.camp = pieceTo.camp;
                    pieceActionTo.role = pieceTo.role;
                    pieceActionTo.status = pieceTo.status;

                    // A taken target is counted out, and its piece and encampment scores are
                    // removed with the same delta formula as above. The mover's count is
                    // untouched.
                    int pieceToNumOld = pieceNum[pieceTo.camp][pieceTo.role];
                    float pieceToScoreOld = CalPieceScore(pieceTo.camp, pieceTo.role);
                    pieceNum[pieceTo.camp][pieceTo.role] = pieceToNumOld - 1;
                    float pieceToScoreNew = CalPieceScore(pieceTo.camp, pieceTo.role);
                    float pieceToScoreDelta = pieceToScoreOld + (pieceToNumOld - 1) * (pieceToScoreOld - pieceToScoreNew);
                    float encampmentScoreTo = GetEncampmentScore(rowTo, colTo, pieceTo.role);

                    if (pieceTo.camp == campPlayer)
                    {
                        piecePlayerScore -= pieceToScoreDelta;
                        encampmentPlayerScore -= encampmentScoreTo;
                    }
                    else if (pieceTo.camp == campAI)
                    {
                        pieceAIScore -= pieceToScoreDelta;
                        encampmentAIScore -= encampmentScoreTo;
                    }
                }
                stepStack.Push(pieceActionTo);

                pieces[rowTo, colTo] = null;
                // The mover's encampment score changes by its weight at the target minus its
                // weight at the origin. The code subtracts (from − to), so moving from a 0.1
                // square to a 4.0 square adds 3.9.
                float encampmentScoreFrom = GetEncampmentScore(rowFrom, colFrom, pieceFrom.role);
                float encampmentScoreToReal = GetEncampmentScore(rowTo, colTo, pieceFrom.role);
                float encampmentScoreDelta = encampmentScoreFrom - encampmentScoreToReal;
                if (pieceFrom.camp == campPlayer)
                {
                    encampmentPlayerScore -= encampmentScoreDelta;
                }
                else if (pieceFrom.camp == campAI)
                {
                    encampmentAIScore -= encampmentScoreDelta;
                }

                // 每步之后记录棋子状态
                PieceAction pieceActionFrom = new PieceAction();
                pieceActionFrom.id = PieceAction.ID.MOVE;
                pieceActionFrom.move = new Vector4(rowFrom, colFrom, rowTo, colTo);
                stepStack.Push(pieceActionFrom);

                // pieceFrom.Move is given the target before the cells change. BackPice later calls
                // Move with the origin to reverse it.
                pieceFrom.Move(rowTo, colTo);
                pieces[rowFrom, colFrom] = null;
                pieces[rowTo, colTo] = pieceFrom;
            }
        }

        // 选择棋子回合换棋
        public void ChangePiece(VirtualPiece pieceOld, VirtualPiece pieceNew)
        {
            // 每步之后记录分值
            scorePiecePlayerStack.Push(piecePlayerScore);
            scorePieceAIStack.Push(pieceAIScore);
            scoreEncampPlayerStack.Push(encampmentPlayerScore);
            scoreEncampAIStack.Push(encampmentAIScore);

            int rowOld = (int)pieceOld.rowCol.x;
            int colOld = (int)pieceOld.rowCol.y;
            int rowNew = (int)pieceNew.rowCol.x;
            int colNew = (int)pieceNew.rowCol.y;
            PieceScp.CAMP campOld = pieceOld.camp;
            PieceScp.CAMP campNew = pieceNew.camp;
            PieceScp.ROLE roleOld = pieceOld.role;
            PieceScp.ROLE roleNew = pieceNew.role;

            // 维护棋子
            pieceNew.rowCol = pieceOld.rowCol;
            pieces[rowOld, colOld] = pieceNew;

            // 维护棋子数量
            pieceTotleNum[campOld][roleOld] -= 1;
            pieceTotleNum[campNew][roleNew] += 1;

            pieceNum[campOld][roleOld] -= 1;
            pieceNum[campNew][roleNew] += 1;

            // 重算子力分值
            InitPieceScore();
            InitEncampmentScore();

            // 每步之后记录棋子状态
            PieceAction pieceAction = new PieceAction();
            pieceAction.id = PieceAction.ID.ROLLANDCHANGE;
            pieceAction.roll = new Vector2(rowOld, colOld);
            pieceAction.camp = campOld;
            pieceAction.role = roleOld;
            RecordPieceAction(pieceAction);
            // The record is pushed after the scores were snapshotted at the start, so one BackPice
            // undoes both.
            stepStack.Push(pieceAction);
        }

        /// <summary>
        /// Sends a stored action to the matching step method. Only NONE, ROLL and MOVE do anything.
        /// REMOVE, ROLLANDCHANGE and any other ID push nothing, so a caller must not follow them
        /// with BackPice, which would undo an earlier step instead.
        /// </summary>
        public void ActionPiece(PieceAction pieceAction)
        {
            switch (pieceAction.id)
            {
                case PieceAction.ID.NONE:
                    NonePiece();
                    break;
                case PieceAction.ID.ROLL:
                    {
                        int row = (int)pieceAction.roll.x;
                        int col = (int)pieceAction.roll.y;
                        RollPiece(row, col);
                        break;
                    }
                case PieceAction.ID.MOVE:
                    {
                        int rowFrom = (int)pieceAction.move.x;
                        int colFrom = (int)pieceAction.move.y;
                        int rowTo = (int)pieceAction.move.z;
                        int colTo = (int)pieceAction.move.w;
                        MovePiece(rowFrom, colFrom, rowTo, colTo);
                        break;
                    }
                case PieceAction.ID.REMOVE:
                    {
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// True while any step is logged. It checks only stepStack, which the step methods keep in
        /// line with the score stacks.
        /// </summary>
        public bool CanBackPiece()
        {
            return stepStack.Count > 0;
        }

        /// <summary>
        /// Undoes the most recent step. The four scores come straight from their snapshots, so the
        /// cases below only rebuild pieces and counts. MOVE and REMOVE records were pushed in
        /// pairs, so those cases pop one more record. With an empty log it does nothing.
        /// </summary>
        public void BackPice()
        {
            if (stepStack.Count > 0)
            {
                // 分值还原思路，1. 采用分值栈，维护每次的分值变化，但是 undo 较复杂（8 种情况）；2.直接类比棋子还原
                piecePlayerScore = scorePiecePlayerStack.Pop();
                pieceAIScore = scorePieceAIStack.Pop();
                encampmentPlayerScore = scoreEncampPlayerStack.Pop();
                encampmentAIScore = scoreEncampAIStack.Pop();

                // 步骤还原
                PieceAction pieceAction = stepStack.Pop();

                switch (pieceAction.id)
                {
                    case PieceAction.ID.NONE:
                        {
                            break;
                        }
                    // The flipped piece is still on this square, because any later step that could
                    // have moved it has already been undone.
                    case PieceAction.ID.ROLL:
                        {
                            int row = (int)pieceAction.roll.x;
                            int col = (int)pieceAction.roll.y;
                            VirtualPiece pieceRoll = pieces[row, col];
                            pieceRoll.RollBack();
                            break;
                        }
                    // This undoes a role swap: the piece at this square goes back to the camp and
                    // role saved in the action, always with BACK status. The role counts are adjusted
                    // in the opposite direction of ChangePiece. Scores were already restored from
                    // the stacks above.
                    case PieceAction.ID.ROLLANDCHANGE:
                        {
                            int row = (int)pieceAction.roll.x;
                            int col = (int)pieceAction.roll.y;
                            VirtualPiece pieceChange = pieces[row, col];
                            PieceScp.ROLE roleOld = pieceChange.role;
                            PieceScp.ROLE roleNew = pieceAction.role;
                            VirtualPiece pieceNew = new VirtualPiece(pieceAction.camp, roleNew, PieceScp.STATUS.BACK, pieceChange.rowCol);
                            PieceScp.CAMP campOld = pieceChange.camp;
                            PieceScp.CAMP campNew = pieceNew.camp;
                            pieces[row, col] = pieceNew;

                            // 维护棋子数量
                            pieceTotleNum[campOld][roleOld] -= 1;
                            pieceTotleNum[campNew][roleNew] += 1;

                            pieceNum[campOld][roleOld] -= 1;
                            pieceNum[campNew][roleNew] += 1;

                            break;
                        }
                    // The mover goes back from the target to the origin, then the record beneath
                    // the MOVE is popped. A REMOVE there means a piece was taken on the target: it
                    // is rebuilt as a new object from the saved camp, role and status and counted
                    // back in. A NONE there needs nothing more.
                    case PieceAction.ID.MOVE:
                        {
                            int rowFrom = (int)pieceAction.move.x;
                            int colFrom = (int)pieceAction.move.y;
                            int rowTo = (int)pieceAction.move.z;
                            int colTo = (int)pieceAction.move.w;
                            VirtualPiece piece = pieces[rowTo, colTo];
                            piece.Move(rowFrom, colFrom);
                            pieces[rowFrom, colFrom] = piece;
                            pieces[rowTo, colTo] = null;

                            PieceAction pieceActionTo = stepStack.Pop();
                            if (pieceActionTo.id == PieceAction.ID.REMOVE)
                            {
                                VirtualPiece virtualPiece = new VirtualPiece(pieceActionTo.camp, pieceActionTo.role, pieceActionTo.status, new Vector2(rowTo, colTo));
                                pieces[rowTo, colTo] = virtualPiece;
                                pieceNum[virtualPiece.camp][virtualPiece.role] += 1;
                            }

                            break;
                        }
                    // This is the both-removed case. The top record is the mover's and is rebuilt
                    // on its origin; the record beneath is the target's and is rebuilt on its own
                    // square. Both are new VirtualPiece objects built from the saved fields, and
                    // both counts are restored.
                    case PieceAction.ID.REMOVE:
                        {
                            int rowFrom = (int)pieceAction.remove.x;
                            int colFrom = (int)pieceAction.remove.y;
                            VirtualPiece virtualPiece = new VirtualPiece(pieceAction.camp, pieceAction.role, pieceAction.status, new Vector2(rowFrom, colFrom));
                            pieces[rowFrom, colFrom] = virtualPiece;
                            pieceNum[virtualPiece.camp][virtualPiece.role] += 1;

                            PieceAction pieceActionFrom = stepStack.Pop();
                            int rowTo = (int)pieceActionFrom.remove.x;
                            int colTo = (int)pieceActionFrom.remove.y;
                            VirtualPiece virtualPieceFrom = new VirtualPiece(pieceActionFrom.camp, pieceActionFrom.role, pieceActionFrom.status, new Vector2(rowTo, colTo));
                            pieces[rowTo, colTo] = virtualPieceFrom;
                            pieceNum[virtualPieceFrom.camp][virtualPieceFrom.role] += 1;

                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Removes the piece at (row, col), if any, updating its count and both scores with the
        /// same delta as MovePiece. It pushes no snapshot or record, so BackPice cannot undo it,
        /// and a BackPice right after it undoes an earlier step.
        /// </summary>
        public void HandicapPiece(int row, int col)
        {
            VirtualPiece pieceRemove = pieces[row, col];
            if (pieceRemove != null)
            {
                pieces[row, col] = null;
                int pieceNumRemoveOld = pieceNum[pieceRemove.camp][pieceRemove.role];
                float pieceRemoveScoreOld = CalPieceScore(pieceRemove.camp, pieceRemove.role);
                pieceNum[pieceRemove.camp][pieceRemove.role] -= 1;
                float pieceRemoveScoreNew = CalPieceScore(pieceRemove.camp, pieceRemove.role);
                float pieceRemoveScoreDelta = pieceRemoveScoreOld + (pieceNumRemoveOld - 1) * (pieceRemoveScoreOld - pieceRemoveScoreNew);
                float encampmentScoreRemove = GetEncampmentScore(row, col, pieceRemove.role);
                if (pieceRemove.camp == campPlayer)
                {
                    piecePlayerScore -= pieceRemoveScoreDelta;
                    encampmentPlayerScore -= encampmentScoreRemove;
                }
                else if (pieceRemove.camp == campAI)
                {
                    pieceAIScore -= pieceRemoveScoreDelta;
                    encampmentAIScore -= encampmentScoreRemove;
                }
            }
        }

        // 获取某种棋子的个数
        public int GetPieceNum(PieceScp.CAMP camp, PieceScp.ROLE role)
        {
            // Current on-board count. CalPieceScore reads it, so the averaged role scores always
            // follow the live counts.
            return pieceNum[camp][role];
        }

        /// <summary>
        /// PVS 算法
        /// </summary>
        /// <param name="camp">当前阵营</param>
        /// <param name="deepth">递归深度</param>
        /// <param name="maxDeepth">最大递归深度（剪枝条件1）</param>
        /// <param name="alpha">最大值下界</param>
        /// <param name="beta">最小值上界</param>
        /// <param name="isOwn">是否为当前阵营</param>
        public PieceAction PVS(PieceScp.CAMP camp, int deepth, int maxDeepth, float alpha, float beta, bool isOwn, DateTime endTime)
        {
            // Negamax with a narrow-window re-search. Until some action raises alpha, each action
            // is searched with the full (−beta, −alpha) window; after that, with (−alpha − 1,
            // −alpha) first. ExchangeEScore is applied to each child result before its scores are
            // copied onto the action. Leaves, and positions with no actions, return
            // EvaluateSituation(campOwn) as eScoreOwn with eScoreOther set to 0.
            PieceScp.CAMP campOwn = camp;
            PieceScp.CAMP campOther = campOwn == PieceScp.CAMP.RED ? PieceScp.CAMP.BLUE : PieceScp.CAMP.RED;

            // 终止或无动作
            PieceAction pieceActionReturn = new PieceAction();
            pieceActionReturn.id = PieceAction.ID.NONE;
            if (deepth >= maxDeepth)
            {
                pieceActionReturn.eScoreOwn = EvaluateSituation(campOwn);
                pieceActionReturn.eScoreOther = 0;
                return pieceActionReturn;
            }
            // isOwn decides whose actions are generated. The camp passed down the recursion never
            // changes; only isOwn flips at each level.
            List<PieceAction> pieceActionList = GenPieceAction(isOwn ? campOwn : campOther);
            if (pieceActionList.Count <= 0)
            {
                pieceActionReturn.eScoreOwn = EvaluateSituation(campOwn);
                pieceActionReturn.eScoreOther = 0;
                return pieceActionReturn;
            }

            bool isFoundPV = false;
            // Counts the root actions actually tried, for the log line after the loop.
            int pieceActionUsageLocal = 0;
            foreach (PieceAction pieceAction in pieceActionList)
            {
                if (deepth == 0)
                {
                    pieceActionUsageLocal += 1;
                }

                // A flip is searched as a pass. The action is relabelled NONE before ActionPiece,
                // so the board is not changed and only a NONE step is pushed.
                if (pieceAction.id == PieceAction.ID.ROLL)
                {
                    pieceAction.id = PieceAction.ID.NONE;
                }
                ActionPiece(pieceAction);
                PieceAction pieceActionOther;
                if (isFoundPV)
                {
                    // 先 PVS 的 PV 算法探路
                    pieceActionOther = PVS(camp, deepth + 1, maxDeepth, -alpha - 1, -alpha, !isOwn, endTime);
                    pieceActionOther.ExchangeEScore();
                    pieceAction.eScoreOwn = pieceActionOther.eScoreOwn;
                    pieceAction.eScoreOther = pieceActionOther.eScoreOther;
                    float eScore = pieceAction.GetEScore();
                    // Only a narrow-window score strictly between alpha and beta triggers the
                    // full-window re-search. Outside that range, the bound from the narrow search
                    // is kept.
                    if (eScore > alpha && eScore < beta)
                    {
                        // 重新搜索
                        pieceActionOther = PVS(camp, deepth + 1, maxDeepth, -beta, -alpha, !isOwn, endTime);
                        pieceActionOther.ExchangeEScore();
                        pieceAction.eScoreOwn = pieceActionOther.eScoreOwn;
                        pieceAction.eScoreOther = pieceActionOther.eScoreOther;
                    }
                }
                else
                {
                    pieceActionOther = PVS(camp, deepth + 1, maxDeepth, -beta, -alpha, !isOwn, endTime);
                    pieceActionOther.ExchangeEScore();
                    pieceAction.eScoreOwn = pieceActionOther.eScoreOwn;
                    pieceAction.eScoreOther = pieceActionOther.eScoreOther;
                }
                // Undo before comparing, so the board is back at this node's position for the next
                // action.
                BackPice();

                // 剪枝
                float eScorePieceAction = pieceAction.GetEScore();
                // Fail-hard cutoff: the returned action carries beta itself rather than its own
                // score.
                if (eScorePieceAction >= beta)
                {
                    pieceActionReturn = pieceAction;
                    pieceActionReturn.eScoreOwn = beta;
                    pieceActionReturn.eScoreOther = 0;
                    return pieceActionReturn;
                }

                if (eScorePieceAction > alpha)
                {
                    alpha = eScorePieceAction;
                    pieceActionReturn = pieceAction;
                    isFoundPV = true;
                }

                // The deadline is checked after every action at every depth. A search that runs
                // late keeps the best action found so far at each level.
                if (endTime.Subtract(DateTime.Now).TotalMilliseconds <= 0)
                {
                    break;
                }
            }

            if (deepth == 0)
            {
                Debug.Log(string.Format("PieceAction: Total[{0}], Usage[{1}]", pieceActionList.Count, pieceActionUsageLocal));
            }

            // The returned score is alpha, which can still be the caller's bound if no action beat
            // it. In that case pieceActionReturn is still the NONE action built at the start.
            pieceActionReturn.eScoreOwn = alpha;
            pieceActionReturn.eScoreOther = 0;
            return pieceActionReturn;
        }

        /// <summary>
        /// Depth-limited minimax with alpha-beta. isOwn levels keep the highest GetEScore and the
        /// other levels the lowest, and the bounds are passed down without negation. The ply just
        /// before the limit uses GenKillPieceAction (captures plus a NONE), so the last layer looks
        /// only at takes. A non-null pieceActionList replaces generation for this call only;
        /// recursive calls generate their own lists.
        /// </summary>
        public PieceAction SearchBestStep(PieceScp.CAMP camp, int deepth, int maxDeepth, float alpha, float beta, 
            bool isOwn, DateTime endTime, List<PieceAction> pieceActionList = null)
        {
            // Counters are reset only at the root, so deeper calls leave them alone.
            if (deepth == 0)
            {
                pieceActionTotal = 0;
                pieceActionUsage = 0;
            }

            PieceScp.CAMP campOwn = camp;
            PieceScp.CAMP campOther = campOwn == PieceScp.CAMP.RED ? PieceScp.CAMP.BLUE : PieceScp.CAMP.RED;

            // 终止或无动作
            PieceAction pieceActionMax = new PieceAction();
            pieceActionMax.id = PieceAction.ID.NONE;
            // At the depth limit, or when there are no actions, the returned NONE action carries
            // EvaluateSituation as eScoreOwn.
            if (deepth >= maxDeepth)
            {
                pieceActionMax.eScoreOwn = EvaluateSituation(campOwn);
                pieceActionMax.eScoreOther = 0;
                return pieceActionMax;
            }
            if (pieceActionList == null)
            {
                if (deepth < maxDeepth - 1)
                {
                    pieceActionList = GenPieceAction(isOwn ? campOwn : campOther);
                }
                else
                {
                    pieceActionList = GenKillPieceAction(isOwn ? campOwn : campOther);
                }
            }
            if (pieceActionList.Count <= 0)
            {
                pieceActionMax.eScoreOwn = EvaluateSituation(campOwn);
                pieceActionMax.eScoreOther = 0;
                return pieceActionMax;
            }
            if (deepth == 0)
            {
                pieceActionTotal = pieceActionList.Count;
            }

            // MINIMAX（阿尔法贝塔剪枝）
            float eScoreOwnMax = isOwn ? float.MinValue : float.MaxValue;
            int pieceActionUsageLocal = 0;
            foreach (PieceAction pieceAction in pieceActionList)
            {
                if (deepth == 0)
                {
                    pieceActionUsageLocal += 1;
                }

                if (pieceAction.id == PieceAction.ID.ROLL)
                {
                    pieceAction.id = PieceAction.ID.NONE;
                }
                // A flip relabelled NONE above leaves the board as it is, so the recursion sees
                // the same position with the other side to act.
                ActionPiece(pieceAction);
                PieceAction pieceActionOther = SearchBestStep(camp, deepth + 1, maxDeepth, alpha, beta, 
                    !isOwn, endTime);
                pieceAction.eScoreOwn = pieceActionOther.eScoreOwn;
                pieceAction.eScoreOther = pieceActionOther.eScoreOther;
                BackPice();

                float eScorePieceAction = pieceAction.GetEScore();
                if (isOwn)
                {
                    if (eScorePieceAction > eScoreOwnMax)
                    {
                        eScoreOwnMax = eScorePieceAction;
                        pieceActionMax = pieceAction;
                    }
                    alpha = Mathf.Max(alpha, eScoreOwnMax);
                }
                else
                {
                    if (eScorePieceAction < eScoreOwnMax)
                    {
                        eScoreOwnMax = eScorePieceAction;
                        pieceActionMax = pieceAction;
                    }
                    beta = Mathf.Min(beta, eScoreOwnMax);
                }

                // Cutoff once the bounds cross; while they are equal, the loop continues.
                if (alpha > beta)
                {
                    break;
                }

                // The deadline stops only the root loop. Deeper levels run until their lists end
                // or a cutoff occurs.
                if (deepth == 0)
                {
                    if (endTime.Subtract(DateTime.Now).TotalMilliseconds <= 0)
                    {
                        break;
                    }
                }
            }

            if (deepth == 0)
            {
                pieceActionUsage = pieceActionUsageLocal;
            }

            if (deepth == 0)
            {
                Debug.Log(string.Format("PieceAction: Total[{0}], Usage[{1}]", pieceActionList.Count, pieceActionUsageLocal));
            }
            return pieceActionMax;
        }

        /// <summary>
        /// Same minimax as SearchBestStep, but when pieceActionParent is given each tried action is
        /// also added as its child, so the explored tree is kept for SearchNextStep. The action at
        /// depth maxDeepth − 1 is scored right after it is applied, so maxDeepth 4 plays four plies
        /// (depths 0–3). A level with no actions returns null.
        /// </summary>
        public PieceAction SearchBestStepTree(PieceScp.CAMP camp, int deepth, int maxDeepth, float alpha, float beta, 
            bool isOwn, DateTime endTime, PieceActionNode pieceActionParent = null, List<PieceAction> pieceActionList = null, bool debug = false)
        {
            if (deepth == 0)
            {
                pieceActionTotal = 0;
                pieceActionUsage = 0;
            }

            PieceScp.CAMP campOwn = camp;
            PieceScp.CAMP campOther = campOwn == PieceScp.CAMP.RED ? PieceScp.CAMP.BLUE : PieceScp.CAMP.RED;

            // 无动作
            PieceAction pieceActionMax = new PieceAction();
            pieceActionMax.id = PieceAction.ID.NONE;
            if (pieceActionList == null)
            {
                // Depth 0 always gets the full list, even with maxDeepth 1; deeper levels switch
                // to GenKillPieceAction on the last ply. With maxDeepth 3 that means full lists at
                // depths 0 and 1 and the capture list at depth 2.
                if (deepth == 0 || deepth < maxDeepth - 1)
                {
                    pieceActionList = GenPieceAction(isOwn ? campOwn : campOther);
                }
                else
                {
                    pieceActionList = GenKillPieceAction(isOwn ? campOwn : campOther);
                }
            }
            if (pieceActionList.Count <= 0)
            {
                return null;
            }
            if (deepth == 0)
            {
                pieceActionTotal = pieceActionList.Count;
            }

            // MINIMAX（阿尔法贝塔剪枝）
            float eScoreOwnMax = isOwn ? float.MinValue : float.MaxValue;
            foreach (PieceAction pieceAction in pieceActionList)
            {
                if (deepth == 0)
                {
                    pieceActionUsage += 1;
                }

                // Deeper results for this action attach under pieceActionChild. With no parent
                // node, nothing is recorded in a tree.
                PieceActionNode pieceActionChild = pieceActionParent != null ? pieceActionParent.AddChild(pieceAction) : null;

                bool isChanged = false; // ROLL被变换成了NONE
                if (pieceAction.id == PieceAction.ID.ROLL)
                {
                    isChanged = true;
                    pieceAction.id = PieceAction.ID.NONE;
                }
                ActionPiece(pieceAction);
                if (deepth >= maxDeepth - 1)
                {
                    pieceAction.eScoreOwn = EvaluateSituation(campOwn);
                    pieceAction.eScoreOther = 0;
                }
                else
                {
                    PieceAction pieceActionOther = SearchBestStepTree(camp, deepth + 1, maxDeepth, alpha, beta,
                        !isOwn, endTime, pieceActionChild, null, false);
                    // A level with no actions returns null, and this action is then scored on the
                    // position it produced.
                    if (pieceActionOther == null)
                    {
                        pieceAction.eScoreOwn = EvaluateSituation(campOwn);
                        pieceAction.eScoreOther = 0;
                    }
                    else
                    {
                        pieceAction.eScoreOwn = pieceActionOther.eScoreOwn;
                        pieceAction.eScoreOther = pieceActionOther.eScoreOther;
                    }
                }
                BackPice();
                // The ROLL ID is restored after the undo, so the caller's list and any tree node
                // built from this action see it as a ROLL again.
                if (isChanged)
                {
                    pieceAction.id = PieceAction.ID.ROLL;
                }

                float eScorePieceAction = pieceAction.GetEScore();
                if (isOwn)
                {
                    if (eScorePieceAction > eScoreOwnMax)
                    {
                        eScoreOwnMax = eScorePieceAction;
                        pieceActionMax = pieceAction;
                    }
                    alpha = Mathf.Max(alpha, eScoreOwnMax);
                }
                else
                {
                    if (eScorePieceAction < eScoreOwnMax)
                    {
                        eScoreOwnMax = eScorePieceAction;
                        pieceActionMax = pieceAction;
                    }
                    beta = Mathf.Min(beta, eScoreOwnMax);
                }

                // delta = 5 剪枝
                if (alpha > beta + 5)
                {
                    // The cutoff needs alpha to exceed beta by more than 5, so slightly crossed
                    // bounds keep searching. Alpha 12 with beta 8 continues; alpha 14 with beta 8
                    // stops.
                    break;
                }

                if (deepth == 0)
                {
                    if (endTime.Subtract(DateTime.Now).TotalMilliseconds <= 0)
                    {
                        break;
                    }
                }
            }
            return pieceActionMax;
        }

        /// <summary>
        /// Chooses the move to play from pieceActionList. It builds a 4-ply tree, then revisits
        /// each root child. Short branches compete on their own score. In full-depth branches, the
        /// parent of the last node is re-searched 3 plies from the other side, with a NONE sibling
        /// tried as an alternative. Bonuses apply for entering or leaving XINGYIN/KONG and for
        /// flipping. The board is replayed and undone in place, so it must be at the position the
        /// list was made for.
        /// </summary>
        public PieceAction SearchNextStep(PieceScp.CAMP camp, DateTime endTime, List<PieceAction> pieceActionList)
        {
            // An empty list returns a NONE action tagged with camp, without searching.
            if (pieceActionList.Count <= 0)
            {
                return new PieceAction { id = PieceAction.ID.NONE, camp = camp };
            }

            int searchNextStepDepth = 4;
            // A fresh tree on each call; the root's children are the first-ply actions.
            PieceActionTree pieceActionTree = new PieceActionTree();
            PieceActionNode root = pieceActionTree.nodeRoot;

            // At depth 0 this search stops at endTime, so root actions not reached by then never
            // get a child node.
            SearchBestStepTree(camp, 0, searchNextStepDepth, float.MinValue, float.MaxValue, true, endTime, root, pieceActionList, true);
            DateTime searchEndTime = DateTime.Now;

            PieceActionNode bestNode = null;

            // The refinement loop is limited to one second after the tree search ends.
            DateTime refineEndTime = searchEndTime.AddSeconds(1);
            float maxEScore = float.MinValue;
            List<PieceActionNode> rebackNodeList = new List<PieceActionNode>();
            // Every root child is requested, so each is visited in the order GetBestChildren
            // returns.
            foreach (PieceActionNode oldNode in root.GetBestChildren(root.children.Count))
            {
                #region 叶子分支
                List<PieceActionNode> deepestBranch = oldNode.GetBestBranch();
                int nodeSearched = deepestBranch.Count;
                // A branch shorter than the full depth has no deep node to re-check. The child
                // competes on its own score and skips the bonuses further on.
                if (nodeSearched < searchNextStepDepth)
                {
                    if (oldNode.pieceAction.GetEScore() > maxEScore)
                    {
                        bestNode = oldNode;
                        maxEScore = oldNode.pieceAction.GetEScore();
                    }
                    continue;
                }
                #endregion

                #region 最长分支
                // The node to re-search is the parent of the branch's last node. Its old children
                // are cleared so the new search can rebuild them.
                PieceActionNode bestNodeTmp = deepestBranch[nodeSearched - 1];
                bestNodeTmp = bestNodeTmp.parent;
                bestNodeTmp.ClearChildren();

                // 尝试自我提高，重新生成反杀树
                nodeSearched--;   // 除去自己
                int searchNextStepDepthBack = 3;
                float nodeEScore = bestNodeTmp.pieceAction.GetEScore();
                // Replays the branch's leading actions on the live board up to that node. With a
                // four-node branch, nodeSearched is now 3, so entries 0 and 1 are applied here and
                // the node's own action next. A matching loop further on undoes the two replays.
                for (int k = 0; k < nodeSearched - 1; k++)
                {
                    ActionPiece(deepestBranch[k].pieceAction);
                }
                ActionPiece(bestNodeTmp.pieceAction);
                DateTime endTimeBack1 = DateTime.Now.AddSeconds(1);
                // The re-search starts at depth 0 with a fresh one-second deadline, from the side
                // opposite the node's isOwn. The node's action is undone right after it.
                SearchBestStepTree(camp, 0, searchNextStepDepthBack, float.MinValue, float.MaxValue, !bestNodeTmp.isOwn,
                    endTimeBack1, bestNodeTmp);
                BackPice();
                // The node's score is read again after FeedSelf and compared with its score before
                // the re-search. A drop of more than 0.01 triggers the alternative below.
                bestNodeTmp.FeedSelf();
                float nodeEScoreBack = bestNodeTmp.pieceAction.GetEScore();
                if (nodeEScoreBack < nodeEScore - 0.01f)
                {
                    // The alternative is a NONE sibling under the same parent, searched the same
                    // way. If it also scores more than 0.01 below the original, UpdateBack is
                    // called on whichever of the two re-searched nodes scored higher, or on the
                    // NONE sibling on a tie.
                    PieceAction pieceActionBack = new PieceAction();
                    pieceActionBack.id = PieceAction.ID.NONE;
                    PieceActionNode pieceActionNodeBack = bestNodeTmp.parent.AddChild(pieceActionBack);
                    ActionPiece(pieceActionNodeBack.pieceAction);
                    DateTime endTimeBack2 = DateTime.Now.AddSeconds(1);
                    SearchBestStepTree(camp, 0, searchNextStepDepthBack, float.MinValue, float.MaxValue, !pieceActionNodeBack.isOwn,
                        endTimeBack2, pieceActionNodeBack);
                    BackPice();
                    pieceActionNodeBack.FeedSelf();
                    float nodeEScoreBack2 = pieceActionNodeBack.pieceAction.GetEScore();
                    if (nodeEScoreBack2 < nodeEScore - 0.01f)
                    {
                        if (nodeEScoreBack > nodeEScoreBack2)
                        {
                            bestNodeTmp.UpdateBack();
                        }
                        else
                        {
                            pieceActionNodeBack.UpdateBack();
                        }
                    }
                }
                // Undoes the replayed actions, returning the board to where the tree search
                // started.
                for (int k = 0; k < nodeSearched - 1; k++)
                {
                    BackPice();
                }

                // 进出营地加减分
                if (oldNode.pieceAction.id == PieceAction.ID.MOVE)
                {
                    int rowFrom = (int)oldNode.pieceAction.move.x;
                    int colFrom = (int)oldNode.pieceAction.move.y;
                    int rowTo = (int)oldNode.pieceAction.move.z;
                    int colTo = (int)oldNode.pieceAction.move.w;

                    ChessBoardScp.ENCAMPMENT encampmentFrom = ChessBoardScp.GetEncampment(rowFrom, colFrom);
                    ChessBoardScp.ENCAMPMENT encampmentTo = ChessBoardScp.GetEncampment(rowTo, colTo);
                    if ((encampmentFrom != ChessBoardScp.ENCAMPMENT.XINGYIN && encampmentFrom != ChessBoardScp.ENCAMPMENT.KONG) &&
                        (encampmentTo == ChessBoardScp.ENCAMPMENT.XINGYIN || encampmentTo == ChessBoardScp.ENCAMPMENT.KONG))
                    {
                        oldNode.pieceAction.eScoreOwn += 2.1f;
                    }
                    else if ((encampmentFrom == ChessBoardScp.ENCAMPMENT.XINGYIN || encampmentFrom == ChessBoardScp.ENCAMPMENT.KONG) &&
                        (encampmentTo != ChessBoardScp.ENCAMPMENT.XINGYIN && encampmentTo != ChessBoardScp.ENCAMPMENT.KONG))
                    {
                        oldNode.pieceAction.eScoreOwn -= 2.1f;
                    }
                }

                // 如果是 ROLL 翻棋，鼓励翻
                if (oldNode.pieceAction.id == PieceAction.ID.ROLL)
                {
                    // A root flip gains 1.1 on top of its searched score, which was computed as a
                    // pass.
                    oldNode.pieceAction.eScoreOwn += 1.1f;
                }

                // 移动且回捞
                if (oldNode.IsReback() && oldNode.pieceAction.id == PieceAction.ID.MOVE)
                {
                    int rowTo = (int)oldNode.pieceAction.move.z;
                    int colTo = (int)oldNode.pieceAction.move.w;
                    if (pieces[rowTo, colTo] == null)
                    {
                        rebackNodeList.Add(oldNode);
                        continue;
                    }
                }

                // 取 maxEScore
                if (oldNode.pieceAction.GetEScore() > maxEScore)
                {
                    bestNode = oldNode;
                    maxEScore = oldNode.pieceAction.GetEScore();
                }
                #endregion

                if (refineEndTime.Subtract(DateTime.Now).TotalMilliseconds < 0)
                {
                    break;
                }
            }
            // rebackNodeList
            foreach (PieceActionNode rebackNode in rebackNodeList)
            {
                if (rebackNode.pieceAction.GetEScore() > maxEScore)
                {
                    bestNode = rebackNode;
                    maxEScore = rebackNode.pieceAction.GetEScore();
                }
            }

            // Fallback when nothing set bestNode. GetBestChild then picks from the root's
            // children.
            if (bestNode == null)
            {
                bestNode = root.GetBestChild();
            }

            return bestNode.pieceAction;
        }

        // 生成路线
        public List<Vector2> SearchRoute(int rowFrom, int colFrom)
        {
            // Lists every square the piece at (rowFrom, colFrom) may move to: adjacent squares,
            // plus, from a DITIEZHAN square, a breadth-first walk over connected DITIEZHAN
            // squares. A square is listed when PieceScp.Compare on the mover and its occupant
            // returns 0 or more. DILEI and JUNQI get an empty list. The origin must hold a piece.
            List<Vector2> routeList = new List<Vector2>();

            VirtualPiece pieceFrom = pieces[rowFrom, colFrom];
            ChessBoardScp.ENCAMPMENT encampmentFrom = ChessBoardScp.GetEncampment(rowFrom, colFrom);
            if (pieceFrom.role != PieceScp.ROLE.DILEI && pieceFrom.role != PieceScp.ROLE.JUNQI)
            {
                // 一次只走一步（搜索邻居）
                foreach (Vector2 neighbourRowCol in ChessBoardScp.GetNeighbour(rowFrom, colFrom))
                {
                    int rowTo = (int)neighbourRowCol.x;
                    int colTo = (int)neighbourRowCol.y;
                    ChessBoardScp.ENCAMPMENT encampmentTo = ChessBoardScp.GetEncampment(rowTo, colTo);
                    // 铁路之间的走法由下面的铁路搜索处理
                    if (encampmentFrom == ChessBoardScp.ENCAMPMENT.DITIEZHAN && encampmentTo == ChessBoardScp.ENCAMPMENT.DITIEZHAN)
                    {
                        continue;
                    }

                    VirtualPiece pieceTo = pieces[rowTo, colTo];
                    if (PieceScp.Compare(this, pieceFrom, pieceTo) >= 0)
                    {
                        routeList.Add(new Vector2(rowTo, colTo));
                    }
                }

                // 搜索铁路
                if (encampmentFrom == ChessBoardScp.ENCAMPMENT.DITIEZHAN)
                {
                    // 广度遍历
                    Queue rowColQueue = new Queue();
                    // Visited squares keyed by PieceScp.GetKey. The origin is marked first, so the
                    // walk never returns to it.
                    Dictionary<string, int> searchedRowColDict = new Dictionary<string, int>();
                    rowColQueue.Enqueue(new Vector2(rowFrom, colFrom));
                    searchedRowColDict[PieceScp.GetKey(rowFrom, colFrom)] = 1;
                    while (rowColQueue.Count > 0)
                    {
                        // The non-generic Queue stores boxed Vector2 values, hence the cast when
                        // dequeuing.
                        Vector2 rowCol = (Vector2)rowColQueue.Dequeue();
                        foreach (Vector2 neighbourRowCol in ChessBoardScp.GetNeighbour((int)rowCol.x, (int)rowCol.y))
                        {
                            int rowNext = (int)neighbourRowCol.x;
                            int colNext = (int)neighbourRowCol.y;
                            VirtualPiece pieceNext = pieces[rowNext, colNext];
                            ChessBoardScp.ENCAMPMENT encampmentToNext = ChessBoardScp.GetEncampment(rowNext, colNext);

                            // 只沿铁路走
                            if (encampmentToNext != ChessBoardScp.ENCAMPMENT.DITIEZHAN)
                            {
                                continue;
                            }
                            // 搜索过直接跳过
                            if (searchedRowColDict.ContainsKey(PieceScp.GetKey(rowNext, colNext)))
                            {
                                continue;
                            }
                            // 除工兵外只能走直线
                            if (pieceFrom.role != PieceScp.ROLE.GONGBING && !(rowFrom == rowNext || colFrom == colNext))
                            {
                                continue;
                            }

                            // An empty square is listed and expanded further. An occupied square
                            // is listed if it can be entered but is never expanded, so the walk
                            // stops at the first piece on each line. A piece that cannot be
                            // entered is left unmarked and simply blocks.
                            if (pieceNext == null)
                            {
                                rowColQueue.Enqueue(new Vector2(rowNext, colNext));
                                searchedRowColDict[PieceScp.GetKey(rowNext, colNext)] = 1;
                                routeList.Add(new Vector2(rowNext, colNext));
                            }
                            else
                            {
                                if (PieceScp.Compare(this, pieceFrom, pieceNext) >= 0)
                                {
                                    // pieceNext 能吃
                                    searchedRowColDict[PieceScp.GetKey(rowNext, colNext)] = 1;
                                    routeList.Add(new Vector2(rowNext, colNext));
                                }
                            }
                        }
                    }
                }
            }

            return routeList;
        }

        // 判断路线是否可以到达
        // 确定可以从 (rowFrom, colFrom) 到达 (rowTo, colTo) 的所有点
        public List<Vector2> SearchRoute(int rowFrom, int colFrom, int rowTo, int colTo)
        {
            // Rebuilds a path from SearchAllRoute's step map. For each step count from stepTotal −
            // 1 down to 1, it trial-moves the piece from its origin to each point at that count.
            // The first point from which IsRoutePass reaches the last kept point is kept. The
            // result is reversed, so stepTotal 3 gives [point at step 1, point at step 2, target].
            // An unreachable target gives an empty list.
            List<Vector2> pointList = new List<Vector2>();
            Dictionary<string, ToolsScp.Tuple<Vector2Int, int>> tiestepDict = SearchAllRoute(rowFrom, colFrom);
            if (!tiestepDict.ContainsKey(PieceScp.GetKey(rowTo, colTo)))
            {
                return pointList;
            }
            int stepTotal = tiestepDict[PieceScp.GetKey(rowTo, colTo)].T2;

            // Groups keys by step count so each count can be tried in turn.
            Dictionary<int, List<string>> stepPointDict = new Dictionary<int, List<string>>();
            foreach (KeyValuePair<string, ToolsScp.Tuple<Vector2Int, int>> pair in tiestepDict)
            {
                string key = pair.Key;
                int step = pair.Value.T2;
                if (stepPointDict.ContainsKey(step))
                {
                    stepPointDict[step].Add(key);
                }
                else
                {
                    stepPointDict[step] = new List<string>();
                    stepPointDict[step].Add(key);
                }
            }

            pointList.Add(new Vector2(rowTo, colTo));
            int rowPre = rowTo;
            int colPre = colTo;
            // Step 0 is the origin and is never added. If no point passes at some count, nothing
            // is added for it, and the next count is still matched against the last kept point.
            for (int i = stepTotal - 1; i >= 1; i--)
            {
                foreach (string key in stepPointDict[i])
                {
                    string[] keySplit = PieceScp.SplitKey(key);
                    int rowNow = int.Parse(keySplit[0]);
                    int colNow = int.Parse(keySplit[1]);

                    // 控制尝试 ROLE 的走法
                    PieceAction pieceAction = new PieceAction();
                    pieceAction.id = PieceAction.ID.MOVE;
                    pieceAction.move = new Vector4(rowFrom, colFrom, rowNow, colNow);

                    bool isFound = false;
                    ActionPiece(pieceAction);
                    // The trial move can remove both pieces and leave the point empty; such a
                    // point is skipped. The trial is always undone before the next point is tried.
                    if (pieces[rowNow, colNow] != null)
                    {
                        isFound = IsRoutePass(rowNow, colNow, rowPre, colPre);
                    }
                    BackPice();

                    if (isFound)
                    {
                        pointList.Add(new Vector2(rowNow, colNow));
                        rowPre = rowNow;
                        colPre = colNow;
                        break;
                    }
                }
            }
            pointList.Reverse();
            return pointList;
        }

        /// <summary>
        /// Returns the squares walked from origin to target, both included. Unless both ends are
        /// DITIEZHAN squares, only a direct neighbour step is accepted. Otherwise SearchDitieRoute
        /// looks for a railway path using the mover's role. An unreachable target gives an empty
        /// list.
        /// </summary>
        public List<Vector2Int> SearchRoute2(int rowFrom, int colFrom, int rowTo, int colTo)
        {
            ChessBoardScp.ENCAMPMENT encampmentFrom = ChessBoardScp.GetEncampment(rowFrom, colFrom);
            ChessBoardScp.ENCAMPMENT encampmentTo = ChessBoardScp.GetEncampment(rowTo, colTo);

            if (encampmentFrom != ChessBoardScp.ENCAMPMENT.DITIEZHAN || encampmentTo != ChessBoardScp.ENCAMPMENT.DITIEZHAN)
            {
                // 直接转移
                foreach (Vector2 neighbour in ChessBoardScp.GetNeighbour(rowFrom, colFrom))
                {
                    int rowNeighbour = (int)neighbour.x;
                    int colNeighbour = (int)neighbour.y;
                    if (rowNeighbour == rowTo && colNeighbour == colTo)
                    {
                        List<Vector2Int> pointList1 = new List<Vector2Int>();
                        pointList1.Add(new Vector2Int(rowFrom, colFrom));
                        pointList1.Add(new Vector2Int(rowTo, colTo));
                        return pointList1;
                    }
                }
                return new List<Vector2Int>();
            }

            VirtualPiece pieceFrom = pieces[rowFrom, colFrom];
            PieceScp.ROLE roleFrom = pieceFrom.role;
            Dictionary<string, int> searchedRowColDict = new Dictionary<string, int>();   // 已经遍历过的key
            return SearchDitieRoute(roleFrom, rowFrom, colFrom, rowFrom, colFrom, rowTo, colTo, searchedRowColDict);
        }

        /// <summary>
        /// Depth-first search over DITIEZHAN squares from (rowCur, colCur), returning the path from
        /// the current square to the target, or an empty list. The visited set is shared by the
        /// whole search and never unmarked, so the result is the first path found in neighbour
        /// order, not necessarily the shortest. Occupied squares can be entered only when they are
        /// the target.
        /// </summary>
        private List<Vector2Int> SearchDitieRoute(PieceScp.ROLE role, int rowPre, int colPre, int rowCur, int colCur,
            int rowTo, int colTo, Dictionary<string, int> searchedRowColDict)
        {
            // 走向目的地的途中必须搜索过的点
            searchedRowColDict[PieceScp.GetKey(rowCur, colCur)] = 1;

            // 终止条件：找到目的地
            if (rowCur == rowTo && colCur == colTo)
            {
                List<Vector2Int> pointListReturn = new List<Vector2Int>();
                pointListReturn.Add(new Vector2Int(rowCur, colCur));
                return pointListReturn;
            }

            // 1. 递归开始搜索（必须铁路，for 循环保证只走一步）
            foreach (Vector2 neighbourCur in ChessBoardScp.GetNeighbour(rowCur, colCur))
            {
                int rowNext = (int)neighbourCur.x;
                int colNext = (int)neighbourCur.y;
                // 1.1 搜索过跳过
                if (searchedRowColDict.ContainsKey(PieceScp.GetKey(rowNext, colNext)))
                {
                    continue;
                }
                // 1.1.1 其他子跳过（除 rowTo, colTo）
                if (pieces[rowNext, colNext] != null)
                {
                    if (!(rowNext == rowTo && colNext == colTo))
                    {
                        continue;
                    }
                }
                // 1.2 下一个点必须是铁路
                ChessBoardScp.ENCAMPMENT encampmentPre = ChessBoardScp.GetEncampment(rowPre, colPre);
                ChessBoardScp.ENCAMPMENT encampmentCur = ChessBoardScp.GetEncampment(rowCur, colCur);
                ChessBoardScp.ENCAMPMENT encampmentNext = ChessBoardScp.GetEncampment(rowNext, colNext);
                if (encampmentNext != ChessBoardScp.ENCAMPMENT.DITIEZHAN)
                {
                    continue;
                }
                // 1.3 除了工兵只能走直线
                if (rowPre != rowNext && colPre != colNext && role != PieceScp.ROLE.GONGBING)
                {
                    continue;
                }
                // 递归
                List<Vector2Int> pointListSub = SearchDitieRoute(role, rowCur, colCur, rowNext, colNext, rowTo, colTo,
                    searchedRowColDict);
                // A non-empty sub-path means the target was found. The current square is put in
                // front, so every caller gets a path that starts at its own square.
                if (pointListSub.Count > 0)
                {
                    pointListSub.Insert(0, new Vector2Int(rowCur, colCur));
                    return pointListSub;
                }
            }

            // 2. 未找到目标，重新选择路线
            return new List<Vector2Int>();
        }

        // 搜索路线，生成铁路提示用，舍去路线
        public Dictionary<string, ToolsScp.Tuple<Vector2Int, int>> SearchAllRoute(int row, int col)
        {
            // Breadth-first map of the fewest steps from (row, col) to every square the piece can
            // reach, keyed by PieceScp.GetKey, where a run along DITIEZHAN squares counts as one
            // step. Each entry holds the square and its step count, with the origin at 0. A second
            // map records each square's predecessor so turns can be detected. An empty origin
            // gives an empty map.
            VirtualPiece pieceFrom = pieces[row, col];
            if (pieceFrom == null)
            {
                return new Dictionary<string, ToolsScp.Tuple<Vector2Int, int>>();
            }
            Dictionary<string, ToolsScp.Tuple<Vector2Int, int>> rowColStepDict = new Dictionary<string, ToolsScp.Tuple<Vector2Int, int>>();
            Dictionary<string, Vector2> rowColPreDict = new Dictionary<string, Vector2>();

            Queue<Vector2> rowColQueue = new Queue<Vector2>();
            string keyFrom = PieceScp.GetKey(row, col);
            rowColStepDict[keyFrom] = new ToolsScp.Tuple<Vector2Int, int>(new Vector2Int(row, col), 0);
            rowColPreDict[keyFrom] = new Vector2(row, col);
            rowColQueue.Enqueue(new Vector2(row, col));
            while (rowColQueue.Count > 0)
            {
                Vector2 rowCol = rowColQueue.Dequeue();
                int rowFrom = (int)rowCol.x;
                int colFrom = (int)rowCol.y;
                string keyFromC = PieceScp.GetKey(rowFrom, colFrom);
                // A square can be dequeued again after its count improves; the count read here is
                // always the current best.
                int stepFromC = rowColStepDict[keyFromC].T2;

                // 获取上一个位置
                Vector2 rowColPre = rowColPreDict[keyFromC];
                int rowPre = (int)rowColPre.x;
                int colPre = (int)rowColPre.y;

                ChessBoardScp.ENCAMPMENT encampmentFrom = ChessBoardScp.GetEncampment(rowFrom, colFrom);
                foreach (Vector2 rowColTo in ChessBoardScp.GetNeighbour(rowFrom, colFrom))
                {
                    int rowTo = (int)rowColTo.x;
                    int colTo = (int)rowColTo.y;
                    string keyTo = PieceScp.GetKey(rowTo, colTo);

                    // 计算当前位置到目标位置一共需要几步
                    int stepTotalTo = stepFromC;
                    ChessBoardScp.ENCAMPMENT encampmentTo = ChessBoardScp.GetEncampment(rowTo, colTo);

                    // 铁路上连续走是否算作同一步
                    if (encampmentFrom == ChessBoardScp.ENCAMPMENT.DITIEZHAN && encampmentTo == ChessBoardScp.ENCAMPMENT.DITIEZHAN)
                    {
                        ChessBoardScp.ENCAMPMENT encampmentPre = ChessBoardScp.GetEncampment(rowPre, colPre);
                        // For a railway-to-railway move, a new step starts when leaving the
                        // origin, leaving a square with a piece on it, arriving from off the
                        // railway, or turning without being a GONGBING. Otherwise the move
                        // continues the current step. Along a straight empty line from the origin
                        // every square gets step 1, and the first square off the railway after
                        // that gets step 2.
                        if (stepTotalTo == 0)
                        {
                            stepTotalTo++;
                        }
                        else if (pieces[rowFrom, colFrom] != null)
                        {
                            // 如果当前位置有子，必须跳出去
                            stepTotalTo++;
                        }
                        else if (encampmentPre != ChessBoardScp.ENCAMPMENT.DITIEZHAN)
                        {
                            // 前一步一定要铁路
                            stepTotalTo++;
                        }
                        else if (pieceFrom.role != PieceScp.ROLE.GONGBING && !(rowTo == rowPre || colTo == colPre))
                        {
                            // 如果转弯，必须工兵
                            stepTotalTo++;
                        }
                    }
                    else
                    {
                        // Any move that touches a non-railway square costs one step.
                        stepTotalTo++;
                    }

                    // A lower count found later replaces the entry and predecessor, and the square
                    // is queued again so its neighbours are relaxed with the better count.
                    if (rowColStepDict.ContainsKey(keyTo))
                    {
                        if (rowColStepDict[keyTo].T2 > stepTotalTo)
                        {
                            rowColStepDict[keyTo] = new ToolsScp.Tuple<Vector2Int, int>(new Vector2Int(rowTo, colTo), stepTotalTo);
                            rowColPreDict[keyTo] = rowCol;
                            rowColQueue.Enqueue(rowColTo);
                        }
                    }
                    else
                    {
                        VirtualPiece pieceTo = pieces[rowTo, colTo];
                        // Compare above 0: reachable and expanded further. Compare equal to 0:
                        // recorded as a reachable end but not expanded. Below 0: not recorded.
                        int compare = PieceScp.Compare(this, pieceFrom, pieceTo);
                        if (compare > 0)
                        {
                            rowColStepDict[keyTo] = new ToolsScp.Tuple<Vector2Int, int>(new Vector2Int(rowTo, colTo), stepTotalTo);
                            rowColPreDict[keyTo] = rowCol;
                            rowColQueue.Enqueue(rowColTo);
                        }
                        else if (compare == 0)
                        {
                            // 走过去会死，也可以考虑吃子（走到该位置）
                            rowColStepDict[keyTo] = new ToolsScp.Tuple<Vector2Int, int>(new Vector2Int(rowTo, colTo), stepTotalTo);
                            rowColPreDict[keyTo] = rowCol;
                        }
                    }
                }
            }
            return rowColStepDict;
        }

        // 选子走法，防止绕圈圈，返回步数
        public int SearchAttackStep(int row, int col, PieceScp.CAMP camp, int deepth, int maxDeepth, int alpha, int beta, bool isOwn)
        {
            // Minimax over how many plies the piece at (row, col) lasts. It returns the depth at
            // which the square no longer holds a piece of camp, or 10001 when maxDeepth is reached
            // or a side has no actions. On its own turn the piece moves or passes and the result
            // is maximised. On the other turn, each front enemy takes the first step of a route
            // toward it, and the result is minimised.
            VirtualPiece pieceOwn = pieces[row, col];
            if (pieceOwn == null || pieceOwn.camp != camp)
            {
                return deepth;
            }
            if (deepth >= maxDeepth)
            {
                return 10001;
            }
            List<PieceAction> pieceActionList = new List<PieceAction>();
            if (isOwn)
            {
                // DILEI and JUNQI only pass. Other pieces get their own moves, plus a pass while
                // any face-down piece remains. The ROLL built here has no square, but it is
                // relabelled NONE before use.
                if (pieceOwn.role == PieceScp.ROLE.DILEI || pieceOwn.role == PieceScp.ROLE.JUNQI)
                {
                    PieceAction pieceAction = new PieceAction();
                    pieceAction.id = PieceAction.ID.ROLL;
                    pieceActionList.Add(pieceAction);
                }
                else
                {
                    // 添加可能生成可能的 PieceAction，如果有没捞到的子加一个翻子
                    pieceActionList = GenPieceAction(row, col);
                    if (HasBackPiece())
                    {
                        PieceAction pieceActionRoll = new PieceAction();
                        pieceActionRoll.id = PieceAction.ID.ROLL;
                        pieceActionList.Add(pieceActionRoll);
                    }
                }
            }
            else
            {
                // The other side's candidates are first steps of routes toward the piece, at most
                // one per front piece.
                pieceActionList = GenAttackPieceAction(row, col);
            }
            if (pieceActionList.Count <= 0)
            {
                return 10001;
            }

            // MINIMAX（阿尔法贝塔剪枝）
            int stepsMin = 10001;
            int stepsMax = isOwn ? int.MinValue : int.MaxValue;   // 当前阵营
            foreach (PieceAction pieceAction in pieceActionList)
            {
                // 翻棋按不动处理
                if (pieceAction.id == PieceAction.ID.ROLL)
                {
                    pieceAction.id = PieceAction.ID.NONE;
                }

                int rowNow = row;
                int colNow = col;
                if (isOwn && pieceAction.id == PieceAction.ID.MOVE)
                {
                    // The tracked square follows the piece's own moves, so the next level checks
                    // where it now stands.
                    rowNow = (int)pieceAction.move.z;
                    colNow = (int)pieceAction.move.w;
                }

                ActionPiece(pieceAction);

                // 如果该位置一步就会被吃，直接撤销
                if (!isOwn)
                {
                    // An approach move that lands where IsPieceDeadInOneStep holds is undone and
                    // ignored, so an attacker that could be taken at once does not shorten the
                    // count. If every approach is ignored, the result stays 10001.
                    int rowTo = (int)pieceAction.move.z;
                    int colTo = (int)pieceAction.move.w;
                    if (IsPieceDeadInOneStep(rowTo, colTo))
                    {
                        BackPice();
                        continue;
                    }
                }

                // Example: if the first own move trades the piece away, the recursive call at
                // depth 1 finds the square empty and returns 1.
                int steps = SearchAttackStep(rowNow, colNow, camp, deepth + 1, maxDeepth, alpha, beta, !isOwn);
                BackPice();

                // Both branches set stepsMin and stepsMax together, so stepsMin ends up holding
                // the value chosen for either side.
                if (isOwn)
                {
                    if (steps > stepsMax)
                    {
                        stepsMax = steps;
                        stepsMin = steps;
                    }
                    alpha = Mathf.Max(alpha, stepsMax);
                }
                else
                {
                    if (steps < stepsMin)
                    {
                        stepsMax = steps;
                        stepsMin = steps;
                    }
                    beta = Mathf.Min(beta, stepsMax);
                }

                // 剪枝
                if (alpha >= beta)
                {
                    break;
                }
            }
            return stepsMin;
        }

        // 最近一个路线，当前花费最小步数到所有棋子位置的走法
        public Dictionary<string, ToolsScp.Triple<Vector2Int, Vector2Int, int>> SearchLatestRoute(PieceScp.CAMP camp, bool debug = false)
        {
            // Merges SearchAllRoute over every FRONT piece of camp into one map from square key to
            // the reaching piece's square, the target square and the fewest steps. The target read
            // back for each key is the key's own square, because SearchAllRoute builds each entry
            // from that square. Each piece's own square is included at step 0.
            Dictionary<string, ToolsScp.Triple<Vector2Int, Vector2Int, int>> latestStepDict = new Dictionary<string, ToolsScp.Triple<Vector2Int, Vector2Int, int>>();
            foreach (VirtualPiece piece in PieceIter(camp, PieceScp.STATUS.FRONT))
            {
                int row = (int)piece.rowCol.x;
                int col = (int)piece.rowCol.y;
                PieceScp.ROLE role = piece.role;

                // 记录没走之前的路线
                Dictionary<string, ToolsScp.Tuple<Vector2Int, int>> ret = SearchAllRoute(row, col);
                foreach (KeyValuePair<string, ToolsScp.Tuple<Vector2Int, int>> entry in ret)
                {
                    string key = entry.Key;
                    int step = entry.Value.T2;

                    // (rowCol.x, rowCol.y) -> (rowColTarget.x, rowColTarget.y)
                    int rowTarget = entry.Value.T1.x;
                    int colTarget = entry.Value.T1.y;
                    if (!latestStepDict.ContainsKey(key))
                    {
                        latestStepDict[key] = new ToolsScp.Triple<Vector2Int, Vector2Int, int>(new Vector2Int(row, col),
                            new Vector2Int(rowTarget, colTarget), step);
                    }
                    else
                    {
                        if (latestStepDict[key].T3 > step)
                        {
                            latestStepDict[key] = new ToolsScp.Triple<Vector2Int, Vector2Int, int>(new Vector2Int(row, col), 
                                new Vector2Int(rowTarget, colTarget), step);
                        }
                        else if (latestStepDict[key].T3 == step && pieces[rowTarget, colTarget] != null)
                        {
                            // 棋子到 key 的时候正好也到了可以吃子的位置，如果是不同棋子就变成吃子
                            PieceScp.ROLE roleTarget = pieces[rowTarget, colTarget].role;
                            if (role != roleTarget)
                            {
                                latestStepDict[key] = new ToolsScp.Triple<Vector2Int, Vector2Int, int>(new Vector2Int(row, col),
                                    new Vector2Int(rowTarget, colTarget), step);
                            }
                        }
                    }
                }
            }
            return latestStepDict;
        }

        // judge whether a route is valid
        public bool IsRoutePass(int rowFrom, int colFrom, int rowTo, int colTo)
        {
            // True when (rowTo, colTo) is in SearchRoute's single-move list from (rowFrom,
            // colFrom). The origin must hold a piece.
            List<Vector2> pointList = SearchRoute(rowFrom, colFrom);
            foreach (Vector2 rowCol in pointList)
            {
                int row = (int)rowCol.x;
                int col = (int)rowCol.y;
                if (rowTo == row && colTo == col)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsDileiClear(PieceScp.CAMP camp)
        {
            // True once the camp has no DILEI on the board, judged from pieceNum rather than a
            // board scan.
            return pieceNum[camp][PieceScp.ROLE.DILEI] <= 0;
        }

        public bool IsPieceDeadInOneStep(int row, int col)
        {
            // Checks whether a face-up piece of the other camp could take the piece at (row, col)
            // on its next move. First it looks for an adjacent enemy that Compare allows. Then, if
            // the piece sits on DITIEZHAN, it looks for a face-up enemy on DITIEZHAN whose
            // SearchRoute list contains the square. An empty square gives false.
            VirtualPiece piece = pieces[row, col];
            if (piece == null)
            {
                return false;
            }
            PieceScp.CAMP campPiece = piece.camp;
            PieceScp.CAMP campOther = campPiece != PieceScp.CAMP.RED ? PieceScp.CAMP.RED : PieceScp.CAMP.BLUE;

            ChessBoardScp.ENCAMPMENT encampmentPiece = ChessBoardScp.GetEncampment(row, col);
            foreach (Vector2 rowColNeighbour in ChessBoardScp.GetNeighbour(row, col))
            {
                int rowNeighbour = (int)rowColNeighbour.x;
                int colNeighbour = (int)rowColNeighbour.y;
                VirtualPiece pieceNeighbour = pieces[rowNeighbour, colNeighbour];
                if (pieceNeighbour != null && pieceNeighbour.status == PieceScp.STATUS.FRONT && pieceNeighbour.camp == campOther)
                {
                    // (rowNeighbour, colNeighbour) can eat (row, col)
                    if (PieceScp.Compare(this, pieceNeighbour, piece) >= 0)
                    {
                        return true;
                    }
                }
            }
            // The railway check runs only when the threatened piece is itself on DITIEZHAN, and
            // considers only enemies that also stand on DITIEZHAN.
            if (encampmentPiece == ChessBoardScp.ENCAMPMENT.DITIEZHAN)
            {
                foreach (VirtualPiece pieceOther in PieceIter(campOther, PieceScp.STATUS.FRONT))
                {
                    int rowOther = (int)pieceOther.rowCol.x;
                    int colOther = (int)pieceOther.rowCol.y;
                    if (ChessBoardScp.GetEncampment(rowOther, colOther) != ChessBoardScp.ENCAMPMENT.DITIEZHAN)
                    {
                        continue;
                    }

                    // record tiedaoDict
                    Dictionary<string, int> searchedRowColDict = new Dictionary<string, int>();
                    List<Vector2> tielukeda = SearchRoute(rowOther, colOther);
                    foreach (Vector2 rowColTielukeda in tielukeda)
                    {
                        int rowKeda = (int)rowColTielukeda.x;
                        int colKeda = (int)rowColTielukeda.y;
                        searchedRowColDict[PieceScp.GetKey(rowKeda, colKeda)] = 1;
                    }
                    if (searchedRowColDict.ContainsKey(PieceScp.GetKey(row, col)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool HasBackPiece()
        {
            // Returns at the first face-down piece in row-major order, without scanning the rest
            // of the board.
            foreach (VirtualPiece pieceBack in PieceIter(PieceScp.STATUS.BACK))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies baseScore, then replaces the ZHADAN, DILEI and GONGBING scores with averages over
        /// baseScore entries read by ROLE index from TAG 5, 6 and 7, each minus 0.1. The entries
        /// are reversed and the first num are used, where num is the current count. With a ZHADAN
        /// total of 2 and one on board, the result is baseScore[(ROLE)6] − 0.1. num must not exceed
        /// the role's total, or the list index throws.
        /// </summary>
        public Dictionary<PieceScp.ROLE, float> GetPieceBaseScore(PieceScp.CAMP camp)
        {
            Dictionary<PieceScp.ROLE, float> retDict = new Dictionary<PieceScp.ROLE, float>();
            foreach (var item in VirtualPiece.baseScore)
            {
                var role = item.Key;
                var score = item.Value;
                retDict[role] = score;
            }

            int ZHADANTOTAL = GetPieceTotleNum(camp, PieceScp.ROLE.ZHADAN);
            float ZHADANSUM = 0;
            List<float> ZHADANSCORE = new List<float>();
            int TAG = 5;
            for (int i = TAG; i < TAG + ZHADANTOTAL; i++)
            {
                ZHADANSCORE.Add(VirtualPiece.baseScore[(PieceScp.ROLE)i] - 0.1f);
            }
            ZHADANSCORE.Reverse();
            int ZHADANNUM = GetPieceNum(camp, PieceScp.ROLE.ZHADAN);
            if (ZHADANNUM > 0)
            {
                for (int i = 0; i < ZHADANNUM; i++)
                {
                    ZHADANSUM += ZHADANSCORE[i];
                }
                retDict[PieceScp.ROLE.ZHADAN] = ZHADANSUM / ZHADANNUM;
            }

            int DILEITOTAL = GetPieceTotleNum(camp, PieceScp.ROLE.DILEI);
            float DILEISUM = 0;
            List<float> DILEISCORE = new List<float>();
            TAG = 6;
            for (int i = TAG; i < TAG + DILEITOTAL; i++)
            {
                DILEISCORE.Add(VirtualPiece.baseScore[(PieceScp.ROLE)i] - 0.1f);
            }
            DILEISCORE.Reverse();
            int DILEINUM = GetPieceNum(camp, PieceScp.ROLE.DILEI);
            if (DILEINUM > 0)
            {
                for (int i = 0; i < DILEINUM; i++)
                {
                    DILEISUM += DILEISCORE[i];
                }
                retDict[PieceScp.ROLE.DILEI] = DILEISUM / DILEINUM;
            }


            int GONGBINGTOTAL = GetPieceTotleNum(camp, PieceScp.ROLE.GONGBING);
            float GONGBINGSUM = 0;
            List<float> GONGBINGSCORE = new List<float>();
            TAG = 7;
            for (int i = TAG; i < TAG + GONGBINGTOTAL; i++)
            {
                GONGBINGSCORE.Add(VirtualPiece.baseScore[(PieceScp.ROLE)i] - 0.1f);
            }
            GONGBINGSCORE.Reverse();
            int GONGBINGNUM = GetPieceNum(camp, PieceScp.ROLE.GONGBING);
            if (GONGBINGNUM > 0)
            {
                for (int i = 0; i < GONGBINGNUM; i++)
                {
                    GONGBINGSUM += GONGBINGSCORE[i];
                }
                retDict[PieceScp.ROLE.GONGBING] = GONGBINGSUM / GONGBINGNUM;
            }


            return retDict;
        }

        /// <summary>
        /// Returns a piece-count balance, own minus other, after pairing off pieces. For each role
        /// in roleArr order, equal numbers on both sides cancel. Each leftover piece is then
        /// cancelled by one of the opposing side's ZHADAN while any remain, and ZHADAN used on one
        /// role are gone for later roles.
        /// </summary>
        public float EvaluatePieceAdvantage(PieceScp.CAMP camp)
        {
            Dictionary<PieceScp.ROLE, int> pieceNumOwnDict = new Dictionary<PieceScp.ROLE, int>();
            Dictionary<PieceScp.ROLE, int> pieceNumOtherDict = new Dictionary<PieceScp.ROLE, int>();
            pieceNumOwnDict[PieceScp.ROLE.ZHADAN] = 0;
            pieceNumOtherDict[PieceScp.ROLE.ZHADAN] = 0;
            pieceNumOwnDict[PieceScp.ROLE.DILEI] = 0;
            pieceNumOtherDict[PieceScp.ROLE.DILEI] = 0;
            pieceNumOwnDict[PieceScp.ROLE.JUNQI] = 0;
            pieceNumOtherDict[PieceScp.ROLE.JUNQI] = 0;
            Dictionary<PieceScp.ROLE, int> pieceFrontNumOwnDict = new Dictionary<PieceScp.ROLE, int>();
            Dictionary<PieceScp.ROLE, int> pieceFrontNumOtherDict = new Dictionary<PieceScp.ROLE, int>();
            pieceFrontNumOwnDict[PieceScp.ROLE.ZHADAN] = 0;
            pieceFrontNumOtherDict[PieceScp.ROLE.ZHADAN] = 0;
            pieceFrontNumOwnDict[PieceScp.ROLE.DILEI] = 0;
            pieceFrontNumOtherDict[PieceScp.ROLE.DILEI] = 0;
            pieceFrontNumOwnDict[PieceScp.ROLE.JUNQI] = 0;
            pieceFrontNumOtherDict[PieceScp.ROLE.JUNQI] = 0;
            // Every on-board piece is counted, face-down ones included. Any piece whose camp is
            // not camp counts on the other side.
            foreach (VirtualPiece piece in pieces)
            {
                if (piece == null)
                {
                    continue;
                }
                if (piece.camp == camp)
                {
                    if (pieceNumOwnDict.ContainsKey(piece.role))
                    {
                        pieceNumOwnDict[piece.role] += 1;
                    }
                    else
                    {
                        pieceNumOwnDict[piece.role] = 1;
                    }

                    if (piece.status == PieceScp.STATUS.FRONT)
                    {
                        if (pieceFrontNumOwnDict.ContainsKey(piece.role))
                        {
                            pieceFrontNumOwnDict[piece.role] += 1;
                        }
                        else
                        {
                            pieceFrontNumOwnDict[piece.role] = 1;
                        }
                    }
                }
                else
                {
                    if (pieceNumOtherDict.ContainsKey(piece.role))
                    {
                        pieceNumOtherDict[piece.role] += 1;
                    }
                    else
                    {
                        pieceNumOtherDict[piece.role] = 1;
                    }

                    if (piece.status == PieceScp.STATUS.FRONT)
                    {
                        if (pieceFrontNumOtherDict.ContainsKey(piece.role))
                        {
                            pieceFrontNumOtherDict[piece.role] += 1;
                        }
                        else
                        {
                            pieceFrontNumOtherDict[piece.role] = 1;
                        }
                    }
                }
            }

            // A JUNQI still on the board counts as 100, so its absence moves the result by more
            // than every other piece combined. When both sides still have theirs, the two 100s
            // cancel.
            if (pieceNumOwnDict[PieceScp.ROLE.JUNQI] > 0)
            {
                pieceNumOwnDict[PieceScp.ROLE.JUNQI] = 100;
            }
            if (pieceNumOtherDict[PieceScp.ROLE.JUNQI] > 0)
            {
                pieceNumOtherDict[PieceScp.ROLE.JUNQI] = 100;
            }

            if (pieceFrontNumOwnDict[PieceScp.ROLE.JUNQI] > 0)
            {
                pieceFrontNumOwnDict[PieceScp.ROLE.JUNQI] = 100;
            }
            if (pieceFrontNumOtherDict[PieceScp.ROLE.JUNQI] > 0)
            {
                pieceFrontNumOtherDict[PieceScp.ROLE.JUNQI] = 100;
            }

            PieceScp.ROLE[] roleArr = new PieceScp.ROLE[]
            {
                PieceScp.ROLE.SILING, PieceScp.ROLE.JUNZHANG, PieceScp.ROLE.SIZHANG, PieceScp.ROLE.LVZHANG, 
                PieceScp.ROLE.TUANZHANG, PieceScp.ROLE.YINZHANG, PieceScp.ROLE.LIANZHANG, 
                PieceScp.ROLE.PAIZHANG, PieceScp.ROLE.GONGBING,
            };

            foreach (PieceScp.ROLE role in roleArr)
            {
                if (!pieceNumOwnDict.ContainsKey(role))
                {
                    pieceNumOwnDict[role] = 0;
                }
                if (!pieceNumOtherDict.ContainsKey(role))
                {
                    pieceNumOtherDict[role] = 0;
                }
                if (!pieceFrontNumOwnDict.ContainsKey(role))
                {
                    pieceFrontNumOwnDict[role] = 0;
                }
                if (!pieceFrontNumOtherDict.ContainsKey(role))
                {
                    pieceFrontNumOtherDict[role] = 0;
                }
            }
            foreach (PieceScp.ROLE role in roleArr)
            {
                int pieceOwnNum = pieceNumOwnDict[role];
                int pieceOtherNum = pieceNumOtherDict[role];
                int pieceOwnNumAdd = pieceNumOwnDict[PieceScp.ROLE.ZHADAN];
                int pieceOtherNumAdd = pieceNumOtherDict[PieceScp.ROLE.ZHADAN];
                // Example: own 2 LIANZHANG, other 1 LIANZHANG and 1 ZHADAN, with that ZHADAN not
                // used by an earlier role. Pairing leaves own 1 and other 0. The other side's
                // ZHADAN then cancels that 1, so LIANZHANG adds nothing and the other side's
                // ZHADAN count drops to 0.
                int pieceNumTemp = Mathf.Min(pieceOwnNum, pieceOtherNum);
                for (int j = 0; j < pieceNumTemp; j++)
                {
                    pieceOwnNum -= 1;
                    pieceOtherNum -= 1;
                }

                int pieceFrontOwnNum = pieceFrontNumOwnDict[role];
                int pieceFrontOtherNum = pieceFrontNumOtherDict[role];
                int pieceFrontOwnNumAdd = pieceFrontNumOwnDict[PieceScp.ROLE.ZHADAN];
                int pieceFrontOtherNumAdd = pieceFrontNumOtherDict[PieceScp.ROLE.ZHADAN];
                pieceNumTemp = Mathf.Min(pieceFrontOwnNum, pieceFrontOtherNum);
                for (int j = 0; j < pieceNumTemp; j++)
                {
                    pieceFrontOwnNum -= 1;
                    pieceFrontOtherNum -= 1;
                }

                int pieceOwnNumTmp = pieceOwnNum;
                int pieceOtherNumTmp = pieceOtherNum;
                for (int i = 0; i < pieceOwnNumTmp; i++)
                {
                    if (pieceOtherNumAdd > 0)
                    {
                        pieceOwnNum -= 1;
                        pieceOtherNumAdd -= 1;
                    }
                }
                for (int i = 0; i < pieceOtherNumTmp; i++)
                {
                    if (pieceOwnNumAdd > 0)
                    {
                        pieceOtherNum -= 1;
                        pieceOwnNumAdd -= 1;
                    }
                }
                pieceNumOwnDict[role] = pieceOwnNum;
                pieceNumOtherDict[role] = pieceOtherNum;
                pieceNumOwnDict[PieceScp.ROLE.ZHADAN] = pieceOwnNumAdd;
                pieceNumOtherDict[PieceScp.ROLE.ZHADAN] = pieceOtherNumAdd;

                int pieceFrontOwnNumTmp = pieceFrontOwnNum;
                int pieceFrontOtherNumTmp = pieceFrontOtherNum;
                for (int i = 0; i < pieceFrontOwnNumTmp; i++)
                {
                    if (pieceFrontOtherNumAdd > 0)
                    {
                        pieceFrontOwnNum -= 1;
                        pieceFrontOtherNumAdd -= 1;
                    }
                }
                for (int i = 0; i < pieceFrontOtherNumTmp; i++)
                {
                    if (pieceFrontOwnNumAdd > 0)
                    {
                        pieceFrontOtherNum -= 1;
                        pieceFrontOwnNumAdd -= 1;
                    }
                }
                pieceFrontNumOwnDict[role] = pieceFrontOwnNum;
                pieceFrontNumOtherDict[role] = pieceFrontOtherNum;
                pieceFrontNumOwnDict[PieceScp.ROLE.ZHADAN] = pieceFrontOwnNumAdd;
                pieceFrontNumOtherDict[PieceScp.ROLE.ZHADAN] = pieceFrontOtherNumAdd;
            }

            // The totals add the leftover role counts, the remaining ZHADAN and DILEI, and the
            // 0-or-100 JUNQI value for each side.
            int allNumOwn = 0;
            int allNumOther = 0;
            foreach (PieceScp.ROLE role in roleArr)
            {
                allNumOwn += pieceNumOwnDict[role];
                allNumOther += pieceNumOtherDict[role];
            }
            allNumOwn += pieceNumOwnDict[PieceScp.ROLE.ZHADAN];
            allNumOwn += pieceNumOwnDict[PieceScp.ROLE.DILEI];
            allNumOwn += pieceNumOwnDict[PieceScp.ROLE.JUNQI];
            allNumOther += pieceNumOtherDict[PieceScp.ROLE.ZHADAN];
            allNumOther += pieceNumOtherDict[PieceScp.ROLE.DILEI];
            allNumOther += pieceNumOtherDict[PieceScp.ROLE.JUNQI];

            int allFrontNumOwn = 0;
            int allFrontNumOther = 0;
            foreach (PieceScp.ROLE role in roleArr)
            {
                allFrontNumOwn += pieceFrontNumOwnDict[role];
                allFrontNumOther += pieceFrontNumOtherDict[role];
            }
            allFrontNumOwn += pieceFrontNumOwnDict[PieceScp.ROLE.ZHADAN];
            allFrontNumOwn += pieceFrontNumOwnDict[PieceScp.ROLE.DILEI];
            allFrontNumOther += pieceFrontNumOtherDict[PieceScp.ROLE.ZHADAN];
            allFrontNumOther += pieceFrontNumOtherDict[PieceScp.ROLE.DILEI];

            return allNumOwn - allNumOther;
        }

        // 杀子数目 + 获得子力加权 + 营地加权 + 来回对走加权 + 回捞加权
        public ToolsScp.Tuple<float, PieceAction.ID2> EvaluatePieceAction(PieceAction pieceAction)
        {
            // Scores one MOVE and gives it an ID2 category, checked in this fixed order: repeats,
            // same-role removals, captures, protection, leaving a camp square beside a threatened
            // piece, an immediate retake, attack, occupation, escape, and finally the plain
            // situation score. The move is applied once for the after-move lookups and undone
            // before returning, so every branch must reach that undo. A non-MOVE action gets 0 and
            // ROLL.
            if (pieceAction.id != PieceAction.ID.MOVE)
            {
                return new ToolsScp.Tuple<float, PieceAction.ID2>(0, PieceAction.ID2.ROLL);
            }

            int rowFrom = (int)pieceAction.move.x;
            int colFrom = (int)pieceAction.move.y;
            int rowTo = (int)pieceAction.move.z;
            int colTo = (int)pieceAction.move.w;

            VirtualPiece pieceFrom = pieces[rowFrom, colFrom];
            VirtualPiece pieceTo = pieces[rowTo, colTo];
            PieceScp.CAMP campOwn = pieceFrom.camp;
            PieceScp.CAMP campOther = campOwn == PieceScp.CAMP.RED ? PieceScp.CAMP.BLUE : PieceScp.CAMP.RED;
            PieceScp.ROLE roleFrom = pieceFrom.role;

            ChessBoardScp.ENCAMPMENT encampmentFrom = ChessBoardScp.GetEncampment(rowFrom, colFrom);
            ChessBoardScp.ENCAMPMENT encampmentTo = ChessBoardScp.GetEncampment(rowTo, colTo);

            // Both maps are built before the move: the mover's steps to every square, and for each
            // square the fewest steps any face-up piece of the other camp needs to reach it.
            System.Collections.Generic.Dictionary<string, ToolsScp.Tuple<Vector2Int, int>> tiestepDict = SearchAllRoute(rowFrom, colFrom);
            System.Collections.Generic.Dictionary<string, ToolsScp.Triple<Vector2Int, Vector2Int, int>> latestStepDictOther = SearchLatestRoute(campOther);

            // 离开营地后，相邻的己方棋子是否会被对方追到
            bool isWillGiveUpOwn = false;
            // isWillGiveUpOwn is set when the mover leaves XINGYIN or KONG while an adjacent piece
            // of its own camp can be reached by the other camp in 2 steps or fewer.
            if (encampmentFrom == ChessBoardScp.ENCAMPMENT.XINGYIN || encampmentFrom == ChessBoardScp.ENCAMPMENT.KONG)
            {
                foreach (Vector2 rowColNeighbour in ChessBoardScp.GetNeighbour(rowFrom, colFrom))
                {
                    int row0 = (int)rowColNeighbour.x;
                    int col0 = (int)rowColNeighbour.y;
                    VirtualPiece pieceOwn = pieces[row0, col0];
                    if (pieceOwn != null && pieceOwn.camp == campOwn)
                    {
                        int row1 = (int)pieceOwn.rowCol.x;
                        int col1 = (int)pieceOwn.rowCol.y;
                        string key1 = PieceScp.GetKey(row1, col1);
                        // A neighbour the other camp cannot reach gets int.MaxValue, which never
                        // passes the check.
                        int step = latestStepDictOther.ContainsKey(key1) ? latestStepDictOther[key1].T3 : int.MaxValue;
                        if (step <= 2)
                        {
                            isWillGiveUpOwn = true;
                            break;
                        }
                    }
                }
            }

            // 走子之后能更快到达的对方棋子
            ActionPiece(pieceAction);
            VirtualPiece newPieceTo = pieces[rowTo, colTo];
            System.Collections.Generic.Dictionary<string, ToolsScp.Tuple<Vector2Int, int>> stepDictOwnNew = SearchAllRoute(rowTo, colTo);
            System.Collections.Generic.Dictionary<string, ToolsScp.Triple<PieceScp.ROLE, int, int>> maxPieceTargetDict
                = new System.Collections.Generic.Dictionary<string, ToolsScp.Triple<PieceScp.ROLE, int, int>>();
            // Collects face-up enemies the mover reaches in fewer steps from its new square than
            // from its old one. An enemy it could not reach before counts as int.MaxValue steps
            // for the old position.
            foreach (VirtualPiece pieceOther in PieceIter(campOther, PieceScp.STATUS.FRONT))
            {
                int rowCol0 = (int)pieceOther.rowCol.x;
                int colCol0 = (int)pieceOther.rowCol.y;
                string key0 = PieceScp.GetKey(rowCol0, colCol0);
                int step0 = stepDictOwnNew.ContainsKey(key0) ? stepDictOwnNew[key0].T2 : int.MaxValue;
                int step1 = tiestepDict.ContainsKey(key0) ? tiestepDict[key0].T2 : int.MaxValue;
                if (step0 < step1)
                {
                    maxPieceTargetDict[key0] = new ToolsScp.Triple<PieceScp.ROLE, int, int>(pieceOther.role, step1, step0);
                }
            }

            // 走子之后对方不再能马上追到的己方棋子
            System.Collections.Generic.Dictionary<string, ToolsScp.Triple<Vector2Int, Vector2Int, int>> latestStepDictOtherNew = SearchLatestRoute(campOther);
            System.Collections.Generic.Dictionary<string, ToolsScp.Triple<PieceScp.ROLE, int, int>> maxPieceOwnDict
                = new System.Collections.Generic.Dictionary<string, ToolsScp.Triple<PieceScp.ROLE, int, int>>();
            // Collects own face-up pieces (the mover excluded) that the other camp could reach in
            // at most 1 step before the move and needs more steps for after it.
            foreach (VirtualPiece pieceOwn in PieceIter(campOwn, PieceScp.STATUS.FRONT))
            {
                int rowCol0 = (int)pieceOwn.rowCol.x;
                int colCol0 = (int)pieceOwn.rowCol.y;

                // rowCol0是目标子
                if (rowCol0 == rowTo && colCol0 == colTo)
                {
                    continue; 
                }

                string key0 = PieceScp.GetKey(rowCol0, colCol0);
                int step0 = latestStepDictOther.ContainsKey(key0) ? latestStepDictOther[key0].T3 : int.MaxValue;
                int step1 = latestStepDictOtherNew.ContainsKey(key0) ? latestStepDictOtherNew[key0].T3 : int.MaxValue;
                if (step0 <= 1 && step1 > step0)
                {
                    maxPieceOwnDict[key0] = new ToolsScp.Triple<PieceScp.ROLE, int, int>(pieceOwn.role, step0, step1);
                }
            }

            // 吃子后对方一步可以反吃
            bool isDraw = false;
            // isDraw is set when the mover, other than a ZHADAN, still stands on the target, and
            // the other camp now reaches that square in exactly 1 step, fewer than it needed to
            // reach the origin before.
            if (pieces[rowTo, colTo] != null && roleFrom != PieceScp.ROLE.ZHADAN)
            {
                string keyFrom = PieceScp.GetKey(rowFrom, colFrom);
                string keyTo = PieceScp.GetKey(rowTo, colTo);
                int stepFrom = latestStepDictOther.ContainsKey(keyFrom) ? latestStepDictOther[keyFrom].T3 : int.MaxValue;
                int stepTo = latestStepDictOtherNew.ContainsKey(keyTo) ? latestStepDictOtherNew[keyTo].T3 : int.MaxValue;
                if (stepTo < stepFrom && stepTo == 1)
                {
                    isDraw = true;
                }
            }


            // KILL 和 DRAW
            float eScorePieceAction = 0f;
            PieceAction.ID2 id2 = PieceAction.ID2.OTHER;
            // Repeat checks come first. An encoding seen twice in the recent queue falls back to
            // the situation score as OTHER, and three or more marks the move DISCARD, which
            // DividePieceAction drops. The count reads only the queue, so applying the move does
            // not change it.
            if (GetPieceActionCount(pieceAction) == 2)
            {
                id2 = PieceAction.ID2.OTHER;
                eScorePieceAction = EvaluateSituation(campOwn);
            }
            else if (GetPieceActionCount(pieceAction) >= 3)
            {
                id2 = PieceAction.ID2.DISCARD;
                eScorePieceAction = EvaluateSituation(campOwn);
            }
            else if (newPieceTo == null && roleFrom == pieceTo.role) // rangzi
            {
                // 判断是否可吃子，
                // 如果可吃子，解除占位（减分），停留在格子上（-1）
                // 如果不可吃子，尝试计下（不减分，停留在格子上）
                string keyFrom = PieceScp.GetKey(rowFrom, colFrom);
                // Both same-role pieces left the board. If the other camp reached the origin in at
                // most 1 step with a piece whose role differs from the mover's, the result is
                // KILL, scored as the removed enemy piece. Otherwise it is DRAW, scored as the
                // mover's score minus the enemy's.
                if (latestStepDictOther.ContainsKey(keyFrom) && latestStepDictOther[keyFrom].T3 <= 1)
                {
                    int rowColKeyX = latestStepDictOther[keyFrom].T1.x;
                    int rowColKeyY = latestStepDictOther[keyFrom].T1.y;
                    if (pieces[rowColKeyX, rowColKeyY] != null && roleFrom != pieces[rowColKeyX, rowColKeyY].role)
                    {
                        id2 = PieceAction.ID2.KILL;
                        PieceScp.ROLE role = pieceTo.role;
                        eScorePieceAction = CalPieceScore(campOther, role);
                    }
                    else
                    {
                        id2 = PieceAction.ID2.DRAW;
                        PieceScp.ROLE role = pieceTo.role;
                        eScorePieceAction = CalPieceScore(campOwn, roleFrom) - CalPieceScore(campOther, role);
                    }
                }
                else
                {
                    id2 = PieceAction.ID2.DRAW;
                    PieceScp.ROLE role = pieceTo.role;
                    eScorePieceAction = CalPieceScore(campOwn, roleFrom) - CalPieceScore(campOther, role);
                }
            }
            else if (pieceTo != null) // kill
            {
                // A capture that leaves the mover standing is KILL, scored with the taken piece's
                // CalPieceScore. That score is computed after the capture, so it uses the reduced
                // count.
                id2 = PieceAction.ID2.KILL;
                PieceScp.ROLE role = pieceTo.role;
                eScorePieceAction = CalPieceScore(campOther, role);
            }
            else if (maxPieceOwnDict.Count > 0)
            {
                // PROTECT adds, for each shielded piece, its score times 1 − 1/step, where step is
                // the other camp's new step count. A piece now 2 steps away adds half its score,
                // and one that can no longer be reached adds almost all of it.
                id2 = PieceAction.ID2.PROTECT;
                foreach (KeyValuePair<string, ToolsScp.Triple<PieceScp.ROLE, int, int>> keyValuePair in maxPieceOwnDict)
                {
                    PieceScp.ROLE roleX = keyValuePair.Value.T1;
                    int step0X = keyValuePair.Value.T2;
                    int step1X = keyValuePair.Value.T3;
                    float prob = (1.0f - 1.0f / step1X);

                    eScorePieceAction += CalPieceScore(campOwn, roleX) * prob;
                }
            }
            else if (isWillGiveUpOwn)
            {
                // ABDICATE and the immediate-retake case both score the negative of the mover's
                // own piece score.
                id2 = PieceAction.ID2.ABDICATE;
                eScorePieceAction = -1 * CalPieceScore(campOwn, roleFrom);
            }
            else if (isDraw)
            {
                id2 = PieceAction.ID2.DISCARD;
                eScorePieceAction = -1 * CalPieceScore(campOwn, roleFrom);
            }
            else if (maxPieceTargetDict.Count > 0) // attack
            {
                // ATTACK adds each newly closer enemy's score divided by the mover's new step
                // count to it. A target 1 step away adds its full score, and one 3 steps away adds
                // a third.
                id2 = PieceAction.ID2.ATTACK;
                foreach (KeyValuePair<string, ToolsScp.Triple<PieceScp.ROLE, int, int>> keyValuePair in maxPieceTargetDict)
                {
                    PieceScp.ROLE roleX = keyValuePair.Value.T1;
                    int step0X = keyValuePair.Value.T2;
                    int step1X = keyValuePair.Value.T3;
                    float prob = (1.0f / step1X);
                    eScorePieceAction += CalPieceScore(campOther, roleX) * prob;
                }
            }
            else if (encampmentFrom != ChessBoardScp.ENCAMPMENT.XINGYIN && encampmentTo == ChessBoardScp.ENCAMPMENT.XINGYIN)
            {
                id2 = PieceAction.ID2.OCCUPY;
                // OCCUPY gives a fixed table value for entering XINGYIN or KONG from a square of a
                // different type, taken from [2,1] or [0,1] rather than from the target square.
                eScorePieceAction = encampmentScore[2, 1] * 1;
            }
            else if (encampmentFrom != ChessBoardScp.ENCAMPMENT.KONG && encampmentTo == ChessBoardScp.ENCAMPMENT.KONG)
            {
                id2 = PieceAction.ID2.OCCUPY;
                eScorePieceAction = encampmentScore[0, 1] * 1;
            }
            else if (latestStepDictOther.ContainsKey(PieceScp.GetKey(rowFrom, colFrom)) && latestStepDictOther[PieceScp.GetKey(rowFrom, colFrom)].T3 <= 2)
            {
                // ESCAPE applies when the other camp could reach the origin in 2 steps or fewer.
                // If it now reaches the new square in fewer steps, or the straight-line distance
                // from the nearest chaser's square did not grow, the move is scored as OTHER.
                // Otherwise the score is the piece's value times 1 − 1/newSteps, plus 0.1 times
                // each adjacent own piece's score and 0.1 for each empty neighbour.
                id2 = PieceAction.ID2.ESCAPE;
                float pieceScore = CalPieceScore(campOwn, roleFrom);
                int stepOtherCur = latestStepDictOther[PieceScp.GetKey(rowFrom, colFrom)].T3;
                int stepOtherNew = latestStepDictOtherNew.ContainsKey(PieceScp.GetKey(rowTo, colTo)) ? latestStepDictOtherNew[PieceScp.GetKey(rowTo, colTo)].T3 : int.MaxValue;
                float distOtherOld = Vector2Int.Distance(latestStepDictOther[PieceScp.GetKey(rowFrom, colFrom)].T1, 
                    latestStepDictOther[PieceScp.GetKey(rowFrom, colFrom)].T2);
                float distOtherNew = latestStepDictOtherNew.ContainsKey(PieceScp.GetKey(rowTo, colTo)) ? 
                    Vector2Int.Distance(latestStepDictOtherNew[PieceScp.GetKey(rowTo, colTo)].T1, latestStepDictOtherNew[PieceScp.GetKey(rowTo, colTo)].T2) : float.MaxValue;
                if (stepOtherNew < stepOtherCur)
                {
                    eScorePieceAction = EvaluateSituation(campOwn);
                    id2 = PieceAction.ID2.OTHER;
                }
                else if (distOtherNew <= distOtherOld)
                {
                    eScorePieceAction = EvaluateSituation(campOwn);
                    id2 = PieceAction.ID2.OTHER;
                }
                else
                {
                    float prob = 1.0f - 1.0f / stepOtherNew;
                    eScorePieceAction += pieceScore * prob;
                    List<Vector2> pointList = ChessBoardScp.GetNeighbour(rowTo, colTo);
                    foreach (Vector2 pointNeighbour in pointList)
                    {
                        int row = (int)pointNeighbour.x;
                        int col = (int)pointNeighbour.y;
                        VirtualPiece pieceNeighbour = pieces[row, col];
                        ChessBoardScp.ENCAMPMENT encampmentNeighbour = ChessBoardScp.GetEncampment(row, col);
                        if (pieceNeighbour != null && pieceNeighbour.camp == campOwn)
                        {
                            eScorePieceAction += 0.1f * CalPieceScore(campOwn, pieceNeighbour.role);
                        }
                        else
                        {
                            // Both branches add 0.1, so every empty neighbour counts the same. The
                            // vacated origin is one of them when it is adjacent to the target.
                            if (pieceNeighbour == null && (encampmentNeighbour == ChessBoardScp.ENCAMPMENT.XINGYIN || encampmentNeighbour == ChessBoardScp.ENCAMPMENT.KONG))
                            {
                                eScorePieceAction += 0.1f;
                            }
                            else if (pieceNeighbour == null)
                            {
                                eScorePieceAction += 0.1f;
                            }

                        }
                    }
                }
            }
            else
            {
                id2 = PieceAction.ID2.OTHER;
                eScorePieceAction = EvaluateSituation(campOwn);
            }

            // Undoes the move applied earlier; every branch above falls through to this point.
            BackPice();
            return new ToolsScp.Tuple<float, PieceAction.ID2>(eScorePieceAction, id2);
        }

        // 直接评估
        public float EvaluateSituation(PieceScp.CAMP camp, bool debug = false)
        {
            // Weights piece scores ten times as much as encampment scores, and always takes AI
            // minus player, so higher values favour campAI for every caller. Piece scores of 30
            // (AI) and 28 (player) with encampment scores of 5 and 6 give 10·2 + 1·(−1) = 19.
            return 10 * (pieceAIScore - piecePlayerScore) + 1 * (encampmentAIScore - encampmentPlayerScore);
        }

        /// <summary>
        /// Picks a random square from the camp's face-up pieces plus the first face-down piece
        /// found in row-major order, then a random action for it from GenPieceAction(row, col).
        /// Returns null when there is nothing to pick or the chosen piece has no actions. A new
        /// System.Random is created on each call.
        /// </summary>
        public PieceAction RandomGenOnePieceAction(PieceScp.CAMP camp)
        {
            // 获取所有可能走的子
            List<Vector2Int> pieceRowColList = new List<Vector2Int>();
            // rollPiece limits face-down candidates to one, so flipping has the same chance of
            // being picked as any single face-up piece.
            bool rollPiece = false;
            foreach (VirtualPiece piece in PieceIter())
            {
                int row = (int)piece.rowCol.x;
                int col = (int)piece.rowCol.y;
                if (piece.status == PieceScp.STATUS.BACK)
                {
                    if (!rollPiece)
                    {
                        pieceRowColList.Add(new Vector2Int(row, col));
                        rollPiece = true;
                    }
                }
                else
                {
                    if (piece.camp == camp)
                    {
                        pieceRowColList.Add(new Vector2Int(row, col));
                    }
                }
            }

            if (pieceRowColList.Count > 0)
            {
                // 随机选子
                System.Random roleRandom = new System.Random();

                int indexPiece = roleRandom.Next(0, pieceRowColList.Count);
                int row = pieceRowColList[indexPiece].x;
                int col = pieceRowColList[indexPiece].y;
                List<PieceAction> pieceActionList = GenPieceAction(row, col);
                if (pieceActionList.Count > 0)
                {
                    int indexAction = roleRandom.Next(0, pieceActionList.Count);
                    return pieceActionList[indexAction];
                }
            }
            return null;
        }

        // 生成走子
        public List<PieceAction> GenPieceAction(PieceScp.CAMP camp, bool debug = false)
        {
            List<PieceAction> pieceActionListRoll = new List<PieceAction>();   // 翻棋
            List<PieceAction> pieceActionListKillSame = new List<PieceAction>();  // 吃子
            List<PieceAction> pieceActionListMove = new List<PieceAction>();   // 走子
            foreach (VirtualPiece piece in pieces)
            {
                if (piece == null)
                {
                    continue;
                }

                int row = (int)piece.rowCol.x;
                int col = (int)piece.rowCol.y;

                if (piece.status == PieceScp.STATUS.BACK)
                {
                    if (pieceActionListRoll.Count <= 0)
                    {
                        PieceAction pieceAction = new PieceAction();
                        pieceAction.id = PieceAction.ID.ROLL;
                        pieceAction.camp = camp;
                        pieceAction.roll = new Vector2(row, col);
                        pieceAction.status = PieceScp.STATUS.BACK;
                        pieceActionListRoll.Add(pieceAction);
                    }
                }
                else
                {
                    if (piece.camp == camp)
                    {
                        foreach (Vector2 rowColTarget in SearchRoute(row, col))
                        {
                            int rowTgt = (int)rowColTarget.x;
                            int colTgt = (int)rowColTarget.y;
                            PieceAction pieceActionMove = new PieceAction();
                            pieceActionMove.id = PieceAction.ID.MOVE;
                            pieceActionMove.camp = camp;
                            pieceActionMove.role = piece.role;
                            pieceActionMove.status = PieceScp.STATUS.FRONT;
                            pieceActionMove.move = new Vector4(row, col, rowTgt, colTgt);
                            if (pieces[rowTgt, colTgt] != null)
                            {
                                pieceActionListKillSame.Add(pieceActionMove);
                            }
                            else
                            {
                                pieceActionListMove.Add(pieceActionMove);
                            }
                        }
                    }
                }
            }
            List<PieceAction> pieceActionList = new List<PieceAction>();
            pieceActionList.AddRange(pieceActionListKillSame);
            pieceActionList.AddRange(pieceActionListMove);
            pieceActionList.AddRange(pieceActionListRoll);
            return pieceActionList;
        }


        /// <summary>
        /// Actions for one square: a ROLL if the piece is face-down, its SearchRoute moves if it is
        /// face-up, and nothing for any other status. The square must hold a piece.
        /// </summary>
        public List<PieceAction> GenPieceAction(int row, int col)
        {
            List<PieceAction> pieceActionList = new List<PieceAction>();
            VirtualPiece piece = pieces[row, col];
            if (piece.status == PieceScp.STATUS.BACK)
            {
                PieceAction pieceActionRoll = new PieceAction();
                pieceActionRoll.id = PieceAction.ID.ROLL;
                pieceActionRoll.camp = piece.camp;
                pieceActionRoll.roll = new Vector2(row, col);
                pieceActionList.Add(pieceActionRoll);
            }
            else if (piece.status == PieceScp.STATUS.FRONT)
            {
                foreach (Vector2 rowColTarget in SearchRoute(row, col))
                {
                    int rowTgt = (int)rowColTarget.x;
                    int colTgt = (int)rowColTarget.y;
                    PieceAction pieceActionMove = new PieceAction();
                    pieceActionMove.id = PieceAction.ID.MOVE;
                    pieceActionMove.camp = piece.camp;
                    pieceActionMove.role = piece.role;
                    pieceActionMove.move = new Vector4(row, col, rowTgt, colTgt);
                    pieceActionList.Add(pieceActionMove);
                }
            }
            return pieceActionList;
        }

        /// <summary>
        /// Used on the last searched ply. Lists only captures by camp's face-up pieces, with
        /// different-role targets before same-role ones, and always ends with a NONE, so the side
        /// can still decline and the list is never empty.
        /// </summary>
        public List<PieceAction> GenKillPieceAction(PieceScp.CAMP camp, bool debug = false)
        {
            List<PieceAction> pieceActionListKill = new List<PieceAction>();
            List<PieceAction> pieceActionListKillSame = new List<PieceAction>();
            foreach (VirtualPiece piece in PieceIter(camp, PieceScp.STATUS.FRONT))
            {
                int row = (int)piece.rowCol.x;
                int col = (int)piece.rowCol.y;

                foreach (Vector2 rowColTarget in SearchRoute(row, col))
                {
                    int rowTgt = (int)rowColTarget.x;
                    int colTgt = (int)rowColTarget.y;
                    VirtualPiece pieceTgt = pieces[rowTgt, colTgt];
                    if (pieceTgt != null)
                    {
                        PieceAction pieceActionMove = new PieceAction();
                        pieceActionMove.id = PieceAction.ID.MOVE;
                        pieceActionMove.camp = camp;
                        pieceActionMove.role = piece.role;
                        pieceActionMove.move = new Vector4(row, col, rowTgt, colTgt);
                        if (piece.role == pieceTgt.role)
                        {
                            pieceActionListKillSame.Add(pieceActionMove);
                        }
                        else
                        {
                            pieceActionListKill.Add(pieceActionMove);
                        }
                    }
                }
            }
            List<PieceAction> pieceActionList = new List<PieceAction>();
            pieceActionList.AddRange(pieceActionListKill);
            pieceActionList.AddRange(pieceActionListKillSame);
            PieceAction pieceActionNone = new PieceAction();
            pieceActionNone.id = PieceAction.ID.NONE;
            pieceActionList.Add(pieceActionNone);
            return pieceActionList;
        }

        /// <summary>
        /// For each face-up piece of the camp opposite the piece at (row, col), finds a route to it
        /// with the four-argument SearchRoute and emits a MOVE to that route's first point. Pieces
        /// with no route add nothing. An empty square gives an empty list.
        /// </summary>
        public List<PieceAction> GenAttackPieceAction(int row, int col)
        {
            List<PieceAction> pieceActionList = new List<PieceAction>();
            VirtualPiece pieceTgt = pieces[row, col];
            if (pieceTgt == null)
            {
                return pieceActionList;
            }

            PieceScp.CAMP campTgt = pieceTgt.camp;
            PieceScp.CAMP campTgtOther = campTgt == PieceScp.CAMP.RED ? PieceScp.CAMP.BLUE : PieceScp.CAMP.RED;
            foreach (VirtualPiece pieceOwn in PieceIter(campTgtOther, PieceScp.STATUS.FRONT))
            {
                int rowOwn = (int)pieceOwn.rowCol.x;
                int colOwn = (int)pieceOwn.rowCol.y;
                int rowTgt = (int)pieceTgt.rowCol.x;
                int colTgt = (int)pieceTgt.rowCol.y;
                // Each route trial moves and undoes pieces on this board, so the board is back
                // where it started after every call.
                List<Vector2> routeList = SearchRoute(rowOwn, colOwn, rowTgt, colTgt);
                if (routeList.Count > 0)
                {
                    Vector2 rowColNeighbour = routeList[0];
                    int rowNeighbour = (int)rowColNeighbour.x;
                    int colNeighbour = (int)rowColNeighbour.y;
                    PieceAction pieceActionMove = new PieceAction();
                    pieceActionMove.id = PieceAction.ID.MOVE;
                    pieceActionMove.move = new Vector4(rowOwn, colOwn, rowNeighbour, colNeighbour);
                    pieceActionMove.camp = campTgtOther;
                    pieceActionMove.role = pieceOwn.role;
                    pieceActionMove.status = pieceOwn.status;
                    pieceActionList.Add(pieceActionMove);
                }
            }
            return pieceActionList;
        }

        /// <summary>
        /// Scores each action with EvaluatePieceAction, stores the score in eScoreOwn and groups
        /// actions by ID2. DRAW becomes KILL when EvaluatePieceAdvantage for camp is 0 or more, and
        /// TAIL otherwise. DISCARD actions are dropped. Each group is sorted by PieceAction's own
        /// ordering and then reversed, and every ID2 key is present, possibly with an empty list.
        /// </summary>
        public Dictionary<PieceAction.ID2, List<PieceAction>> DividePieceAction(List<PieceAction> pieceActionList, PieceScp.CAMP camp)
        {
            // The advantage is computed once, before the loop, since EvaluatePieceAction leaves
            // the board as it found it.
            float pieceAdvantage = EvaluatePieceAdvantage(camp);
            Dictionary<PieceAction.ID2, List<PieceAction>> dividedPieceAction = new Dictionary<PieceAction.ID2, List<PieceAction>>();

            // 初始化数据
            foreach (PieceAction.ID2 id2 in Enum.GetValues(typeof(PieceAction.ID2)))
            {
                dividedPieceAction[id2] = new List<PieceAction>();
            }

            foreach (PieceAction pieceAction in pieceActionList)
            {
                // 评估值 + 分类
                ToolsScp.Tuple<float, PieceAction.ID2> eEvaluatePiece = EvaluatePieceAction(pieceAction);
                pieceAction.eScoreOwn = eEvaluatePiece.T1;
                pieceAction.eScoreOther = 0;
                PieceAction.ID2 id2 = eEvaluatePiece.T2;

                // 通过 EvaluatePieceAdvantage 判断 DRAW 是 TAIL 还是 KILL
                if (id2 == PieceAction.ID2.DRAW)
                {
                    if (pieceAdvantage >= 0)
                    {
                        id2 = PieceAction.ID2.KILL;
                    }
                    else
                    {
                        id2 = PieceAction.ID2.TAIL;
                    }
                }

                if (id2 == PieceAction.ID2.DISCARD)
                {
                    continue;
                }
                dividedPieceAction[id2].Add(pieceAction);
            }

            // 分组内进行排序
            foreach (PieceAction.ID2 id2 in Enum.GetValues(typeof(PieceAction.ID2)))
            {
                dividedPieceAction[id2].Sort();
                dividedPieceAction[id2].Reverse();
            }

            return dividedPieceAction;
        }

        // 组合动作
        public List<PieceAction> CombinePieceAction(Dictionary<PieceAction.ID2, List<PieceAction>> pieceActionDict)
        {
            List<PieceAction> pieceActionReturnList = new List<PieceAction>();
            Dictionary<PieceAction.ID2, int> dividedIdx = new Dictionary<PieceAction.ID2, int>();
            foreach (PieceAction.ID2 id2 in Enum.GetValues(typeof(PieceAction.ID2)))
            {
                dividedIdx[id2] = -1;
            }

            bool isDone = false;

            foreach (PieceAction pieceAction in pieceActionDict[PieceAction.ID2.KILL])
            {
                pieceActionReturnList.Add(pieceAction);
            }

            while (!isDone)
            {
                isDone = true;
                foreach (PieceAction.ID2 id2 in Enum.GetValues(typeof(PieceAction.ID2)))
                {
                    if (id2 == PieceAction.ID2.KILL)
                    {
                        continue;
                    }
                    if (id2 == PieceAction.ID2.TAIL)
                    {
                        continue;
                    }

                    // Each index starts at −1, so the first pass reads index 0. The loop ends
                    // after a pass in which no group had an action left.
                    int index = dividedIdx[id2];
                    index++;
                    dividedIdx[id2] = index;
                    if (index < pieceActionDict[id2].Count)
                    {
                        pieceActionReturnList.Add(pieceActionDict[id2][index]);
                        isDone = false;
                    }
                }
            }

            foreach (PieceAction pieceAction in pieceActionDict[PieceAction.ID2.TAIL])
            {
                pieceActionReturnList.Add(pieceAction);
            }
            
            return pieceActionReturnList;
        }

        /// <summary>
        /// Chooses which face-down piece to flip by trying six candidate lists in the order 0, 1,
        /// 3, 2, 4, 5 and picking at random within the first non-empty one. With no face-down piece
        /// it returns NONE. Lists 0–2 hold face-down neighbours of camp's face-up pieces on XINGYIN
        /// or KONG; lists 3–5 hold every face-down piece, split by neighbourhood and row.
        /// </summary>
        public PieceAction SelectPieceRoll(PieceScp.CAMP camp)
        {
            // 按照规则选择翻哪个
            List<VirtualPiece> pieceList0 = new List<VirtualPiece>();
            List<VirtualPiece> pieceList1 = new List<VirtualPiece>();
            List<VirtualPiece> pieceList2 = new List<VirtualPiece>();
            List<VirtualPiece> pieceList3 = new List<VirtualPiece>();
            List<VirtualPiece> pieceList4 = new List<VirtualPiece>();
            List<VirtualPiece> pieceList5 = new List<VirtualPiece>();
            foreach (VirtualPiece piece in PieceIter())
            {
                int row = (int)piece.rowCol.x;
                int col = (int)piece.rowCol.y;
                ChessBoardScp.ENCAMPMENT encampment = ChessBoardScp.GetEncampment(row, col);

                // 大营地
                bool isOffBaseRow = true;
                if (row == 0 || row == 11)
                {
                    isOffBaseRow = false;
                }

                if (piece.camp == camp && piece.status == PieceScp.STATUS.FRONT)
                {
                    if (encampment == ChessBoardScp.ENCAMPMENT.XINGYIN || encampment == ChessBoardScp.ENCAMPMENT.KONG)
                    {
                        foreach (Vector2 rowColNeighbour in ChessBoardScp.GetNeighbour(row, col))
                        {
                            int rowNeighbour = (int)rowColNeighbour.x;
                            int colNeighbour = (int)rowColNeighbour.y;
                            VirtualPiece pieceNeighbour = pieces[rowNeighbour, colNeighbour];
                            // A face-down neighbour goes to list 0 if it has no neighbours at all,
                            // to list 1 if none of its neighbours is an empty XINGYIN or KONG
                            // square, and to list 2 otherwise. It is added once for each
                            // qualifying face-up piece beside it, so a piece next to two of them
                            // is twice as likely to be drawn.
                            if (pieceNeighbour != null && pieceNeighbour.status == PieceScp.STATUS.BACK)
                            {
                                // 翻了又换的概率最大
                                List<Vector2> rowColNeighbourNeighbourList = ChessBoardScp.GetNeighbour(rowNeighbour, colNeighbour);
                                if (rowColNeighbourNeighbourList.Count <= 0)
                                {
                                    pieceList0.Add(pieceNeighbour);
                                }
                                else
                                {
                                    bool hasEmptyCampNeighbour = false;
                                    foreach (Vector2 rowColNeighbourNeighbour in rowColNeighbourNeighbourList)
                                    {
                                        int rowNeighbourNeighbour = (int)rowColNeighbourNeighbour.x;
                                        int colNeighbourNeighbour = (int)rowColNeighbourNeighbour.y;
                                        ChessBoardScp.ENCAMPMENT encampmentNeighbourNeighbour = ChessBoardScp.GetEncampment(rowNeighbourNeighbour, colNeighbourNeighbour);
                                        VirtualPiece pieceNeighbourNeighbour = pieces[rowNeighbourNeighbour, colNeighbourNeighbour];
                                        if (pieceNeighbourNeighbour == null)
                                        {
                                            if (encampmentNeighbourNeighbour == ChessBoardScp.ENCAMPMENT.XINGYIN || encampmentNeighbourNeighbour == ChessBoardScp.ENCAMPMENT.KONG)
                                            {
                                                hasEmptyCampNeighbour = true;
                                            }
                                        }
                                    }
                                    if (!hasEmptyCampNeighbour)
                                    {
                                        pieceList1.Add(pieceNeighbour);
                                    }
                                    else
                                    {
                                        pieceList2.Add(pieceNeighbour);
                                    }
                                }
                            }
                        }
                    }
                }
                if (piece.status == PieceScp.STATUS.BACK)
                {
                    // 有突变的概率
                    bool hasFrontPieceNeighbour = false;
                    foreach (Vector2 rowColNeighbour in ChessBoardScp.GetNeighbour(row, col))
                    {
                        int rowNeighbour = (int)rowColNeighbour.x;
                        int colNeighbour = (int)rowColNeighbour.y;
                        VirtualPiece pieceNeighbour = pieces[rowNeighbour, colNeighbour];
                        if (pieceNeighbour != null && pieceNeighbour.status == PieceScp.STATUS.FRONT)
                        {
                            hasFrontPieceNeighbour = true;
                            break;
                        }
                    }
                    // A face-down piece away from rows 0 and 11 goes to list 3 if it has no
                    // face-up neighbour and to list 4 if it has one; any face-down piece on row 0
                    // or 11 goes to list 5.
                    if (!hasFrontPieceNeighbour && isOffBaseRow)
                    {
                        pieceList3.Add(piece);
                    }
                    else if (isOffBaseRow)
                    {
                        pieceList4.Add(piece);
                    } else
                    {
                        pieceList5.Add(piece);
                    }
                }
            }
            PieceAction pieceAction = new PieceAction();
            pieceAction.id = PieceAction.ID.NONE;
            pieceAction.camp = camp;

            System.Random roleRandom = new System.Random();
            if (pieceList0.Count > 0)
            {
                int index = roleRandom.Next(0, pieceList0.Count);
                VirtualPiece piece = pieceList0[index];
                pieceAction.id = PieceAction.ID.ROLL;
                // The flip target is the piece's own rowCol, not a recomputed square.
                pieceAction.roll = piece.rowCol;
            }
            else if (pieceList1.Count > 0)
            {
                int index = roleRandom.Next(0, pieceList1.Count);
                VirtualPiece piece = pieceList1[index];
                pieceAction.id = PieceAction.ID.ROLL;
                pieceAction.roll = piece.rowCol;
            }
            else if (pieceList3.Count > 0)
            {
                int index = roleRandom.Next(0, pieceList3.Count);
                VirtualPiece piece = pieceList3[index];
                pieceAction.id = PieceAction.ID.ROLL;
                pieceAction.roll = piece.rowCol;
            }
            else if (pieceList2.Count > 0)
            {
                int index = roleRandom.Next(0, pieceList2.Count);
                VirtualPiece piece = pieceList2[index];
                pieceAction.id = PieceAction.ID.ROLL;
                pieceAction.roll = piece.rowCol;
            }
            else if (pieceList4.Count > 0)
            {
                int index = roleRandom.Next(0, pieceList4.Count);
                VirtualPiece piece = pieceList4[index];
                pieceAction.id = PieceAction.ID.ROLL;
                pieceAction.roll = piece.rowCol;
            }
            else if (pieceList5.Count > 0)
            {
                int index = roleRandom.Next(0, pieceList5.Count);
                VirtualPiece piece = pieceList5[index];
                pieceAction.id = PieceAction.ID.ROLL;
                pieceAction.roll = piece.rowCol;
            }
            return pieceAction;
        }

        public Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>>> GetStatistic()
        {
            // Per camp and role, counts how many pieces are face-up, face-down and gone. DEAD
            // starts at the role's total and drops by one for each piece on the board, so a total
            // of 3 with one face-up and one face-down piece leaves DEAD at 1. A board piece whose
            // camp or role is missing from pieceTotleNum makes the indexer throw
            // KeyNotFoundException.
            Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>>> retDict
                = new Dictionary<PieceScp.CAMP, Dictionary<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>>>();
            foreach (KeyValuePair<PieceScp.CAMP, Dictionary<PieceScp.ROLE, int>> campPair in pieceTotleNum)
            {
                var camp = campPair.Key;
                foreach (KeyValuePair<PieceScp.ROLE, int> rolePair in campPair.Value)
                {
                    var role = rolePair.Key;
                    var num = rolePair.Value;
                    if (!retDict.ContainsKey(camp))
                    {
                        retDict[camp] = new Dictionary<PieceScp.ROLE, Dictionary<PieceScp.STATUS, int>>();
                    }
                    if (!retDict[camp].ContainsKey(role))
                    {
                        retDict[camp][role] = new Dictionary<PieceScp.STATUS, int>();
                    }
                    retDict[camp][role][PieceScp.STATUS.FRONT] = 0;
                    retDict[camp][role][PieceScp.STATUS.BACK] = 0;
                    retDict[camp][role][PieceScp.STATUS.DEAD] = num;
                }
            }
            foreach (VirtualPiece piece in PieceIter())
            {
                PieceScp.CAMP camp = piece.camp;
                PieceScp.ROLE role = piece.role;
                PieceScp.STATUS status = piece.status;
                retDict[camp][role][status] += 1;
                retDict[camp][role][PieceScp.STATUS.DEAD] -= 1;
            }
            return retDict;
        }

        // 编码 VirChess，方便传输
        public override string ToString()
        {
            // Writes the text the string constructor reads: each on-board piece's own ToString
            // joined by ';', then campPlayer, campAI and the five counters, each after a '|'. Undo
            // history, recent actions and pieceTotleNum are not written.
            List<string> pieceList = new List<string>();
            foreach (VirtualPiece piece in PieceIter())
            {
                pieceList.Add(piece.ToString());
            }
            string campPlayerStr = campPlayer.ToString();
            string campAIStr = campAI.ToString();

            return string.Join(";", pieceList.ToArray()) + "|" + campPlayerStr + "|" + campAIStr
                + "|" + bianshengCntRed + "|" + bianshengCntBlue
                + "|" + rangziCntRed + "|" + rangziCntBlue + "|" + undoCntPlayer;
        }
    }   
}
