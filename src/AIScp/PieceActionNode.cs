using System.Collections.Generic;

namespace AIScp
{
    /// <summary>
    /// A node of the search tree: an action, the side that takes it (isOwn) and the replies to it.
    /// The scores are those of the shared action object, which the search fills in.
    /// </summary>
    public class PieceActionNode
    {
        public PieceAction pieceAction;
        public PieceActionNode parent;
        public List<PieceActionNode> children = new List<PieceActionNode>();
        public bool isOwn;

        public PieceActionNode(PieceAction pieceAction, PieceActionNode parent, bool isOwn)
        {
            this.pieceAction = pieceAction;
            this.parent = parent;
            this.isOwn = isOwn;
        }

        /// <summary>
        /// A reply to this action, taken by the other side.
        /// </summary>
        public PieceActionNode AddChild(PieceAction pieceAction)
        {
            PieceActionNode child = new PieceActionNode(pieceAction, this, !isOwn);
            children.Add(child);
            return child;
        }

        public void ClearChildren()
        {
            children = new List<PieceActionNode>();
        }

        /// <summary>
        /// Scores are always from the own side's view: the own side picks the highest child, the
        /// other side the lowest.
        /// </summary>
        private bool IsBetter(PieceActionNode a, PieceActionNode b)
        {
            return a.isOwn ? a.pieceAction.GetEScore() > b.pieceAction.GetEScore() : a.pieceAction.GetEScore() < b.pieceAction.GetEScore();
        }

        /// <summary>
        /// The child that the side to move picks, or null without children.
        /// </summary>
        public PieceActionNode GetBestChild()
        {
            PieceActionNode best = null;
            foreach (PieceActionNode child in children)
            {
                if (best == null || IsBetter(child, best))
                {
                    best = child;
                }
            }
            return best;
        }

        /// <summary>
        /// At most n children, the best for the side to move first.
        /// </summary>
        public List<PieceActionNode> GetBestChildren(int n)
        {
            List<PieceActionNode> sorted = new List<PieceActionNode>(children);
            sorted.Sort((a, b) => IsBetter(a, b) ? -1 : (IsBetter(b, a) ? 1 : 0));
            return sorted.GetRange(0, System.Math.Min(n, sorted.Count));
        }

        /// <summary>
        /// This node, then the best child of each node down to a leaf.
        /// </summary>
        public List<PieceActionNode> GetBestBranch()
        {
            List<PieceActionNode> branch = new List<PieceActionNode>();
            for (PieceActionNode node = this; node != null; node = node.GetBestChild())
            {
                branch.Add(node);
            }
            return branch;
        }

        /// <summary>
        /// Takes the score of the best child for the side to move; a leaf keeps its own.
        /// </summary>
        public void FeedSelf()
        {
            PieceActionNode best = GetBestChild();
            if (best != null)
            {
                pieceAction.eScoreOwn = best.pieceAction.eScoreOwn;
                pieceAction.eScoreOther = best.pieceAction.eScoreOther;
            }
        }

        /// <summary>
        /// Carries this node's score up through every ancestor to the root.
        /// </summary>
        public void UpdateBack()
        {
            for (PieceActionNode node = this; node.parent != null; node = node.parent)
            {
                node.parent.pieceAction.eScoreOwn = node.pieceAction.eScoreOwn;
                node.parent.pieceAction.eScoreOther = node.pieceAction.eScoreOther;
            }
        }

        /// <summary>
        /// True when the best reply to this move takes the moved piece back on its new square.
        /// </summary>
        public bool IsReback()
        {
            PieceActionNode reply = GetBestChild();
            return reply != null && pieceAction.id == PieceAction.ID.MOVE && reply.pieceAction.id == PieceAction.ID.MOVE
                && reply.pieceAction.move.z == pieceAction.move.z && reply.pieceAction.move.w == pieceAction.move.w;
        }
    }
}
