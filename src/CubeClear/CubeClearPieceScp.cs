/*
 * Drives one board piece: a sprite chosen by shape and color, a half-transparent shadow mode, an
 * animator-driven highlight, and smoothed moves or fly-away-and-destroy motions run as coroutines.
 * InitParams only stores shape, color and shadow flag, and Start applies them through SetColor and
 * SetShadow, so InitParams has to be called before the piece's first frame. Before a move, each
 * piece asks the parent's CubeClearBoardScp whether any piece is moving in the other direction.
 * moveDirection is NONE only while the piece is idle, and MoveAndDestroy also waits for that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CubeClear
{
    public class CubeClearPieceScp : MonoBehaviour
    {
        /// <summary>
        /// 方块的贴图路径字典
        /// </summary>
        public static Dictionary<PieceShape, Dictionary<PieceColor, string>> pieceTexturePathDict
            = new Dictionary<PieceShape, Dictionary<PieceColor, string>>()
            {
            {
                PieceShape.FOUR,
                new Dictionary<PieceColor, string>()
                {
                    {PieceColor.HONG, "CubeClear/Piece/Fhong"},
                    {PieceColor.HUANG, "CubeClear/Piece/Fhuang"},
                    {PieceColor.LAN, "CubeClear/Piece/Flan"},
                    {PieceColor.LV, "CubeClear/Piece/Flv"},
                    {PieceColor.ZI, "CubeClear/Piece/Fzi"},
                    {PieceColor.HUI, "CubeClear/Piece/zuanshifangkuai"},
                }
            },
            {
                PieceShape.SIX,
                new Dictionary<PieceColor, string>()
                {
                    {PieceColor.HONG, "CubeClear/Piece/Shong"},
                    {PieceColor.HUANG, "CubeClear/Piece/Shuang"},
                    {PieceColor.LAN, "CubeClear/Piece/Slan"},
                    {PieceColor.LV, "CubeClear/Piece/Slv"},
                    {PieceColor.ZI, "CubeClear/Piece/Szi"},
                    {PieceColor.HUI, "CubeClear/Piece/zuanshifangkuai"},
                }
            },
        };

        /// <summary>
        /// UNKNOWN is the default value and has no texture entry. HUI is the only color that maps
        /// to the same texture for both shapes.
        /// </summary>
        public enum PieceColor
        {
            UNKNOWN,
            HONG,
            HUANG,
            LAN,
            LV,
            ZI,
            HUI,
        };
        public enum PieceShape
        {
            UNKNOWN,
            FOUR,
            SIX,
        }
        /// <summary>
        /// NONE marks an idle piece. MoveCoroutine holds DOWN or LEFT for the length of one move.
        /// </summary>
        public enum MoveDirection
        {
            NONE,
            DOWN,
            LEFT,
        }

        /// <summary>
        /// 随机获得一个颜色
        /// </summary>
        /// <returns></returns>
        public static PieceColor RandomGetColor()
        {
            int cntAll = System.Enum.GetNames(typeof(PieceColor)).Length;
            // Random.Range with ints excludes its upper bound. Seven names give Range(1, 6), which
            // yields HONG through ZI and leaves out both UNKNOWN and the last color, HUI.
            return (PieceColor)Random.Range(1, cntAll - 1);
        }

        /// <summary>
        /// 方块的移动方向 动作控制相关
        /// </summary>
        MoveDirection __moveDirection;
        public MoveDirection moveDirection
        {
            get { return __moveDirection; }
        }
        /// <summary>
        /// 方块的形状
        /// </summary>
        PieceShape __pieceShape;
        public PieceShape pieceShape
        {
            get { return __pieceShape; }
        }
        /// <summary>
        /// 方块的颜色
        /// </summary>
        PieceColor __pieceColor;
        public PieceColor pieceColor
        {
            get { return __pieceColor; }
        }
        /// <summary>
        /// 是否是阴影 阴影的透明度更透明 消除时无效
        /// </summary>
        bool __isShadow = false;
        public bool isShadow
        {
            get { return __isShadow; }
        }
        /// <summary>
        /// 是否高亮显示
        /// </summary>
        bool __isHighlight = false;
        public bool isHighlight
        {
            get { return __isHighlight; }
        }

        /// <summary>
        /// Only stores the values and clears the highlight flag. The sprite and alpha are applied
        /// later, in Start.
        /// </summary>
        public void InitParams(PieceShape _pieceShape, PieceColor _pieceColor, bool _isShadow = false)
        {
            __pieceShape = _pieceShape;
            __pieceColor = _pieceColor;
            __isShadow = _isShadow;

            __isHighlight = false;
        }

        private void Start()
        {
            SetColor(this.pieceColor);
            SetShadow(this.isShadow);
        }

        public void SetColor(PieceColor color)
        {
            // Either lookup throws KeyNotFoundException when the shape or color is UNKNOWN,
            // because the table has no entries for it. The texture is loaded from Resources again
            // on every call.
            string path = pieceTexturePathDict[this.pieceShape][color];
            Texture2D texture = (Texture2D)Resources.Load(path);
            // The sprite covers the whole texture and has its pivot at the center.
            Sprite sprite = Sprite.Create(texture,
                new Rect(0, 0, texture.width, texture.height),
                new Vector2(0.5f, 0.5f)
            );
            this.transform.GetComponent<SpriteRenderer>().sprite = sprite;

            // Recorded after the renderer update, so a failed lookup leaves the previous color
            // stored.
            this.__pieceColor = color;
        }

        public void SetShadow(bool _shadow)
        {
            this.__isShadow = _shadow;

            // Only alpha changes: 0.5 for a shadow, 1 otherwise. The renderer's existing RGB tint
            // is kept.
            float alpha = this.isShadow ? 0.5f : 1;
            var spriteRenderer = this.transform.GetComponent<SpriteRenderer>();
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
        }

        /// <summary>
        /// 高亮显示方块
        /// </summary>
        IEnumerator highlightLoopCoroutine = null;
        /// <summary>
        /// With loop, the highlight repeats until StopHighlight, and any running loop is stopped
        /// first so two loops never drive the same animator. Without loop, the animator bool is set
        /// once and nothing in this class clears it.
        /// </summary>
        public void Highlight(bool loop = false)
        {
            if (loop)
            {
                if (highlightLoopCoroutine != null)
                {
                    StopCoroutine(highlightLoopCoroutine);
                }
                __isHighlight = true;
                highlightLoopCoroutine = HighlightLoop();
                StartCoroutine(highlightLoopCoroutine);
            }
            else
            {
                GetComponent<Animator>().SetBool("highlight", true);
            }
        }
        public void StopHighlight()
        {
            // Does not stop the coroutine. HighlightLoop sees the cleared flag and exits after its
            // current cycle.
            __isHighlight = false;
        }

        private IEnumerator HighlightLoop()
        {
            var _animator = this.GetComponent<Animator>();
            while (__isHighlight)
            {
                _animator.SetBool("highlight", true);
                // Polls every 0.1 s until the animator's highlight bool reads false again, then
                // pauses half a second before the next pulse.
                while (_animator.GetBool("highlight") == true)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(0.5f);
            }
        }


        /// <summary>
        /// 方块缓慢移动 最后动作控制的核心
        /// 这里的动作看着很正常 但是记录下的动作链必须是有序的 
        /// 动作只能一个接一个的执行 不然状态会发生异常 游戏会出bug
        /// 所有的动作都必须是有批量性质的
        /// </summary>
        /// <param name="posTo"></param>
        /// <param name="dir"></param>
        public void Move(Vector3 posTo, MoveDirection dir)
        {
            StartCoroutine(MoveCoroutine(posTo, dir));
        }
        IEnumerator MoveCoroutine(Vector3 posTo, MoveDirection dir)
        {
            // The piece's parent must carry a CubeClearBoardScp.
            var cubeClearBoardScp = (transform.parent.GetComponent<CubeClearBoardScp>());
            MoveDirection dirOther = dir == MoveDirection.DOWN ? MoveDirection.LEFT : MoveDirection.DOWN;
            // A move starts only when this piece is idle and the board reports no piece moving in
            // the other direction. For example, a LEFT move waits while any DOWN move runs, so the
            // two batches do not interleave.
            while ((__moveDirection != MoveDirection.NONE) || (cubeClearBoardScp.HavePieceMoving(dirOther)))
            {
                yield return new WaitForSeconds(0.1f);
            }
            __moveDirection = dir;
            float distance = Vector3.Distance(posTo, transform.position);
            Vector3 velocity = Vector3.zero;
            // SmoothDamp with a 0.1 s smooth time eases toward the target until it is under 0.2
            // units away. The position is then snapped exactly to posTo.
            while (distance >= 0.2f)
            {
                transform.position = Vector3.SmoothDamp(transform.position, posTo, ref velocity, 0.1f);
                distance = Vector3.Distance(posTo, transform.position);
                yield return new WaitForSeconds(Time.deltaTime);
            }
            transform.position = posTo;
            // Keeps the direction set for one more frame before marking the piece idle.
            yield return new WaitForSeconds(Time.deltaTime);
            __moveDirection = MoveDirection.NONE;
        }

        /// <summary>
        /// 一段时间后销毁该物体
        /// </summary>
        /// <param name="seconds"></param>
        public void DestroyAfterWhile(float seconds = 1)
        {
            StartCoroutine(DestroyAfterWhileCoroutine(seconds));
        }
        IEnumerator DestroyAfterWhileCoroutine(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            // Destroying the object also ends every coroutine running on it.
            DestroyImmediate(this.gameObject);
        }

        /// <summary>
        /// 将该方块从当前位置移动到目标点然后销毁
        /// </summary>
        /// <param name="posTo"></param>
        public void MoveAndDestroy(Vector3 posTo)
        {
            StartCoroutine(MoveAndDestroyCoroutine(posTo));
        }
        IEnumerator MoveAndDestroyCoroutine(Vector3 posTo)
        {
            // Waits for any running move to finish before the fly-away starts.
            while (this.__moveDirection != MoveDirection.NONE)
            {
                yield return new WaitForSeconds(0.1f);
            }
            Highlight(false);
            // A random float delay of 0.5 to 1 s, bounds included, staggers pieces that are
            // cleared at the same time.
            float delay = Random.Range(0.5f, 1f);
            yield return new WaitForSeconds(delay);
            float distance = Vector3.Distance(posTo, transform.position);
            Vector3 velocity = Vector3.zero;
            while (distance >= 0.2f)
            {
                // Uses a 0.2 s smooth time, slower than Move. The piece is destroyed once it is
                // within 0.2 units, without snapping to posTo.
                transform.position = Vector3.SmoothDamp(transform.position, posTo, ref velocity, 0.2f);
                distance = Vector3.Distance(posTo, transform.position);
                yield return new WaitForSeconds(Time.deltaTime);
            }
            DestroyImmediate(this.gameObject);
        }
    }
}
