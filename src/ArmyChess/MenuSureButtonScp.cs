/*
 * Closes the in-game menu, which is this button's parent. It plays the touch sound and restores
 * the scale and color the button had at Start. The other panel buttons call Click here as their
 * last step.
 */
using home;
using UnityEngine;
using UnityEngine.UI;

using AIScp;
using AudioControl;

namespace ArmyChess
{
    public class MenuSureButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Transform menuImage;

        private Vector3 scaleInit;
        private Color colorInit;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            menuImage = transform.parent;

            scaleInit = transform.localScale;
            colorInit = transform.GetComponent<Image>().color;
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            transform.localScale = scaleInit;
            transform.GetComponent<Image>().color = colorInit;

            // If the parent carries MenuImageScp, hiding it runs that script's OnDisable, which
            // tells the board the menu has closed.
            menuImage.gameObject.SetActive(false);
        }
    }
}
