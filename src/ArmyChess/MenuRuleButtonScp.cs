/*
 * Opens the rules panel. Start caches the panel and hides it, and Click shows it again with the
 * touch sound.
 */
using UnityEngine;

using AudioControl;

namespace ArmyChess
{
    public class MenuRuleButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Transform menuRuleImage;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            // Looked up before hiding, because GameObject.Find only sees active objects.
            menuRuleImage = GameObject.Find("MenuRuleImage").transform;
            menuRuleImage.gameObject.SetActive(false);
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            menuRuleImage.gameObject.SetActive(true);
        }
    }
}
