/*
 * Runs the in-game canvas. Start caches the child panels and leaves only the menu button visible.
 * Update fades the title image with alpha equal to the cosine of a phase that grows by 0.05 each
 * frame, and hides the image once the alpha reaches zero. SetCamp runs a coroutine that fades the
 * camp badges the same way, but in 0.1 s steps. GameOver and GameDrawQuest fill one shared panel
 * and only swap its button sprites, and DebugInfo writes into the debug text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using AIScp;


namespace ArmyChess
{
    public class CanvasScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;

        Transform menuButton;
        Transform bianshenImage;
        Transform gameOverImage;
        Transform debugInfoImage;
        Transform debugInfoTex;

        Transform fireworks;
        Transform shower;

        Transform campPlayer;
        Transform campAI;

        RawImage gameTitleImage;
        Color gameTitleColor;
        float gameTitleShade;

        /// <summary>
        /// Maps a camp to its badge texture path; only RED and BLUE have keys, so any other camp
        /// throws KeyNotFoundException in SetCampCoroutine.
        /// </summary>
        Dictionary<PieceScp.CAMP, string> texCampResource = new Dictionary<PieceScp.CAMP, string>
        {
            { PieceScp.CAMP.RED, "ArmyChess/Menu/Stat/tongji09" },
            { PieceScp.CAMP.BLUE, "ArmyChess/Menu/Stat/tongji08" }
        };

        /// <summary>
        /// Button sprite paths: the draw request uses Tongyi and Jujue, and game over uses
        /// Zailaiyipan and Fanhui on the same two buttons.
        /// </summary>
        public const string texPathTongyi = "ArmyChess/Menu/caidanAnniutongyi";
        public const string texPathJujue = "ArmyChess/Menu/caidanAnniujujue";
        public const string texPathZailaiyipan = "ArmyChess/Menu/caidanzailaiyiju";
        public const string texPathFanhui = "ArmyChess/Menu/caidanAnniufanhui";

        // Start is called before the first frame update
        void Start()
        {
            this.voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();

            this.menuButton = this.transform.Find("MenuButton");
            this.bianshenImage = this.transform.Find("BianshenImage");
            this.gameOverImage = this.transform.Find("GameOverImage");
            this.debugInfoImage = this.transform.Find("DebugInfoImage");
            // The debug text is a child of the debug image, not a direct child of the canvas.
            this.debugInfoTex = this.debugInfoImage.Find("DebugInfoText");

            this.fireworks = this.transform.Find("Fireworks");
            this.shower = this.transform.Find("Shower");

            this.campPlayer = this.transform.Find("CampPlayer");
            this.campAI = this.transform.Find("CampAI");

            this.menuButton.gameObject.SetActive(true);
            this.bianshenImage.gameObject.SetActive(false);
            this.gameOverImage.gameObject.SetActive(false);
            this.debugInfoImage.gameObject.SetActive(false);
            this.fireworks.gameObject.SetActive(false);
            this.shower.gameObject.SetActive(false);
            this.campPlayer.gameObject.SetActive(false);
            this.campAI.gameObject.SetActive(false);

            this.gameTitleImage = this.transform.Find("GameTitleImage").GetComponent<RawImage>();
            // The original colour is kept so that ShowGameTitle can restore full opacity each time
            // it is called.
            this.gameTitleColor = this.gameTitleImage.color;
            this.gameTitleShade = 0;

            this.gameTitleImage.gameObject.SetActive(false);
        }

        public void ShowRuleImage(home.GameStarterScp.GAMEMODE gameMode)
        {
            MenuButtonScp mbs = this.menuButton.GetComponent<MenuButtonScp>();
            mbs.ShowMenuRule2Image(gameMode);
        }

        /// <summary>
        /// The colour and the phase are reset, so a repeated call restarts the fade from full
        /// opacity.
        /// </summary>
        public void ShowGameTitle()
        {
            this.gameTitleImage.gameObject.SetActive(true);
            this.gameTitleImage.color = this.gameTitleColor;
            this.gameTitleShade = 0;

            StartCoroutine(this.voicePlayScp.PlayAudio_ArmyChess_GameBegin());
        }

        // Update is called once per frame
        void Update()
        {
            if(this.gameTitleImage.gameObject.activeSelf == true)
            {
                // Cosine first falls below zero past about 1.571; 31 steps give 1.55 (alpha about
                // 0.02), and the 32nd step gives 1.6, so the title hides after 32 frames however
                // long those frames take.
                this.gameTitleShade += 0.05f;

                float alpha = Mathf.Cos(this.gameTitleShade);
                if(alpha <= 0)
                {
                    this.gameTitleImage.gameObject.SetActive(false);
                }
                else
                {
                    this.gameTitleImage.color = new Color(this.gameTitleImage.color.r,
                                                          this.gameTitleImage.color.g,
                                                          this.gameTitleImage.color.b,
                                                          alpha);
                }
            }
        }

        IEnumerator SetCampCoroutine(PieceScp.CAMP _campPlayer, PieceScp.CAMP _campAI)
        {
            // Textures are chosen by camp through texCampResource.
            this.campPlayer.GetComponent<RawImage>().texture = (Texture2D)Resources.Load(this.texCampResource[_campPlayer]);
            this.campAI.GetComponent<RawImage>().texture = (Texture2D)Resources.Load(this.texCampResource[_campAI]);

            RawImage campPlayerImg = this.campPlayer.GetComponent<RawImage>();
            RawImage campAIImg = this.campAI.GetComponent<RawImage>();
            Text campPlayerText = this.campPlayer.Find("Text").GetComponent<Text>();
            Text campAIText = this.campAI.Find("Text").GetComponent<Text>();

            // Alpha is reset to 1 on every child, so a second SetCamp call starts fully visible.
            campPlayerImg.color = new Color(campPlayerImg.color.r, campPlayerImg.color.g, campPlayerImg.color.b, 1);
            campAIImg.color = new Color(campAIImg.color.r, campAIImg.color.g, campAIImg.color.b, 1);
            campPlayerText.color = new Color(campPlayerText.color.r, campPlayerText.color.g, campPlayerText.color.b, 1);
            campAIText.color = new Color(campAIText.color.r, campAIText.color.g, campAIText.color.b, 1);

            this.campPlayer.gameObject.SetActive(true);
            this.campAI.gameObject.SetActive(true);

            float alpha = 1;
            float shade = 0;
            while(true)
            {
                bool over = false;

                shade += 0.05f;

                // Shade rises by 0.05 every 0.1 s; cosine turns negative on the 32nd step after 31
                // waits, so the fade takes about 3.1 s.
                alpha = Mathf.Cos(shade);
                // Alpha is clamped to 0 for the last update and the loop then exits; the badges
                // stay active but fully transparent.
                if(alpha < 0.0f)
                {
                    alpha = 0.0f;
                    over = true;
                }

                campPlayerImg.color = new Color(campPlayerImg.color.r, campPlayerImg.color.g, campPlayerImg.color.b, alpha);
                campAIImg.color = new Color(campAIImg.color.r, campAIImg.color.g, campAIImg.color.b, alpha);
                campPlayerText.color = new Color(campPlayerText.color.r, campPlayerText.color.g, campPlayerText.color.b, alpha);
                campAIText.color = new Color(campAIText.color.r, campAIText.color.g, campAIText.color.b, alpha);

                if(over == true)
                {
                    break;
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        public void SetCamp(PieceScp.CAMP _campPlayer, PieceScp.CAMP _campAI)
        {
            StartCoroutine(this.SetCampCoroutine(_campPlayer, _campAI));
        }

        public Transform GetBianshenImage()
        {
            return this.bianshenImage;
        }

        /// <summary>
        /// win only adds the shower effect; the fireworks are not touched here.
        /// </summary>
        public void GameOver(string title, string info, bool win)
        {
            Text gameOverTitleText = this.gameOverImage.Find("GameOverTitleText").GetComponent<Text>();
            Text gameOverInfoText = this.gameOverImage.Find("GameOverInfoText").GetComponent<Text>();
            Image gameOverSureButton = this.gameOverImage.Find("GameOverSureButton").GetComponent<Image>();
            Image gameOverReturnButton = this.gameOverImage.Find("GameOverReturnButton").GetComponent<Image>();

            gameOverTitleText.text = title;
            gameOverInfoText.text = info;

            gameOverSureButton.sprite = (Sprite)Resources.Load(CanvasScp.texPathZailaiyipan, typeof(Sprite));
            gameOverReturnButton.sprite = (Sprite)Resources.Load(CanvasScp.texPathFanhui, typeof(Sprite));

            this.gameOverImage.gameObject.SetActive(true);

            if(win == true)
            {
                this.shower.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Same panel as GameOver, but with agree and reject sprites, and the shower is not shown.
        /// </summary>
        public void GameDrawQuest(string title, string info)
        {
            Text gameOverTitleText = this.gameOverImage.Find("GameOverTitleText").GetComponent<Text>();
            Text gameOverInfoText = this.gameOverImage.Find("GameOverInfoText").GetComponent<Text>();
            Image gameOverSureButton = this.gameOverImage.Find("GameOverSureButton").GetComponent<Image>();
            Image gameOverReturnButton = this.gameOverImage.Find("GameOverReturnButton").GetComponent<Image>();

            gameOverTitleText.text = title;
            gameOverInfoText.text = info;
            gameOverSureButton.sprite = (Sprite)Resources.Load(CanvasScp.texPathTongyi, typeof(Sprite));
            gameOverReturnButton.sprite = (Sprite)Resources.Load(CanvasScp.texPathJujue, typeof(Sprite));

            this.gameOverImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only the text changes; nothing here shows the debug panel, which Start hid.
        /// </summary>
        public void DebugInfo(string info)
        {
            this.debugInfoTex.GetComponent<Text>().text = info;
        }
    }
}
