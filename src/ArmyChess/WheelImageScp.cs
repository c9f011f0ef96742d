/*
 * Runs a roulette of pieces. InitWheel lays one UI piece per role on an oval around the wheel's
 * centre, and StartWheel starts a coroutine that moves an outline highlight one piece every 0.1
 * seconds with a tick sound. StopWheel lets it run 3 to 5 more steps, after which it hands the
 * landed role to the BianshenImage object and sets WAITOVER. GetPiece then reads the landed piece
 * and ClearWheel destroys the pieces, so the methods are meant to be called in that order, all
 * sharing needle and pieceList.
 */
using System.Collections;
using System.Collections.Generic;

namespace ArmyChess
{
    public class WheelImageScp : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Transform piecePrefab;

        private AudioControl.VoicePlayScp voicePlayScp;

        private List<PieceInUIScp> pieceList;

        /// <summary>
        /// Index into pieceList of the highlighted piece; 0 after InitWheel, -1 after ClearWheel.
        /// </summary>
        private int needle;

        /// <summary>
        /// RUNNING keeps the highlight cycling, SLOWDOWN ends that loop, and WAITOVER marks that a
        /// role has been chosen.
        /// </summary>
        public enum STATUS
        {
            IDLE,
            RUNNING,
            SLOWDOWN,
            WAITOVER
        }
        public STATUS status = STATUS.IDLE;

        // Use this for initialization
        void Start()
        {
            // 声效控制
            voicePlayScp = UnityEngine.GameObject.Find("VoicePlay")
                .GetComponent<AudioControl.VoicePlayScp>();
        }

        IEnumerator ChooseRole()
        {
            yield return new UnityEngine.WaitForSeconds(0.1f);

            var n = UnityEngine.Random.Range(30, 50);
            // Status is read once per tick, so StopWheel takes effect at the next check, up to 0.1
            // seconds later.
            while (status == STATUS.RUNNING)
            {
                // 熄灭当前灯
                pieceList[needle].DeOutline();

                needle += 1;
                // Wraps to the first piece so the highlight keeps going round the ring.
                if (needle >= pieceList.Count)
                {
                    needle = 0;
                }

                // 点亮指针
                pieceList[needle].AddOutline();

                // 播放滚动声音
                voicePlayScp.PlayAudio_TouchOneShot();

                // 等待
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }

            // 我要停下来了，我跑完这几格就停下来
            var steps = UnityEngine.Random.Range(3, 6);
            // Random.Range with ints excludes the upper bound, so 3, 4 or 5 further steps are
            // taken; status stays SLOWDOWN during them.
            for (var i = 0; i < steps; ++i)
            {
                pieceList[needle].DeOutline();

                needle += 1;
                if (needle >= pieceList.Count)
                {
                    needle = 0;
                }

                // 点亮指针
                pieceList[needle].AddOutline();

                // 播放滚动声音
                voicePlayScp.PlayAudio_TouchOneShot();

                // 等待
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }
            var bianshenImageScp = UnityEngine.GameObject.Find("BianshenImage")
                .GetComponent<BianshenImageScp>();
            bianshenImageScp.SetInfo(pieceList[needle].GetRole());

            // WAITOVER is set only after the landed role has been passed on.
            status = STATUS.WAITOVER;
        }

        public void InitWheel(PieceScp.CAMP camp,
            List<PieceScp.ROLE> roleList)
        {
            var center = transform.position;

            // 圆形转盘，确定位置
            UnityEngine.Vector3[] corners = new UnityEngine.Vector3[4];
            transform.GetComponent<UnityEngine.RectTransform>().GetWorldCorners(corners);
            float width = UnityEngine.Vector3.Distance(corners[0], corners[3]);
            float height = UnityEngine.Vector3.Distance(corners[0], corners[1]);
            // The radius is 40% of the smaller side of the wheel's world rectangle; e.g. 500 by
            // 400 gives r = 160, so pieces sit 160 out along x and 112 along z.
            float r = 0.4f * UnityEngine.Mathf.Min(width, height);
            float r2 = r;
            float r3 = r * 0.7f;

            int count = roleList.Count;
            pieceList = new List<PieceInUIScp>();
            var board = UnityEngine.GameObject.Find("ChessBoard")
                .GetComponent<UnityEngine.Transform>();
            for (int i = 0; i < count; ++i)
            {
                var role = roleList[i];

                // 计算转盘上棋子位置
                UnityEngine.Vector3 position;
                // A single piece sits at the wheel centre.
                if (count == 1)
                {
                    position = center;
                }
                else if (count == 2)
                {
                    float angle = -360f * i / count;
                    angle = angle / 360f * 2 * UnityEngine.Mathf.PI;

                    // Positions are offsets from center on the wheel's plane, at height 1.
                    position = new UnityEngine.Vector3(
                        center.x + r2 * UnityEngine.Mathf.Cos(angle),
                        1f,
                        center.z + r3 * UnityEngine.Mathf.Sin(angle));
                }
                else
                {
                    // Angles run clockwise from the +x side: with 4 pieces, i = 1 gives -90
                    // degrees, -π/2 radians, so cos 0 and sin -1 place it at center.x, center.z -
                    // r3.
                    float angle = -360f * i / count;
                    angle = angle / 360f * 2 * UnityEngine.Mathf.PI;

                    position = new UnityEngine.Vector3(
                        center.x + r2 * UnityEngine.Mathf.Cos(angle),
                        1f,
                        center.z + r3 * UnityEngine.Mathf.Sin(angle));
                }

                // 生成GameObject
                var pTran = UnityEngine.Object.Instantiate(piecePrefab,
                    position, transform.rotation, transform);
                // Each piece is shown face up with the given camp, parented to the wheel and kept
                // in pieceList for the highlight and for ClearWheel.
                pTran.GetComponent<PieceInUIScp>().InitParam(
                    camp, role, PieceScp.STATUS.FRONT, false, 1.0f);

                pieceList.Add(pTran.GetComponent<PieceInUIScp>());
            }
            needle = 0;
        }

        public void StartWheel()
        {
            status = STATUS.RUNNING;
            StartCoroutine(ChooseRole());
        }

        public void StopWheel()
        {
            status = STATUS.SLOWDOWN;
        }

        public void ClearWheel()
        {
            foreach (var p in pieceList)
            {
                UnityEngine.Object.DestroyImmediate(p.gameObject);
            }
            pieceList = null;
            needle = -1;
        }

        public AIScp.VirtualPiece GetPiece()
        {
            // Needs InitWheel to have run and ClearWheel not since, as that sets pieceList to null
            // and needle to -1; the piece comes back face up at (0, 0).
            var p = pieceList[needle];
            return new AIScp.VirtualPiece(p.GetCamp(), p.GetRole(), PieceScp.STATUS.FRONT,
                new UnityEngine.Vector2(0, 0));
        }
    }
}
