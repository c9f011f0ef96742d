/*
 * Shows two face-up pieces side by side inside this UI rectangle: the moving piece on the left and
 * its target on the right. InitOneToOne creates both from piecePrefab and keeps their PieceScp,
 * GetPiece reads the right-hand piece back, and ClearOneToOne destroys both. GetPiece and
 * ClearOneToOne need a prior InitOneToOne, because the fields are null until then and again after
 * clearing.
 */
using AIScp;
using UnityEngine;

namespace ArmyChess
{
    public class OneToOneImageScp : MonoBehaviour
    {
        public Transform piecePrefab;

        private PieceScp pieceFromScp;
        private PieceScp pieceToScp;

        public OneToOneImageScp()
        {
        }

        // Use this for initialization
        void Start()
        {

        }

        public void InitOneToOne(VirtualPiece _pieceFrom, VirtualPiece _pieceTo)
        {
            Vector3 parentPosition = transform.position;
            Vector3[] corners = new Vector3[4];
            transform.GetComponent<RectTransform>().GetWorldCorners(corners);

            // GetWorldCorners fills the corners clockwise from bottom-left, so corners 0 to 3 span
            // the bottom edge, which is the width.
            float width = Vector3.Distance(corners[0], corners[3]);
            float height = Vector3.Distance(corners[0], corners[1]);

            // Each piece sits a quarter of the width from the center at a height of 1. For
            // example, a width of 4 places them at x minus 1 and x plus 1.
            Vector3 positionFrom = new Vector3(parentPosition.x - 0.25f * width, 1f, parentPosition.z);
            Vector3 positionTo = new Vector3(parentPosition.x + 0.25f * width, 1f, parentPosition.z);

            Transform boardTransform = GameObject.Find("ChessBoard").GetComponent<Transform>();

            Transform pieceFrom = Instantiate(piecePrefab, positionFrom, piecePrefab.rotation);
            pieceFromScp = pieceFrom.GetComponent<PieceScp>();
            // Both copies go on the "UI" layer.
            pieceFromScp.SetLayer(LayerMask.NameToLayer("UI"));
            pieceFromScp.InitParam(boardTransform, _pieceFrom.camp, _pieceFrom.role, PieceScp.STATUS.FRONT, _pieceFrom.rowCol, 0.8f, false);

            Transform pieceTo = Instantiate(piecePrefab, positionTo, piecePrefab.rotation);
            pieceToScp = pieceTo.GetComponent<PieceScp>();
            pieceToScp.SetLayer(LayerMask.NameToLayer("UI"));
            pieceToScp.InitParam(boardTransform, _pieceTo.camp, _pieceTo.role, PieceScp.STATUS.FRONT, _pieceTo.rowCol, 0.8f, false);
        }

        public void ClearOneToOne()
        {
            // Destroyed immediately rather than at the end of the frame, so a following
            // InitOneToOne in the same frame does not overlap them.
            Object.DestroyImmediate(pieceFromScp.gameObject);
            Object.DestroyImmediate(pieceToScp.gameObject);
            pieceFromScp = null;
            pieceToScp = null;
        }

        public VirtualPiece GetPiece()
        {
            // Builds the value from the right-hand piece's current camp, role, status and
            // position, so it reflects any change made after InitOneToOne.
            return new VirtualPiece(pieceToScp.GetCamp(), pieceToScp.GetRole(), pieceToScp.GetStatus(), pieceToScp.GetRowCol());
        }
    }
}
