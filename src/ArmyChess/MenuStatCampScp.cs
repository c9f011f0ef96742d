/*
 * Draws one side's piece tally as rows of flag images. Each role has child slots named like
 * "Gongbing_1" up to "Gongbing_6". ClearStat hides every slot for every role, and SetStat then
 * shows the needed slots for one role with a texture chosen by status. MenuStatImageScp calls
 * ClearStat once per side before any SetStat, so slots left over from an earlier tally stay
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ArmyChess
{
    public class MenuStatCampScp : MonoBehaviour
    {
        /// <summary>
        /// The number of slots per role. Every role needs children numbered 1 through this value,
        /// because ClearStat looks up all of them.
        /// </summary>
        private const int maxNum = 6;
        private const string texFlagWhitePath = "ArmyChess/Menu/Stat/tongji03";
        private const string texFlagGrayPath = "ArmyChess/Menu/Stat/tongji04";
        private const string texFlagRedPath = "ArmyChess/Menu/Stat/tongji05";
        private const string texFlagBluePath = "ArmyChess/Menu/Stat/tongji06";
        /// <summary>
        /// The string values are the child-name prefixes that GetStatName joins with a slot number.
        /// </summary>
        private static Dictionary<PieceScp.ROLE, string> roleStatNameDict = new Dictionary<PieceScp.ROLE, string>()
        {
            { PieceScp.ROLE.JUNQI, "Junqi" },
            { PieceScp.ROLE.SILING, "Siling" },
            { PieceScp.ROLE.JUNZHANG, "Junzhang" },
            { PieceScp.ROLE.SIZHANG, "Shizhang" },
            { PieceScp.ROLE.LVZHANG, "Lvzhang" },
            { PieceScp.ROLE.TUANZHANG, "Tuanzhang" },
            { PieceScp.ROLE.YINZHANG, "Yinzhang" },
            { PieceScp.ROLE.LIANZHANG, "Lianzhang" },
            { PieceScp.ROLE.PAIZHANG, "Paizhang" },
            { PieceScp.ROLE.GONGBING, "Gongbing" },
            { PieceScp.ROLE.DILEI, "Dilei" },
            { PieceScp.ROLE.ZHADAN, "Zhadan" },
        };

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        private string GetStatName(PieceScp.ROLE role, int order)
        {
            string roleName = roleStatNameDict[role];
            // For example, role GONGBING with order 2 gives "Gongbing_2".
            return string.Format("{0}_{1}", roleName, order);
        }

        public void ClearStat()
        {
            for (int i = 1; i <= maxNum; i++)
            {
                foreach (KeyValuePair<PieceScp.ROLE, string> item in roleStatNameDict)
                {
                    PieceScp.ROLE role = item.Key;

                    string statName = GetStatName(role, i);
                    Transform statTransform = transform.Find(statName);
                    statTransform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Fills slots from 1 upward: dead pieces first with the white texture, then face-up pieces
        /// in the camp color, then face-down pieces in gray. For example, cntDead 1, cntFront 2 and
        /// cntBack 1 on RED give slot 1 white, slots 2 and 3 red, and slot 4 gray. The three counts
        /// together must not exceed maxNum, because no child exists past that number.
        /// </summary>
        public void SetStat(PieceScp.CAMP camp, PieceScp.ROLE role, int cntFront, int cntBack, int cntDead)
        {
            string texFlagPath = texFlagWhitePath;
            for (int i = 1; i <= cntDead; i++)
            {
                string statName = GetStatName(role, i);
                Transform statTransform = transform.Find(statName);
                statTransform.GetComponent<RawImage>().texture = (Texture)Resources.Load(texFlagPath);
                statTransform.gameObject.SetActive(true);
            }

            // Every camp other than RED uses the blue texture.
            texFlagPath = (camp == PieceScp.CAMP.RED) ? texFlagRedPath : texFlagBluePath;
            for (int i = cntDead + 1; i <= cntDead + cntFront; i++)
            {
                string statName = GetStatName(role, i);
                Transform statTransform = transform.Find(statName);
                statTransform.GetComponent<RawImage>().texture = (Texture)Resources.Load(texFlagPath);
                statTransform.gameObject.SetActive(true);
            }

            for (int i = cntDead + cntFront + 1; i <= cntDead + cntFront + cntBack; i++)
            {
                string statName = GetStatName(role, i);
                Transform statTransform = transform.Find(statName);
                statTransform.GetComponent<RawImage>().texture = (Texture)Resources.Load(texFlagGrayPath);
                statTransform.gameObject.SetActive(true);
            }
        }
    }
}
