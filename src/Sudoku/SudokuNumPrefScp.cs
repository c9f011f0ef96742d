/*
 * Drives one cell of the Sudoku grid. It holds the cell's digit, up to nine pencil-mark draft
 * digits, and the colors of its number, background and outline for each display state. Init must
 * run first, because it finds the child images, builds the draft table and captures the number
 * image's transform. Write either places a digit or shows a wrong one. The Play methods start
 * animator-driven coroutines, and while their flags are set IsWriting blocks further writes.
 * OnDisable clears those flags and restores the number transform if the object is turned off
 * during an animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using home;

namespace Sudoku {
    public class SudokuNumPrefScp : MonoBehaviour {
        #region 格子状态
        /// <summary>
        /// Display states. Each one picks an entry from each color table below.
        /// </summary>
        public enum STATUS {
            RIGHT,
            WRONG,
            UNKOWN,
            CHOOSED,
            HIGHLIGHT,
            LOWLIGHT
        }
        #endregion
        #region 颜色设定，这是静态变量，因此所有的颜色格式都相同
        /// <summary>
        /// Texture paths for digits 0 to 9. SetNum with any other key throws. The color tables
        /// below divide 0–255 components by 255, so LOWLIGHT's alpha of 127.5 becomes 0.5, and
        /// every entry with alpha 0 is fully transparent.
        /// </summary>
        private static Dictionary<int, string> numTexPathDict = new Dictionary<int, string> {
            {0, "Sudoku/Nums/shuzi00" },
            {1, "Sudoku/Nums/shuzi01" },
            {2, "Sudoku/Nums/shuzi02" },
            {3, "Sudoku/Nums/shuzi03" },
            {4, "Sudoku/Nums/shuzi04" },
            {5, "Sudoku/Nums/shuzi05" },
            {6, "Sudoku/Nums/shuzi06" },
            {7, "Sudoku/Nums/shuzi07" },
            {8, "Sudoku/Nums/shuzi08" },
            {9, "Sudoku/Nums/shuzi09" }
        };
        /// <summary>数字颜色</summary>
        private static Dictionary<STATUS, Color> colorNumDict = new Dictionary<STATUS, Color> {
            {STATUS.RIGHT,      new Color(138, 81, 66, 255) / 255f },
            {STATUS.WRONG,      new Color(255, 0, 138, 255) / 255f },
            {STATUS.UNKOWN,     new Color(255, 255, 255, 0) / 255f },
            {STATUS.CHOOSED,    new Color(255, 127, 93, 255) / 255f },
            {STATUS.HIGHLIGHT,  new Color(138, 81, 66, 255) / 255f },
            {STATUS.LOWLIGHT,   new Color(138, 81, 66, 127.5f) / 255f }
        };
        /// <summary>小数字颜色</summary>
        private static Dictionary<STATUS, Color> colorDraftDict = new Dictionary<STATUS, Color> {
            {STATUS.RIGHT,      new Color(100, 100, 100, 255) / 255f },
            {STATUS.WRONG,      new Color(100, 100, 100, 255) / 255f },
            {STATUS.UNKOWN,     new Color(100, 100, 100, 255) / 255f },
            {STATUS.CHOOSED,    new Color(255, 127, 93, 255) / 255f },
            {STATUS.HIGHLIGHT,  new Color(100, 100, 100, 255) / 255f },
            {STATUS.LOWLIGHT,   new Color(100, 100, 100, 255) / 255f }
        };
        /// <summary>底面颜色</summary>
        private static Dictionary<STATUS, Color> colorBGDict = new Dictionary<STATUS, Color> {
            {STATUS.RIGHT,      new Color(255, 255, 255, 0) / 255f },
            {STATUS.WRONG,      new Color(255, 255, 255, 0) / 255f },
            {STATUS.UNKOWN,     new Color(255, 255, 255, 0) / 255f },
            {STATUS.CHOOSED,    new Color(200, 200, 200, 255) / 255f },
            {STATUS.HIGHLIGHT,  new Color(220, 220, 220, 255) / 255f },
            {STATUS.LOWLIGHT,   new Color(255, 255, 255, 0) / 255f }
        };
        /// <summary>轮廓颜色</summary>
        private static Dictionary<STATUS, Color> colorOutlineDict = new Dictionary<STATUS, Color> {
            {STATUS.RIGHT,      new Color(255, 255, 255, 0) / 255f },
            {STATUS.WRONG,      new Color(255, 255, 255, 0) / 255f },
            {STATUS.UNKOWN,     new Color(255, 255, 255, 0) / 255f },
            {STATUS.CHOOSED,    new Color(255, 255, 255, 255) / 255f },
            {STATUS.HIGHLIGHT,  new Color(255, 255, 255, 0) / 255f },
            {STATUS.LOWLIGHT,   new Color(255, 255, 255, 0) / 255f }
        };
        #endregion

        /// <summary>
        /// Design-time cell size. Start scales the draft grid by the actual size divided by these
        /// values.
        /// </summary>
        public float originWidth;
        public float originHeigh;

        private RawImage bgImg;
        private RawImage outlineImg;
        private RawImage numImg;
        private Dictionary<int, RawImage> numDraftDict;

        /// <summary>
        /// These three flags are set by the Play methods and cleared by their coroutines. While any
        /// one is true, IsWriting is true.
        /// </summary>
        private bool isWritingRight;
        private bool isWritingFalse;
        private bool isFulling;
        /// <summary>
        /// -1 means no digit is set. SetColorNum treats any value of 0 or less as empty.
        /// </summary>
        private int n = -1;
        /// <summary>
        /// Captured in Init so that OnDisable can undo whatever an interrupted animation left on
        /// the number image.
        /// </summary>
        private Vector3 numPositionInit;
        private Quaternion numRotationInit;
        private Vector3 numScaleInit;

        /// <summary>
        /// Draft digits currently shown. Only members of this set are visible or can be recolored.
        /// </summary>
        private HashSet<int> nDraft;

        private void Start() {
            RectTransform rtf = GetComponent<RectTransform>();
            // For example, with originWidth 100 and an actual width of 50, ratioW is 0.5.
            float ratioW = rtf.rect.width / originWidth;
            float ratioH = rtf.rect.height / originHeigh;

            RectTransform rtfNumDraft = transform.Find("NumDraft").GetComponent<RectTransform>();
            GridLayoutGroup glgNumDraft = rtfNumDraft.GetComponent<GridLayoutGroup>();
            // Padding is stored as int, so scaled values truncate. A padding of 7 at ratio 0.5
            // becomes 3.
            glgNumDraft.padding.left = (int)(glgNumDraft.padding.left * ratioW);
            glgNumDraft.padding.right = (int)(glgNumDraft.padding.right * ratioW);
            glgNumDraft.padding.top = (int)(glgNumDraft.padding.top * ratioH);
            glgNumDraft.padding.bottom = (int)(glgNumDraft.padding.bottom * ratioH);
            glgNumDraft.cellSize = new Vector2(glgNumDraft.cellSize.x * ratioW, glgNumDraft.cellSize.y * ratioH);
            glgNumDraft.spacing = new Vector2(glgNumDraft.spacing.x * ratioW, glgNumDraft.spacing.y * ratioH);
        }
        /// <summary>
        /// Coroutines stop when the GameObject is deactivated, so the flags they would have cleared
        /// are cleared here. This relies on Init having already set numImg.
        /// </summary>
        private void OnDisable() {
            numImg.transform.position = numPositionInit;
            numImg.transform.rotation = numRotationInit;
            numImg.transform.localScale = numScaleInit;
            if (IsWriting()) {
                if (isWritingFalse) {       // 说明写错了
                    SetColorNum(STATUS.UNKOWN);
                }
                isWritingRight = false;
                isWritingFalse = false;
                isFulling = false;
            }
        }
        /// <summary>
        /// Finds the child images and prepares the draft state. It must be called before any other
        /// public method.
        /// </summary>
        public void Init(int _n) {
            bgImg = transform.Find("BG").GetComponent<RawImage>();
            outlineImg = transform.Find("Outline").GetComponent<RawImage>();
            numImg = transform.Find("Num").GetComponent<RawImage>();
            SetNum(_n);
            // A given digit (n > 0) is shown in the RIGHT color. An empty cell gets a transparent
            // number and background.
            SetColorNum((_n > 0) ? STATUS.RIGHT : STATUS.UNKOWN);
            SetColorBG((_n > 0) ? STATUS.RIGHT : STATUS.UNKOWN);
            SetColorOutline(STATUS.UNKOWN);
            numImg.GetComponent<Animator>().SetTrigger("Circle");

            Transform numDraft = transform.Find("NumDraft");
            this.numDraftDict = new Dictionary<int, RawImage>();
            for (int i = 1; i <= 9; i++) {
                RawImage draftImg = numDraft.Find($"Num{i}").GetComponent<RawImage>();
                numDraftDict[i] = draftImg;
                // All nine draft images start hidden. Their RGB is kept and only the alpha is set
                // to 0.
                draftImg.color = new Color(draftImg.color.r, draftImg.color.g, draftImg.color.b, 0);
            }
            this.nDraft = new HashSet<int>();

            this.numPositionInit = this.numImg.transform.position;
            this.numRotationInit = this.numImg.transform.rotation;
            this.numScaleInit = this.numImg.transform.localScale;
        }
        public bool IsWriting() {
            return isWritingRight || isWritingFalse || isFulling;
        }

        /// <summary>没有动画协程，只是单纯的写入</summary>
        public void Write(int _n, bool isRight) {
            // Writes are ignored while a write or full animation is running.
            if (IsWriting()) {
                return;
            }
            int _nLast = n;
            if (isRight) {
                // A correct digit clears every draft mark in the cell.
                EraseDraft();
                SetNum(_n);
                SetColorNum(STATUS.HIGHLIGHT);
                SetColorBG(STATUS.CHOOSED);
                SetColorOutline(STATUS.CHOOSED);
            } else {
                SetNum(_n);
                SetColorNum(STATUS.WRONG);
                SetColorBG(STATUS.CHOOSED);
                SetColorOutline(STATUS.CHOOSED);
                // n is restored, so the wrong digit is drawn but not stored. GetNum still returns
                // the previous value.
                n = _nLast;
            }
        }
        public void PlayWriteRight() {
            isWritingRight = true;
            StartCoroutine(WriteRightCoroutine());
        }
        public void PlayWriteWrong() {
            isWritingFalse = true;
            StartCoroutine(WriteWrongCoroutine());
        }
        public void PlayFull() {
            isFulling = true;
            StartCoroutine(FullCoroutine());
        }

        /// <summary>
        /// Toggles a draft digit. The first call shows it and a second call hides it. _n must be 1
        /// to 9.
        /// </summary>
        public void WriteDraft(int _n) {
            if (!nDraft.Contains(_n)) {
                RawImage draftImg = numDraftDict[_n];
                draftImg.color = new Color(draftImg.color.r, draftImg.color.g, draftImg.color.b, 1);
                nDraft.Add(_n);
            } else {
                EraseDraft(_n);
            }
        }
        public void ClearDraft(int _n) {
            if (nDraft.Contains(_n)) {
                EraseDraft(_n);
            }
        }
        public void EraseDraft() {
            // Images are hidden while iterating, and the set is cleared only after the loop.
            foreach (int _n in nDraft) {
                RawImage draftImg = numDraftDict[_n];
                draftImg.color = new Color(draftImg.color.r, draftImg.color.g, draftImg.color.b, 0);
            }
            nDraft.Clear();
        }
        public void EraseDraft(int _n) {
            if (nDraft.Contains(_n)) {
                RawImage draftImg = numDraftDict[_n];
                draftImg.color = new Color(draftImg.color.r, draftImg.color.g, draftImg.color.b, 0);
                nDraft.Remove(_n);
            }
        }

        IEnumerator WriteRightCoroutine() {
            Animator animator = numImg.GetComponent<Animator>();
            animator.SetTrigger("Circle");
            // isWritingRight stays true for 2 seconds, which blocks Write for that time.
            yield return new WaitForSeconds(2);
            isWritingRight = false;
        }
        IEnumerator WriteWrongCoroutine() {
            numImg.GetComponent<Animator>().SetTrigger("Shake");
            yield return new WaitForSeconds(1);
            // After the shake, the digit is made transparent through the UNKOWN color.
            SetColorNum(STATUS.UNKOWN);
            isWritingFalse = false;
        }
        IEnumerator FullCoroutine() {
            numImg.GetComponent<Animator>().SetTrigger("Circle_Scale");
            yield return new WaitForSeconds(2);
            isFulling = false;
        }
        public int GetNum() { return n; }
        /// <summary>
        /// The order follows the HashSet's enumeration, so the digits are not sorted.
        /// </summary>
        public int[] GetNumDraft() {
            List<int> numDraftList = new List<int>();
            foreach (int numDraft in nDraft) {
                numDraftList.Add(numDraft);
            }
            return numDraftList.ToArray();
        }

        public void Reset() {
            // SetColorNum still forces transparency when n is 0 or less. Every shown draft returns
            // to the grey UNKOWN draft color.
            SetColorNum(STATUS.RIGHT);
            SetColorBG((n > 0) ? STATUS.RIGHT : STATUS.UNKOWN);
            SetColorOutline(STATUS.UNKOWN);
            foreach (int _nDraft in nDraft) {
                SetColorDraft(STATUS.UNKOWN, _nDraft);
            }
        }
        public void Choose() {
            SetColorNum(STATUS.CHOOSED);
            SetColorBG(STATUS.CHOOSED);
            SetColorOutline(STATUS.CHOOSED);
        }
        public void Choose(int _nDraft) {
            Choose();
            // Also marks one shown draft digit in the CHOOSED color. A digit that is not in the
            // set is left as it is.
            SetColorDraft(STATUS.CHOOSED, _nDraft);
        }
        public void Highlight() {
            SetColorBG(STATUS.HIGHLIGHT);
        }

        private void SetNum(int _n) {
            string numTexPath = numTexPathDict[_n];
            // The texture is loaded from Resources each time a digit is set.
            numImg.texture = Resources.Load<Texture>(numTexPath);
            this.n = _n;
        }
        private void SetColorNum(STATUS _status) {
            // An empty cell always shows a transparent number, whatever status is requested.
            if (n <= 0) {
                numImg.color = colorNumDict[STATUS.UNKOWN];
            } else {
                numImg.color = colorNumDict[_status];
            }
        }
        private void SetColorDraft(STATUS _status, int _n) {
            if (nDraft.Contains(_n)) {
                RawImage draftImg = numDraftDict[_n];
                draftImg.color = colorDraftDict[_status];
            }
        }
        private void SetColorOutline(STATUS _status) {
            outlineImg.color = colorOutlineDict[_status];
        }
        private void SetColorBG(STATUS _status) {
            bgImg.color = colorBGDict[_status];
        }
    }
}
