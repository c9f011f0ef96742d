/*
 * Handles the undo button: a tap plays a touch sound, then undoes at once while the board has
 * player undos left, or else asks for a rewarded video ad whose finish handler resets the board's
 * undo count. SetUndoCount shows the count on the label, or Ad when it is zero or less.
 */
using AudioControl;
using Ads;

namespace ArmyChess
{
    public class UndoButtonScp : UnityEngine.MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;
        private UnityEngine.UI.Text undoCountText;

        // Use this for initialization
        void Start()
        {
            // 声效控制
            voicePlayScp = UnityEngine.GameObject.Find("VoicePlay")
                .GetComponent<VoicePlayScp>();

            undoCountText = transform.Find("UndoCountText")
                .GetComponent<UnityEngine.UI.Text>();
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            var chessBoardScp = UnityEngine.GameObject.Find("ChessBoard")
                .GetComponent<ChessBoardScp>();

            // 如果有次数，就不用显示广告了
            if (chessBoardScp.undoCntPlayer > 0)
            {
                chessBoardScp.Undo();
            } else
            {
                // A false return means no ad was shown; the handler then runs at once, so the
                // undos are reset even without an ad.
                if (!AdsScp.ShowVideoRewardAds(
                    AdsScp.AdsVideoRewardType.UNDO,
                    chessBoardScp.gameMode,
                    UndoAdsFinishHandler,
                    null))
                {
                    // fail
                    UndoAdsFinishHandler();
                }
            }
        }

        private void UndoAdsFinishHandler()
        {
            var chessBoardScp = UnityEngine.GameObject.Find("ChessBoard")
                .GetComponent<ChessBoardScp>();

            chessBoardScp.ResetUndo();
        }

        public void SetUndoCount(int cnt)
        {
            undoCountText.text = cnt > 0 ? cnt.ToString() : "Ad";
        }
    }
}
