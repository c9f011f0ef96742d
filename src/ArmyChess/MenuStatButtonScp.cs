/*
 * Opens the statistics panel and fills it. Start caches the panel and hides it, and Click shows it
 * and calls ShowStat, which rebuilds the panel from the current board each time it opens.
 */
using UnityEngine;

using AudioControl;

namespace ArmyChess
{
    public class MenuStatButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Transform menuStatImage;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            // Looked up before hiding, since GameObject.Find cannot find inactive objects.
            menuStatImage = GameObject.Find("MenuStatImage").transform;
            menuStatImage.gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            menuStatImage.gameObject.SetActive(true);

            MenuStatImageScp menuStatImageScp = menuStatImage.GetComponent<MenuStatImageScp>();
            // The panel is activated first so its children are active when ShowStat looks them up.
            menuStatImageScp.ShowStat();
        }
    }
}
