namespace AIScp
{
    /// <summary>
    /// The search tree of SearchNextStep: the root stands for the position before the own move, so
    /// its children are own moves.
    /// </summary>
    public class PieceActionTree
    {
        public PieceActionNode nodeRoot = new PieceActionNode(new PieceAction(), null, false);
    }
}
