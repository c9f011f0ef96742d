/*
 * Keeps a wheel piece's camp and role, stored by InitParam, which also sizes the piece, loads its
 * face texture from Resources and shows or hides its Outline child; the getters read back what
 * InitParam stored.
 */
using UnityEngine;

namespace ArmyChess
{
    /// <summary>
    /// A piece on the transform wheel: its camp and role, its look, and the outline that marks where
    /// the wheel stands.
    /// </summary>
    public class PieceInUIScp : MonoBehaviour
    {
        private PieceScp.CAMP camp;
        private PieceScp.ROLE role;

        public void InitParam(PieceScp.CAMP camp, PieceScp.ROLE role, PieceScp.STATUS status, bool outline, float scale)
        {
            this.camp = camp;
            this.role = role;
            // Multiplies rather than sets, so a second call compounds: the prefab's (1, 0.1, 0.5)
            // with scale 0.8 becomes (0.8, 0.08, 0.4).
            transform.localScale = transform.localScale * scale;
            GetComponent<MeshRenderer>().material.mainTexture = (Texture)Resources.Load(PieceScp.GetLookPath(camp, role, status));
            if (outline)
            {
                AddOutline();
            }
            else
            {
                DeOutline();
            }
        }

        public void AddOutline()
        {
            // Needs a child named Outline, as the PieceInUI prefab has.
            transform.Find("Outline").gameObject.SetActive(true);
        }

        public void DeOutline()
        {
            transform.Find("Outline").gameObject.SetActive(false);
        }

        public PieceScp.CAMP GetCamp()
        {
            return camp;
        }

        public PieceScp.ROLE GetRole()
        {
            return role;
        }
    }
}
