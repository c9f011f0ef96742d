using UnityEngine;
using UnityEngine.UI;

namespace CubeClear
{
    /// <summary>
    /// A colour button of the COLOUR or LUCKY tool: paints the chosen piece in its colour.
    /// </summary>
    public class ToolsColourButtonScp : MonoBehaviour
    {
        public CubeClearPieceScp.PieceColor pieceColor;

        public void SetAvailable(bool available)
        {
            GetComponent<Button>().interactable = available;
        }

        /// <summary>
        /// Called while the button is hidden; shows the colour's piece on it.
        /// </summary>
        public void SetColor(CubeClearPieceScp.PieceColor color)
        {
            pieceColor = color;
            if (color != CubeClearPieceScp.PieceColor.UNKNOWN)
            {
                string path = CubeClearPieceScp.pieceTexturePathDict[CubeClearPieceScp.PieceShape.FOUR][color];
                GetComponent<RawImage>().texture = Resources.Load<Texture2D>(path);
            }
        }

        public void Click()
        {
            GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().PaintPiece(pieceColor);
        }
    }
}
