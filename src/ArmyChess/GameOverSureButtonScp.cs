/*
 * Confirms the end of a game: it plays the touch sound, puts back the button's starting scale and
 * color, and then hands off to MenuStartOverButtonScp.StartOverGame. That call records the result
 * and reloads the chess scene.
 */
using UnityEngine;
using UnityEngine.UI;

using AudioControl;

namespace ArmyChess
{
    public class GameOverSureButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Vector3 scaleInit;
        private Color colorInit;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            scaleInit = transform.localScale;
            colorInit = transform.GetComponent<Image>().color;
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            transform.localScale = scaleInit;
            transform.GetComponent<Image>().color = colorInit;

            // Static call, so the start-over button's object is not needed here.
            MenuStartOverButtonScp.StartOverGame();
        }
    }
}
