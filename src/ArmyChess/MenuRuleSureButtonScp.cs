/*
 * Closes the rules panel, which is this button's parent, and then the menu behind it. It restores
 * the button's scale and color saved in Start and then passes the click to MenuSureButtonScp.
 */
using UnityEngine;
using UnityEngine.UI;

using AudioControl;

namespace ArmyChess
{
    public class MenuRuleSureButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Transform menuRuleImage;
        private MenuSureButtonScp menueSureButtonScp;

        private Vector3 scaleInit;
        private Color colorInit;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            menuRuleImage = transform.parent;
            menueSureButtonScp = GameObject.Find("MenuSureButton").GetComponent<MenuSureButtonScp>();

            // Saved in Start so Click can undo any scale or tint applied while the button was
            // pressed.
            scaleInit = transform.localScale;
            colorInit = transform.GetComponent<Image>().color;
        }
        
        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());
            
            transform.localScale = scaleInit;
            transform.GetComponent<Image>().color = colorInit;
            
            menuRuleImage.gameObject.SetActive(false);
            // Hides the rules panel first, then lets MenuSureButtonScp hide the menu it sits in.
            menueSureButtonScp.Click();
        }
    }
}
