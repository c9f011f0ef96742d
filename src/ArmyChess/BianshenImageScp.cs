/*
 * Controls the bianshen panel, which holds a role wheel and a one-to-one view. Awake caches the
 * child texts and the two sub-panel scripts and hides both sub-panels, so each one appears only
 * when StartWheel or StartOneToOne is called. Enabling or disabling the panel sets
 * SetBianshenActive on every object that is both tagged and named "ChessBoard". A caller starts
 * the wheel with a role list, polls IsOver until the wheel status is IDLE, then reads the chosen
 * piece with GetWheelPiece. SetInfo turns a role enum into its display label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace ArmyChess
{
    public class BianshenImageScp : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake from children with fixed names; if a child is missing, Find returns null
        /// and the GetComponent call throws.
        /// </summary>
        Text bianshenTitleText;
        Text bianshenInfoText;
        WheelImageScp wheelImageScp;
        OneToOneImageScp oneToOneImageScp;

        // Awake, not Start: the canvas hides this panel in its Start, and SetTitle is called before
        // the panel is shown again.
        void Awake()
        {
            this.bianshenTitleText = this.transform.Find("BianshenTitle").GetComponent<Text>();
            this.bianshenInfoText = this.transform.Find("BianshenInfo").GetComponent<Text>();
            this.wheelImageScp = this.transform.Find("WheelImage").GetComponent<WheelImageScp>();
            this.oneToOneImageScp = this.transform.Find("OneToOneImage").GetComponent<OneToOneImageScp>();

            // Both sub-panels start hidden; only StartWheel and StartOneToOne show them again.
            this.wheelImageScp.gameObject.SetActive(false);
            this.oneToOneImageScp.gameObject.SetActive(false);
        }

        /// <summary>
        /// FindGameObjectsWithTag returns only active objects, and the name check skips other
        /// objects that carry the same tag.
        /// </summary>
        void OnEnable()
        {
            GameObject[] gameObjectList = GameObject.FindGameObjectsWithTag("ChessBoard");
            foreach(GameObject go in gameObjectList)
            {
                if(go.name == "ChessBoard")
                {
                    go.GetComponent<ChessBoardScp>().SetBianshenActive(true);
                }
            }
        }

        /// <summary>
        /// Mirror of OnEnable, so the board flag is cleared whenever the panel is hidden.
        /// </summary>
        void OnDisable()
        {
            GameObject[] gameObjectList = GameObject.FindGameObjectsWithTag("ChessBoard");
            foreach(GameObject go in gameObjectList)
            {
                if(go.name == "ChessBoard")
                {
                    go.GetComponent<ChessBoardScp>().SetBianshenActive(false);
                }
            }
        }

        public void SetTitle(string str)
        {
            this.bianshenTitleText.text = str;
        }

        /// <summary>
        /// A role not listed, such as the default case, leaves roleStr empty, so the info text ends
        /// with an empty role name.
        /// </summary>
        public void SetInfo(PieceScp.ROLE role)
        {
            string roleStr = string.Empty;

            switch(role)
            {
                case PieceScp.ROLE.JUNQI:
                    roleStr = "军棋";
                    break;
                case PieceScp.ROLE.SILING:
                    roleStr = "司令";
                    break;
                case PieceScp.ROLE.JUNZHANG:
                    roleStr = "军长";
                    break;
                case PieceScp.ROLE.SIZHANG:
                    roleStr = "师长";
                    break;
                case PieceScp.ROLE.LVZHANG:
                    roleStr = "旅长";
                    break;
                case PieceScp.ROLE.TUANZHANG:
                    roleStr = "团长";
                    break;
                case PieceScp.ROLE.YINZHANG:
                    roleStr = "营长";
                    break;
                case PieceScp.ROLE.LIANZHANG:
                    roleStr = "连长";
                    break;
                case PieceScp.ROLE.PAIZHANG:
                    roleStr = "排长";
                    break;
                case PieceScp.ROLE.GONGBING:
                    roleStr = "工兵";
                    break;
                case PieceScp.ROLE.DILEI:
                    roleStr = "地雷";
                    break;
                case PieceScp.ROLE.ZHADAN:
                    roleStr = "炸弹";
                    break;
                default:
                    break;
            }

            this.bianshenInfoText.text = string.Format("已选定角色: {0}", roleStr);
        }

        /// <summary>
        /// The prompt is reset and the wheel shown before InitWheel, and InitWheel must run before
        /// StartWheel.
        /// </summary>
        public void StartWheel(PieceScp.CAMP camp, List<PieceScp.ROLE> roleList = null)
        {
            this.bianshenInfoText.text = "请点击\"确定\"";

            this.wheelImageScp.gameObject.SetActive(true);

            // A null or empty list is replaced by a new nine-role list without JUNQI, GONGBING or
            // DILEI; the caller's own list object is not changed.
            if(roleList == null || roleList.Count <= 0)
            {
                roleList = new List<PieceScp.ROLE>();
                roleList.Add(PieceScp.ROLE.SILING);
                roleList.Add(PieceScp.ROLE.JUNZHANG);
                roleList.Add(PieceScp.ROLE.SIZHANG);
                roleList.Add(PieceScp.ROLE.LVZHANG);
                roleList.Add(PieceScp.ROLE.TUANZHANG);
                roleList.Add(PieceScp.ROLE.YINZHANG);
                roleList.Add(PieceScp.ROLE.LIANZHANG);
                roleList.Add(PieceScp.ROLE.PAIZHANG);
                roleList.Add(PieceScp.ROLE.ZHADAN);
            }

            this.wheelImageScp.InitWheel(camp, roleList);
            this.wheelImageScp.StartWheel();
        }

        public void ClearWheel()
        {
            this.wheelImageScp.ClearWheel();
        }

        /// <summary>
        /// The wheel reaches IDLE when the sure button is clicked while the wheel is in WAITOVER.
        /// </summary>
        public bool IsOver()
        {
            return this.wheelImageScp.status == WheelImageScp.STATUS.IDLE;
        }

        public AIScp.VirtualPiece GetWheelPiece()
        {
            return this.wheelImageScp.GetPiece();
        }

        /// <summary>
        /// Only the one-to-one sub-panel is shown here; the wheel sub-panel keeps whatever state it
        /// had.
        /// </summary>
        public void StartOneToOne(AIScp.VirtualPiece pieceFrom, AIScp.VirtualPiece pieceTo)
        {
            this.oneToOneImageScp.gameObject.SetActive(true);
            this.oneToOneImageScp.InitOneToOne(pieceFrom, pieceTo);
        }
    }
}
