/*
 * Confirms the second rule page. It hides the page, shows the game title through CanvasScp in
 * every mode except JUNQI_RANGZIFANQI, and then closes the menu through MenuSureButtonScp. The
 * game mode is read once in Start from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

using AudioControl;
using home;

namespace ArmyChess
{
    public class MenuRule2SureButtonScp : MonoBehaviour
    {
        private GameStarterScp.GAMEMODE gameMode;
        private VoicePlayScp voicePlayScp;

        private Transform menuRule2Image;
        private MenuSureButtonScp menueSureButtonScp;

        // Use this for initialization
        void Start()
        {
            // Parsed once, so a mode stored later is not seen by this button.
            gameMode = (GameStarterScp.GAMEMODE)System.Enum.Parse(typeof(GameStarterScp.GAMEMODE), PlayerPrefs.GetString("game_mode"));
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            menuRule2Image = transform.parent;
            // Found while the button is active; GameObject.Find cannot locate it by name once the
            // menu is hidden.
            menueSureButtonScp = GameObject.Find("MenuSureButton").GetComponent<MenuSureButtonScp>();
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            menuRule2Image.gameObject.SetActive(false);

            CanvasScp canvasScp = GameObject.Find("Canvas").GetComponent<CanvasScp>();
            // JUNQI_RANGZIFANQI is the only mode that skips the title here.
            if (gameMode != GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI)
            {
                canvasScp.ShowGameTitle();
            }
            
            // Delegating hides the whole menu and plays the touch sound a second time.
            menueSureButtonScp.Click();
        }
    }
}
