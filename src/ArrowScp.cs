/*
 * Places a textured arrow on the board to show a one-step move between two cells. InitParam must
 * run before Start, because Start sizes the arrow through the chessBoardScp reference that
 * InitParam sets. InitParam finds the direction from the row and column difference, puts the arrow
 * at the origin cell and loads that direction's texture. Sizes and positions are converted through
 * ChessBoardScp from picture units to screen to world units.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ArrowScp : MonoBehaviour
{
    /// <summary>
    /// Arrow size in board-picture units; Start converts it to screen units and divides by 100 for
    /// the scale.
    /// </summary>
    public const float arrowWidthPicture = 7;
    public const float arrowHeightPicture = 7;

    ChessBoardScp chessBoardScp;

    public enum Direction
    {
        None,
        L, R, U, D,
        LU, LD, RU, RD
    }

    public Dictionary<Direction, string> texturePath = new Dictionary<Direction, string>
    {
        { Direction.L, "ArmyChess/ChessBoard/didongjiantou01" },
        { Direction.R, "ArmyChess/ChessBoard/didongjiantou02" },
        { Direction.U, "ArmyChess/ChessBoard/didongjiantou03" },
        { Direction.D, "ArmyChess/ChessBoard/didongjiantou04" },

        { Direction.LU, "ArmyChess/ChessBoard/didongjiantou05" },
        { Direction.LD, "ArmyChess/ChessBoard/didongjiantou06" },
        { Direction.RU, "ArmyChess/ChessBoard/didongjiantou07" },
        { Direction.RD, "ArmyChess/ChessBoard/didongjiantou08" }
    };

    // Start is called before the first frame update
    void Start()
    {
        float arrowWidthScreen = this.chessBoardScp.WidthPicture2Screen(ArrowScp.arrowWidthPicture);
        float arrowHeightScreen = this.chessBoardScp.HeightPicture2Screen(ArrowScp.arrowHeightPicture);

        // The z scale is also taken from the height, so depth matches the vertical size.
        this.transform.localScale = new Vector3(arrowWidthScreen / 100.0f, arrowHeightScreen / 100.0f, this.chessBoardScp.HeightPicture2Screen(ArrowScp.arrowHeightPicture) / 100.0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitParam(Transform chessBoard, Vector2Int rowColFrom, Vector2Int rowColTo)
    {
        this.chessBoardScp = chessBoard.GetComponent<ChessBoardScp>();

        Direction direction = this.GetDirection(rowColFrom, rowColTo);
        this.SetPosition(rowColFrom.x, rowColFrom.y, direction);

        // Direction.None has no entry, so cells that are not adjacent, or the same cell, throw
        // KeyNotFoundException here.
        string picturePath = this.texturePath[direction];

        MeshRenderer mr = this.transform.GetComponent<MeshRenderer>();
        mr.material.mainTexture = (Texture2D)Resources.Load(picturePath);
    }

    private void SetPosition(int row, int col, Direction dir)
    {
        // Row goes in x and column in y; the height 0.1 lifts the arrow slightly along the world y
        // axis.
        Vector3 pos = this.chessBoardScp.RowCol2Screen(new Vector2(row, col));

        float unitX = this.chessBoardScp.WidthScreen2Unit(pos.x);
        float unitY = this.chessBoardScp.HeightScreen2Unit(pos.y);

        this.transform.position = new Vector3(unitX, 0.1f, unitY);
    }

    private Direction GetDirection(Vector2Int rowColFrom, Vector2Int rowColTo)
    {
        int rowFrom = rowColFrom.x;
        int colFrom = rowColFrom.y;
        int rowTo = rowColTo.x;
        int colTo = rowColTo.y;

        // Worked example: from (3,2) to (4,1) the differences are row 1 and column -1, which gives
        // LU; a higher row means up, and a lower column means left.
        int row = rowTo - rowFrom;
        int col = colTo - colFrom;

        if(0 == row && -1 == col)
        {
            return ArrowScp.Direction.L;
        }
        else if(0 == row && 1 == col)
        {
            return ArrowScp.Direction.R;
        }
        else if(1 == row && 0 == col)
        {
            return ArrowScp.Direction.U;
        }
        else if(-1 == row && 0 == col)
        {
            return ArrowScp.Direction.D;
        }
        else if(1 == row && -1 == col)
        {
            return ArrowScp.Direction.LU;
        }
        else if(-1 == row && -1 == col)
        {
            return ArrowScp.Direction.LD;
        }
        else if(1 == row && 1 == col)
        {
            return ArrowScp.Direction.RU;
        }
        else if(-1 == row && 1 == col)
        {
            return ArrowScp.Direction.RD;
        }

        // Any other difference, including zero or a jump of two, gives None.
        return ArrowScp.Direction.None;
    }
}
