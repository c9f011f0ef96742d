/*
 * Runs the end-of-round panel and its three buttons. A caller sets the status with SetStatus and
 * then activates the panel, and OnEnable starts GameOverCoroutine for every status except NONE.
 * The coroutine hides all parts and shows a localized notice for three seconds on a transparent
 * background. It may then open the rate panel and a video ad. Finally it shows either the lose
 * layout (sound, sure and relive buttons, statistics chart) or the next-level layout (next button,
 * target score). The buttons call Restart, Relive or NextLevel on the current board and deactivate
 * the panel, found by the name GameOverImg.
 */
using Ads;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CubeClear
{
    /// <summary>
    /// 游戏结束时的
    /// </summary>
    public class GameOverImgScp : MonoBehaviour
    {

        /// <summary>
        /// With NONE, OnEnable does nothing. The other names double as localization keys for the
        /// notice and title text.
        /// </summary>
        public enum STATUS
        {
            NONE,
            GAMEOVER,
            GAMEOVER_NOPUT,
            GAMEOVER_NOSCORE,
            NEXTLEVEL,
            NEXTLEVEL_NOPUT
        }

        // 结束游戏窗口中的静态数据统计组件
        public Transform statisticPref;
        AudioControl.VoicePlayScp voicePlayScp;
        Transform gameOverSureButton;
        Transform gameOverReliveButton;
        Transform gameOverNextButton;
        Transform gameOverBeforeInfoImg;
        Text gameOverTitle; Transform gameOverCurrentInfoImg;
        RectTransform gameOverStatisticRect;
        /// <summary>
        /// Read only when the panel is enabled and inside its coroutine, so SetStatus must come
        /// before activation to take effect.
        /// </summary>
        STATUS status;

        public void SetStatus(STATUS _status)
        {
            status = _status;
        }

        /// <summary>
        /// Uses Awake because Unity calls it before OnEnable when the panel is activated, and the
        /// coroutine started there needs these cached children.
        /// </summary>
        private void Awake()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();
            gameOverSureButton = transform.Find("ButtonLayout").Find("GameOverSureButton");
            gameOverReliveButton = transform.Find("ButtonLayout").Find("GameOverReliveButton");
            gameOverNextButton = transform.Find("ButtonLayout").Find("GameOverNextButton");
            gameOverBeforeInfoImg = transform.Find("GameOverBeforeInfoImg");
            gameOverTitle = transform.Find("Title").GetComponent<Text>();
            gameOverStatisticRect = transform.Find("GameOverStatisticModImg").GetComponent<RectTransform>();
            gameOverCurrentInfoImg = transform.Find("GameOverCurrentInfoImg");
        }

        private void OnEnable()
        {
            switch (status)
            {
                case STATUS.GAMEOVER:
                case STATUS.GAMEOVER_NOPUT:
                case STATUS.GAMEOVER_NOSCORE:
                case STATUS.NEXTLEVEL:
                case STATUS.NEXTLEVEL_NOPUT:
                    StartCoroutine(GameOverCoroutine());
                    break;

                default:
                    break;
            }
        }

        IEnumerator GameOverCoroutine()
        {
            // 获取当前局面 也就是此时看到的局面（因为双缓冲机制 交互在两个board上完成）
            CubeClearBGScp cubeClearBGScp = GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>();
            var board = cubeClearBGScp.GetBoard();
            var gameMode = cubeClearBGScp.gameMode;
            var img = GetComponent<RawImage>();
            // The panel background stays fully transparent while the notice shows, and becomes
            // opaque once the final layout appears.
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0);

            gameOverSureButton.gameObject.SetActive(false);
            gameOverReliveButton.gameObject.SetActive(false);
            gameOverNextButton.gameObject.SetActive(false);
            gameOverTitle.gameObject.SetActive(false);
            gameOverBeforeInfoImg.gameObject.SetActive(false);
            gameOverCurrentInfoImg.gameObject.SetActive(false);
            gameOverStatisticRect.gameObject.SetActive(false);

            if (this.status != STATUS.NONE)
            {
                Language.LanguageBase.SetLanguage_Text(gameOverBeforeInfoImg.transform.Find("Text"), status.ToString());
                gameOverBeforeInfoImg.gameObject.SetActive(true);
                yield return new WaitForSeconds(3);

                // Checked again after the three-second wait.
                if (this.status == STATUS.GAMEOVER ||
                    this.status == STATUS.GAMEOVER_NOPUT ||
                    this.status == STATUS.GAMEOVER_NOSCORE ||
                    this.status == STATUS.NEXTLEVEL ||
                    this.status == STATUS.NEXTLEVEL_NOPUT
                    )
                {
                    Rate.CanvasRateScp canvasRateScp = GameObject.Find("CanvasRate").GetComponent<Rate.CanvasRateScp>();
                    // Adds up the play counts of the four CubeClear modes.
                    int gameClick = home.StatisticScp.GetGameClick(home.GameStarterScp.GAMEMODE.CUBECLEAR_BAIBIAN) +
                                     home.StatisticScp.GetGameClick(home.GameStarterScp.GAMEMODE.CUBECLEAR_LIUBIAN) +
                                     home.StatisticScp.GetGameClick(home.GameStarterScp.GAMEMODE.CUBECLEAR_BAOSHI) +
                                     home.StatisticScp.GetGameClick(home.GameStarterScp.GAMEMODE.CUBECLEAR_XIAOMIEFANGKUAI);
                    // From the third game on the rate panel may show, as its own time rules allow.
                    if (gameClick >= 3)
                    {
                        canvasRateScp.ShowRate();
                    }
                    // Runs for every non-NONE result, whether or not the rate panel was asked to
                    // show. AdsScp decides whether a video actually plays.
                    ShowAds();
                }
            }
            else
            {
                // 如果不出windowBefore窗口 那么就给予2秒钟的停留时间
                // 否则会出现最后一步骤直接进入结束窗口
                yield return new WaitForSeconds(2);
            }

            img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
            gameOverBeforeInfoImg.gameObject.SetActive(false);
            // NONE leaves every part hidden except the now opaque background.
            switch (status)
            {
                case STATUS.NONE:
                    break;

                case STATUS.GAMEOVER:
                case STATUS.GAMEOVER_NOPUT:
                case STATUS.GAMEOVER_NOSCORE:
                    // 游戏结束
                    // 播放音频
                    StartCoroutine(voicePlayScp.PlayAudio_CubeClear_Lose());
                    // 按钮
                    gameOverSureButton.gameObject.SetActive(true);
                    // Relive appears on every losing result. The button itself decides whether to
                    // relive, offer an ad, or ignore the click.
                    gameOverReliveButton.gameObject.SetActive(true);
                    gameOverNextButton.gameObject.SetActive(false);
                    // 标题
                    Language.LanguageBase.SetLanguage_Text(gameOverTitle.transform, status.ToString());
                    gameOverTitle.gameObject.SetActive(true);
                    // 统计图表
                    gameOverStatisticRect.gameObject.SetActive(true);
                    StatisticFactory();

                    break;

                case STATUS.NEXTLEVEL:
                case STATUS.NEXTLEVEL_NOPUT:
                    gameOverSureButton.gameObject.SetActive(false);
                    // After passing a level, relive is offered only in the XIAOMIEFANGKUAI mode.
                    if (gameMode == home.GameStarterScp.GAMEMODE.CUBECLEAR_XIAOMIEFANGKUAI)
                    {
                        gameOverReliveButton.gameObject.SetActive(true);
                    } else
                    {
                        gameOverReliveButton.gameObject.SetActive(false);
                    }
                    gameOverNextButton.gameObject.SetActive(true);
                    Language.LanguageBase.SetLanguage_Text(gameOverTitle.transform, status.ToString());
                    gameOverTitle.gameObject.SetActive(true);
                    gameOverStatisticRect.gameObject.SetActive(false);

                    // 显示目标分数
                    int nextLevelScore = GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().GetNextLevelScore();
                    // Shows the board's next-level target score, left aligned.
                    gameOverCurrentInfoImg.Find("ScoreNextLevel").GetComponent<ScoreScp>().ShowScore(nextLevelScore, ScoreScp.ALIGN.LEFT, false);
                    gameOverCurrentInfoImg.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// 统计信息的工厂函数
        /// 目标是：在gameOverStatisticRect范围内生成统计内容
        /// 1）在试验预制体时 发现预制体有排版问题 且预制体本身的占地面积很大（覆盖原来窗口面积大）
        /// 2）为了能更加正确地显示 应该保证统计面板能完整地显示在原来的面积处
        /// 3）缩放比例：横竖两个分别计算 最后选取较小的
        /// </summary>
        void StatisticFactory()
        {
            // 清空statisticRect的子物体
            foreach (Transform child in gameOverStatisticRect.transform)
            {
                // Removes the chart left from an earlier game over, so charts do not pile up
                // inside the rect.
                DestroyImmediate(child.gameObject);
            }
            // 生成统计信息
            Transform statisticTransform = Instantiate(statisticPref, gameOverStatisticRect.transform.position,
                gameOverStatisticRect.transform.rotation, gameOverStatisticRect.transform);
            statisticTransform.name = "GameOverStatisticImg";
            var statisticRect = statisticTransform.GetComponent<RectTransform>();
            // The smaller of the two axes' scales is taken for both, so the prefab fits the rect and
            // keeps its aspect ratio. For example, a 600x400 rect and a 1200x1000 prefab give scales
            // of 0.5 and 0.4, and 0.4 is used.
            float scaleX = gameOverStatisticRect.sizeDelta.x / statisticRect.sizeDelta.x;
            float scaleY = gameOverStatisticRect.sizeDelta.y / statisticRect.sizeDelta.y;
            float scale = Mathf.Min(scaleX, scaleY);
            // Only x and y are scaled; z keeps the prefab's value.
            statisticTransform.localScale = new Vector3(statisticTransform.localScale.x * scale, statisticTransform.localScale.y * scale, statisticTransform.localScale.z);
            var img = statisticTransform.GetComponent<RawImage>();
            // The chart's own background starts transparent before ShowChartGameOver draws it.
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
            statisticTransform.GetComponent<ToolsStatisticsImgScp>().ShowChartGameOver();
        }

        /// <summary>
        /// 刷新复活按钮
        /// </summary>
        /// <param name="useCnt"></param>
        /// <param name="maxUseCnt"></param>
        public void ResetReliveButton(int useCnt = 0, int maxUseCnt = 3)
        {
            // Forwards to the relive button. The defaults give no free relive and three relives in
            // total, so the button shows Ad.
            gameOverReliveButton.GetComponent<GameOverReliveButtonScp>().Set(useCnt, maxUseCnt);
        }

        public ToolsScp.Tuple<int, int> GetReliveUseCnt()
        {
            // Item order is (useCnt, maxUseCnt): relives usable now without an ad, and relives
            // left in total.
            return gameOverReliveButton.GetComponent<GameOverReliveButtonScp>().GetUseCnt();
        }

        /// <summary>
        /// 显示广告
        /// </summary>
        void ShowAds()
        {
            // Plays a video only when AdsScp allows one now, and passes the current game mode
            // along.
            if (AdsScp.CanShowVideoAds())
            {
                AdsScp.ShowVideoAds(GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().gameMode);
            }
        }
    }

    /// <summary>
    /// Next-level button. It plays the touch sound, moves the board to its next level and closes
    /// the panel.
    /// </summary>
    public class GameOverNextButtonScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;

        private void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();
            Language.LanguageBase.SetLanguage_Image(transform);
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());
            GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().NextLevel();
            GameObject.Find(name: "GameOverImg").SetActive(false);
        }
    }

    /// <summary>
    /// maxUseCnt counts the relives left in total, and useCnt the ones usable now without watching
    /// an ad. Each relive spends one of both.
    /// </summary>
    public class GameOverReliveButtonScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;
        int maxUseCnt = 3; // 最大可使用次数
        int useCnt; // 已使用次数
        Text numberText; // 显示使用次数的文本

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();
            numberText = transform.Find("NumberText").GetComponent<Text>();
            Language.LanguageBase.SetLanguage_Image(transform);
            // Shows the count held before Start, which is 0 unless Set ran earlier, so a fresh
            // button shows Ad.
            Reset(useCnt);
        }

        /// <summary>
        /// 复活按钮中的次数显示刷新
        /// </summary>
        /// <param name="_useCnt"></param>
        public void Reset(int _useCnt = 1)
        {
            useCnt = _useCnt;
            // Display rule: 0 when no relives remain at all, Ad when only an ad can grant one,
            // otherwise the usable count. Example: Set(0, 3) shows Ad. After the ad, useCnt is 1
            // and the button shows 1. One click leaves (0, 2), and the button shows Ad again.
            if(maxUseCnt <= 0)
            {
                numberText.text = "0";
            } else if (useCnt <= 0)
            {
                numberText.text = "Ad";
            } else
            {
                numberText.text = useCnt.ToString();
            }
        }

        public void Set(int _useCnt, int _maxUseCnt)
        {
            useCnt = _useCnt;
            maxUseCnt = _maxUseCnt;
            Reset(useCnt);
        }

        public ToolsScp.Tuple<int, int> GetUseCnt()
        {
            return new ToolsScp.Tuple<int, int> (useCnt, maxUseCnt);
        }

        public void Click()
        {
            // With no relives left in total, clicks are ignored, and no ad is offered.
            if(maxUseCnt <= 0)
            {
                // 次数按完了 看广告也没用了
                return;
            }
            // With no usable relive, this click only offers an ad and does not relive.
            if(useCnt <= 0)
            {
                ShowAds();
                return;
            }
            // Both counts drop, then the board relives and the panel closes.
            useCnt--;
            maxUseCnt--;
            Reset(useCnt);
            StartCoroutine(voicePlayScp.PlayAudio_Touch());
            GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().Relive();
            GameObject.Find(name: "GameOverImg").SetActive(false);
        }

        /// <summary>
        /// 显示广告
        /// </summary>
        void ShowAds()
        {
            var gameMode = GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().gameMode;
            // ReliveAdsFinishHandler is passed in as the callback for a finished ad.
            bool isShowAd = AdsScp.ShowVideoRewardAds(AdsScp.AdsVideoRewardType.RELIVE, gameMode, ReliveAdsFinishHandler);
            // 注意如下判断不能合并之前的判断 会无限循环
            if (!isShowAd)
            {
                // 如果此次不能看视频广告，那么就直接复活
                ReliveAdsFinishHandler();
            }
        }

        /// <summary>
        /// 视频广告观看完毕以后的后处理
        /// </summary>
        void ReliveAdsFinishHandler()
        {
            // Only refills the button to one usable relive and leaves maxUseCnt unchanged. The
            // player still has to click again to relive.
            this.useCnt = 1; // 之前消耗掉的复活次数补回来
            Reset(this.useCnt);
        }
    }

    /// <summary>
    /// Sure button on the lose layout. It restarts the board from scratch and closes the panel.
    /// </summary>
    public class GameOverSureButtonScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;

        private void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();
            Language.LanguageBase.SetLanguage_Image(transform);
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());
            GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().Restart();
            GameObject.Find(name: "GameOverImg").SetActive(false);
        }
    }
}
