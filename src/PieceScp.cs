using System.Collections;
using UnityEngine;
using AIScp;

/// <summary>
/// One army chess piece on the board: its camp, role, face and square, its look, and the combat
/// rule (Compare) that the click rule and the whole move search rest on.
/// </summary>
public class PieceScp : MonoBehaviour
{
    /// <summary>
    /// NONE: no winner yet; BOTH: a draw. Stored by name in the saved game.
    /// </summary>
    public enum CAMP
    {
        NONE,
        RED,
        BLUE,
        BOTH,
    };

    /// <summary>
    /// Officers run from SILING down to GONGBING, strongest first; VirtualChessBoard casts ints to
    /// this enum, so the order must stay.
    /// </summary>
    public enum ROLE
    {
        JUNQI,
        SILING,
        JUNZHANG,
        SIZHANG,
        LVZHANG,
        TUANZHANG,
        YINZHANG,
        LIANZHANG,
        PAIZHANG,
        GONGBING,
        DILEI,
        ZHADAN,
    };

    public enum STATUS
    {
        BACK,
        FRONT,
        ROLLING,
        DEAD,
    };

    /// <summary>
    /// Piece size in board picture units: the tap band of one square (see Screen2RowCol).
    /// </summary>
    public const float pieceWidthPicture = 187f;
    public const float pieceHeightPicture = 93f;

    /// <summary>
    /// A flip turns the piece half over in this many frames.
    /// </summary>
    private const int rollingFrames = 10;

    private CAMP camp;
    private ROLE role;
    private STATUS status;
    private Vector2 rowCol;

    public void InitParam(Transform chessBoard, CAMP camp, ROLE role, STATUS status, Vector2 rowCol, bool outline)
    {
        InitParam(chessBoard, camp, role, status, rowCol, 1f, outline);
    }

    /// <summary>
    /// Sizes the piece to one square of the board times scale and shows its face or its back.
    /// </summary>
    public void InitParam(Transform chessBoard, CAMP camp, ROLE role, STATUS status, Vector2 rowCol, float scale, bool outline)
    {
        this.camp = camp;
        this.role = role;
        this.status = status;
        this.rowCol = rowCol;

        ChessBoardScp chessBoardScp = chessBoard.GetComponent<ChessBoardScp>();
        float width = chessBoardScp.WidthPicture2Screen(pieceWidthPicture) / 100f * scale;
        float height = chessBoardScp.HeightPicture2Screen(pieceHeightPicture) / 100f * scale;
        transform.localScale = new Vector3(width, transform.localScale.y, height);

        ShowLook();
        if (outline)
        {
            AddOutline();
        }
        else
        {
            DeOutline();
        }
    }

    /// <summary>
    /// The texture under Resources for a piece: one back for every face-down piece, else one face
    /// for each camp and role.
    /// </summary>
    public static string GetLookPath(CAMP camp, ROLE role, STATUS status)
    {
        if (status == STATUS.BACK)
        {
            return "ArmyChess/Piece/BACK";
        }
        return string.Format("ArmyChess/Piece/{0}_{1}", camp, role);
    }

    private void ShowLook()
    {
        GetComponent<MeshRenderer>().material.mainTexture = (Texture)Resources.Load(GetLookPath(camp, role, status));
    }

    public CAMP GetCamp()
    {
        return camp;
    }

    public ROLE GetRole()
    {
        return role;
    }

    public STATUS GetStatus()
    {
        return status;
    }

    public Vector2 GetRowCol()
    {
        return rowCol;
    }

    /// <summary>
    /// Records the square only; the board animates the position.
    /// </summary>
    public void Move(int row, int col)
    {
        rowCol = new Vector2(row, col);
    }

    /// <summary>
    /// Turns a face-down piece over: it is ROLLING, and the board waits, until its face shows.
    /// </summary>
    public void Rolling()
    {
        status = STATUS.ROLLING;
        StartCoroutine(RollingCoroutine());
    }

    IEnumerator RollingCoroutine()
    {
        // A face-down piece lies turned by 180 degrees; the steps turn it back.
        for (int i = 0; i < rollingFrames; i++)
        {
            transform.Rotate(new Vector3(0, 0, 180f / rollingFrames), Space.Self);
            yield return null;
        }
        status = STATUS.FRONT;
        ShowLook();
    }

    /// <summary>
    /// Shows the outline at its normal size.
    /// </summary>
    public void AddOutline()
    {
        Transform outline = transform.Find("Outline");
        outline.localScale = Vector3.one;
        outline.gameObject.SetActive(true);
    }

    public void DeOutline()
    {
        transform.Find("Outline").gameObject.SetActive(false);
    }

    /// <summary>
    /// Enlarges the outline of the piece in hand, or brings it back to its normal size.
    /// </summary>
    public void ZoomOutline(bool zoom)
    {
        transform.Find("Outline").localScale = zoom ? new Vector3(1.2f, 1f, 1.2f) : Vector3.one;
    }

    public void SetLayer(int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in transform)
        {
            child.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Square key of the route searches; SplitKey gives back the row and the column.
    /// </summary>
    public static string GetKey(int row, int col)
    {
        return row + "_" + col;
    }

    public static string[] SplitKey(string key)
    {
        return key.Split('_');
    }

    /// <summary>
    /// The combat rule, run on the AI's worker threads too: greater than 0 when from takes the
    /// square (an empty one included), 0 when both pieces are lost, less than 0 when the move is not
    /// allowed. No attack loses the attacker alone, so a losing attack is simply not allowed.
    /// </summary>
    public static int Compare(VirtualChessBoard vChessBoard, VirtualPiece from, VirtualPiece to)
    {
        // Only a face-up piece that can move attacks.
        if (from == null || from.status != STATUS.FRONT || from.role == ROLE.DILEI || from.role == ROLE.JUNQI)
        {
            return -1;
        }
        if (to == null)
        {
            return 1;
        }
        // A face-down piece, an own piece and a piece in a camp cannot be attacked.
        if (to.status != STATUS.FRONT || to.camp == from.camp
            || ChessBoardScp.GetEncampment((int)to.rowCol.x, (int)to.rowCol.y) == ChessBoardScp.ENCAMPMENT.XINGYIN)
        {
            return -1;
        }
        // 工兵扛旗: only a GONGBING takes the flag, once its camp has no mine left.
        if (to.role == ROLE.JUNQI)
        {
            return from.role == ROLE.GONGBING && vChessBoard.IsDileiClear(to.camp) ? 1 : -1;
        }
        if (from.role == ROLE.ZHADAN || to.role == ROLE.ZHADAN)
        {
            return 0;
        }
        // 工兵扫雷: only a GONGBING takes a mine.
        if (to.role == ROLE.DILEI)
        {
            return from.role == ROLE.GONGBING ? 1 : -1;
        }
        if (from.role == to.role)
        {
            return 0;
        }
        // The lower the role in the enum, the higher the rank.
        return from.role < to.role ? 1 : -1;
    }
}
