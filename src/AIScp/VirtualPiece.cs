using System.Collections.Generic;
using UnityEngine;

namespace AIScp
{
    /// <summary>
    /// A piece of the virtual board: plain data that the AI's worker threads may use.
    /// </summary>
    public class VirtualPiece
    {
        /// <summary>
        /// Material value of each role, falling with the role's index; CalPieceScore and
        /// GetPieceBaseScore also read it at consecutive indices as a scale for the n-th piece left.
        /// </summary>
        public static Dictionary<PieceScp.ROLE, float> baseScore = new Dictionary<PieceScp.ROLE, float>
        {
            { PieceScp.ROLE.JUNQI, 100f },
            { PieceScp.ROLE.SILING, 10f },
            { PieceScp.ROLE.JUNZHANG, 8f },
            { PieceScp.ROLE.SIZHANG, 6f },
            { PieceScp.ROLE.LVZHANG, 5f },
            { PieceScp.ROLE.TUANZHANG, 4f },
            { PieceScp.ROLE.YINZHANG, 3f },
            { PieceScp.ROLE.LIANZHANG, 2f },
            { PieceScp.ROLE.PAIZHANG, 1.5f },
            { PieceScp.ROLE.GONGBING, 1.2f },
            { PieceScp.ROLE.DILEI, 1f },
            { PieceScp.ROLE.ZHADAN, 0.8f },
        };

        public PieceScp.CAMP camp;
        public PieceScp.ROLE role;
        public PieceScp.STATUS status;
        public Vector2 rowCol;

        public VirtualPiece(PieceScp.CAMP camp, PieceScp.ROLE role, PieceScp.STATUS status, Vector2 rowCol)
        {
            this.camp = camp;
            this.role = role;
            this.status = status;
            this.rowCol = rowCol;
        }

        /// <summary>
        /// Reads back the text of ToString.
        /// </summary>
        public VirtualPiece(string pieceStr)
        {
            string[] fields = pieceStr.Split(',');
            camp = (PieceScp.CAMP)System.Enum.Parse(typeof(PieceScp.CAMP), fields[0]);
            role = (PieceScp.ROLE)System.Enum.Parse(typeof(PieceScp.ROLE), fields[1]);
            status = (PieceScp.STATUS)System.Enum.Parse(typeof(PieceScp.STATUS), fields[2]);
            rowCol = new Vector2(int.Parse(fields[3]), int.Parse(fields[4]));
        }

        public static VirtualPiece Create(PieceScp piece)
        {
            return new VirtualPiece(piece.GetCamp(), piece.GetRole(), piece.GetStatus(), piece.GetRowCol());
        }

        public VirtualPiece Copy()
        {
            return new VirtualPiece(camp, role, status, rowCol);
        }

        public void Move(int row, int col)
        {
            rowCol = new Vector2(row, col);
        }

        public void Roll()
        {
            status = PieceScp.STATUS.FRONT;
        }

        public void RollBack()
        {
            status = PieceScp.STATUS.BACK;
        }

        /// <summary>
        /// Fields joined by ',', free of the board's separators ';' and '|'.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3},{4}", camp, role, status, (int)rowCol.x, (int)rowCol.y);
        }
    }
}
