/*
 * Turns sound on or off for the whole game through the persistent VoicePlayScp, found by the
 * object name "VoicePlay". The on/off flag is static, so all switch instances and scenes share it.
 * Update reapplies both the matching sprite and the player's volume every frame. Click plays the
 * touch sound, shows the sprite for the new state, flips the flag and applies the volume at once.
 */
using UnityEngine;
using UnityEngine.UI;
using AudioControl;

namespace Home
{
    public class VoiceSwitchScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;
        private static bool voiceOn = true;
        private string textureVoiceOnPath = "Home/anniushenyin";
        private string textureVoiceOffPath = "Home/anniushenyin01";

        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();
        }

        private void Update()
        {
            string path = voiceOn ? textureVoiceOnPath : textureVoiceOffPath;
            Image img = transform.GetComponent<Image>();
            img.sprite = (Sprite)Resources.Load(path, typeof(Sprite));

            if (voiceOn)
            {
                voicePlayScp.TurnOn();
            }
            else
            {
                voicePlayScp.TurnOff();
            }
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());
            // This picks the sprite for the state about to be set, because the flag only flips on
            // the next line.
            string path = voiceOn ? textureVoiceOffPath : textureVoiceOnPath;
            Image img = transform.GetComponent<Image>();
            img.sprite = (Sprite)Resources.Load(path, typeof(Sprite));
            voiceOn = voiceOn ? false : true;
            if (voiceOn)
            {
                voicePlayScp.TurnOn();
            }
            else
            {
                voicePlayScp.TurnOff();
            }
        }
    }
}
