/*
 * Restart button for CubeClear. Click plays the touch sound, restores the scale and background
 * color captured in Start, and restarts the board returned by CubeClearBGScp on the CubeClear
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CubeClear
{
    public class CubeClearRestartButtonScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;
        Vector3 scaleInit; // 初始化状态
        Color colorInit; // 点按钮前的背景色
        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();
            scaleInit = transform.localScale;
            colorInit = GetComponent<Image>().color;
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());
            // Puts the button back to its Start-time look before the board restarts.
            transform.localScale = scaleInit;
            GetComponent<Image>().color = colorInit;
            GameObject.Find("CubeClear").GetComponent<CubeClearBGScp>().GetBoard().Restart();
        }
    }
}
