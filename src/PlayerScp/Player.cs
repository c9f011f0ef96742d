using UnityEngine;
using AIScp;
using ToolsScp;

namespace PlayerScp
{
    /// <summary>
    /// One side of the game. OnClick is the click rule of the side to move, for the player's taps and
    /// the AI's replayed clicks alike; AIRun searches this side's action on a worker thread.
    /// </summary>
    public class Player
    {
        private ChessBoardScp chessBoardScp;
        private PieceScp.CAMP camp;
        private AI ai;

        /// <summary>
        /// The own face-up piece picked by the first click, while hasClick is set.
        /// </summary>
        private bool hasClick;
        private int rowClick;
        private int colClick;

        public Player(Transform chessBoard, PieceScp.CAMP camp)
        {
            this.chessBoardScp = chessBoard.GetComponent<ChessBoardScp>();
            this.camp = camp;
        }

        public PieceScp.CAMP GetCamp()
        {
            return camp;
        }

        /// <summary>
        /// A face-down piece is flipped; an own face-up piece is picked; a square that the picked
        /// piece can reach (VirtualChessBoard.SearchRoute) is moved to or attacked. A flip or a move
        /// hands the turn on; any other click does nothing.
        /// </summary>
        public void OnClick(int row, int col)
        {
            Transform piece = chessBoardScp.GetPiece(row, col);
            PieceScp pieceScp = piece != null ? piece.GetComponent<PieceScp>() : null;
            if (pieceScp != null && pieceScp.GetStatus() == PieceScp.STATUS.BACK)
            {
                chessBoardScp.RollPiece(row, col);
                chessBoardScp.TurnPlayer();
                return;
            }
            if (pieceScp != null && pieceScp.GetStatus() == PieceScp.STATUS.FRONT && pieceScp.GetCamp() == camp)
            {
                if (hasClick)
                {
                    chessBoardScp.ZoomOutline(rowClick, colClick, false);
                }
                hasClick = true;
                rowClick = row;
                colClick = col;
                chessBoardScp.AddOutline(row, col);
                chessBoardScp.ZoomOutline(row, col, true);
                return;
            }
            if (!hasClick)
            {
                return;
            }
            VirtualChessBoard vChessBoard = VirtualChessBoard.Create(chessBoardScp);
            foreach (Vector2 rowCol in vChessBoard.SearchRoute(rowClick, colClick))
            {
                if ((int)rowCol.x == row && (int)rowCol.y == col)
                {
                    int compare = PieceScp.Compare(vChessBoard, vChessBoard.pieces[rowClick, colClick], vChessBoard.pieces[row, col]);
                    chessBoardScp.MovePiece(rowClick, colClick, row, col, compare);
                    chessBoardScp.TurnPlayer();
                    return;
                }
            }
        }

        public void ClearClick()
        {
            hasClick = false;
        }

        /// <summary>
        /// Runs on a worker thread: searches this side's next action on the given board.
        /// </summary>
        public PieceAction AIRun(VirtualChessBoard vChessBoard, int threadNum)
        {
            ai = new AI(vChessBoard, camp);
            return ai.NextStep(threadNum);
        }

        /// <summary>
        /// Actions listed and searched by thread idx in the last AIRun.
        /// </summary>
        public Tuple<int, int> AIEffect(int idx)
        {
            return ai.GetPieceActionUsage(idx);
        }
    }
}
