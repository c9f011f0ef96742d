/*
 * Shows the child help image, which is hidden in Start, when the button is clicked, and localizes
 * its Text first.
 */
using UnityEngine;

namespace CubeClear
{
    public class CubeClearHelpButtonScp : MonoBehaviour
    {
        private Transform cubeClearHelpImg;
        // Use this for initialization
        void Start()
        {
            cubeClearHelpImg = transform.Find("CubeClearHelpImg");
            cubeClearHelpImg.gameObject.SetActive(false);
        }

        public void Click()
        {
            // Looks the child up by name again instead of using the cached field, and sets the
            // text before the image becomes visible.
            Language.LanguageBase.SetLanguage_Text(transform.Find("CubeClearHelpImg").Find("Text"));

            cubeClearHelpImg.gameObject.SetActive(true);
        }
    }
}
