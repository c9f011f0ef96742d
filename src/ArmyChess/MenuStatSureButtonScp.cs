/*
 * Closes the statistics panel, which is this button's parent, and then the menu. It restores the
 * button's starting scale and color and passes the click on to MenuSureButtonScp.
 */
using UnityEngine;
using UnityEngine.UI;

using AudioControl;

namespace ArmyChess
{
    public class MenuStatSureButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Transform menuStatImage;
        private MenuSureButtonScp menueSureButtonScp;

        private Vector3 scaleInit;
        private Color colorInit;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            menuStatImage = transform.parent;
            // Cached in Start because GameObject.Find cannot locate the menu button once the menu
            // is hidden.
            menueSureButtonScp = GameObject.Find("MenuSureButton").GetComponent<MenuSureButtonScp>();

            scaleInit = transform.localScale;
            colorInit = transform.GetComponent<Image>().color;
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            transform.localScale = scaleInit;
            transform.GetComponent<Image>().color = colorInit;

            // The panel is hidden before the menu so neither stays visible once the click is
            // handled.
            menuStatImage.gameObject.SetActive(false);
            menueSureButtonScp.Click();
        }
    }
}
