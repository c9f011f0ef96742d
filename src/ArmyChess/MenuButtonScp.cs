/*
 * Opens the in-game menu panel, either blank or straight onto the rule page for a given game mode.
 * Start caches the panel and then hides it, and both Click and ShowMenuRule2Image later reuse that
 * reference.
 */
using UnityEngine;

using AudioControl;
using home;

namespace ArmyChess
{
    public class MenuButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Transform menuImage;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            // GameObject.Find only sees active objects, so the panel is found while still visible
            // and then kept here. Once hidden, it could no longer be found by name.
            menuImage = GameObject.Find("MenuImage").transform;
            menuImage.gameObject.SetActive(false);
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            menuImage.gameObject.SetActive(true);
        }

        public void ShowMenuRule2Image(GameStarterScp.GAMEMODE gameMode)
        {
            // The panel is activated before the rule page is filled, so
            // MenuImageScp.ShowMenuRule2Image may run before that panel's own Start.
            menuImage.gameObject.SetActive(true);
            MenuImageScp menuImageScp = menuImage.GetComponent<MenuImageScp>();
            menuImageScp.ShowMenuRule2Image(gameMode);
        }
    }
}
