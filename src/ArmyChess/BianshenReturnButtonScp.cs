/*
 * Caches the voice player and the three bianshen panel scripts by object name in Start; its Click
 * handler has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ArmyChess
{
    public class BianshenReturnButtonScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;

        BianshenImageScp bianshenImageScp;
        WheelImageScp wheelImageScp;
        OneToOneImageScp oneToOneImageScp;

        // Start is called before the first frame update
        void Start()
        {
            // GameObject.Find matches only active objects, so each named object must be active
            // when Start runs.
            this.voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();

            this.bianshenImageScp = GameObject.Find("BianshenImage").GetComponent<BianshenImageScp>();
            this.wheelImageScp = GameObject.Find("WheelImage").GetComponent<WheelImageScp>();
            this.oneToOneImageScp = GameObject.Find("OneToOneImage").GetComponent<OneToOneImageScp>();
        }

        public void Click()
        {
        }
    }
}
