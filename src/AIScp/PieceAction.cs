using System;
using UnityEngine;

namespace AIScp
{
    /// <summary>
    /// One action of the game or of the search (a flip, a move, or an undo record), with the scores
    /// that the search gives it; lists of them sort by GetEScore.
    /// </summary>
    public class PieceAction : IComparable<PieceAction>
    {
        public enum ID
        {
            NONE,
            ROLL,
            MOVE,
            REMOVE,
            ROLLANDCHANGE,
        };

        /// <summary>
        /// Categories of EvaluatePieceAction; CombinePieceAction takes them in this order.
        /// </summary>
        public enum ID2
        {
            ROLL,
            OTHER,
            DISCARD,
            KILL,
            DRAW,
            PROTECT,
            ABDICATE,
            ATTACK,
            OCCUPY,
            ESCAPE,
            TAIL,
        };

        public ID id;
        public Vector2 roll;
        /// <summary>
        /// (rowFrom, colFrom, rowTo, colTo).
        /// </summary>
        public Vector4 move;
        public Vector2 remove;
        public PieceScp.CAMP camp;
        public PieceScp.ROLE role;
        public PieceScp.STATUS status;
        public float eScoreOwn;
        public float eScoreOther;

        public float GetEScore()
        {
            return eScoreOwn - eScoreOther;
        }

        /// <summary>
        /// Swaps the two scores, which negates GetEScore (the negamax view of the other side).
        /// </summary>
        public void ExchangeEScore()
        {
            float tmp = eScoreOwn;
            eScoreOwn = eScoreOther;
            eScoreOther = tmp;
        }

        /// <summary>
        /// The same action always gives the same text, so recent actions can be counted.
        /// </summary>
        public string Encode()
        {
            return string.Format("{0}:{1},{2}:{3},{4},{5},{6}:{7},{8}:{9}:{10}", id,
                (int)roll.x, (int)roll.y, (int)move.x, (int)move.y, (int)move.z, (int)move.w,
                (int)remove.x, (int)remove.y, camp, role);
        }

        public int CompareTo(PieceAction other)
        {
            return GetEScore().CompareTo(other.GetEScore());
        }
    }
}
