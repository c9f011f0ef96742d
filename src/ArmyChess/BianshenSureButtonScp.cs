/*
 * Click moves the wheel forward one state: RUNNING calls StopWheel, and WAITOVER becomes IDLE,
 * which BianshenImageScp.IsOver reports as finished; any other status is ignored.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ArmyChess
{
    public class BianshenSureButtonScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;

        // Start is called before the first frame update
        void Start()
        {
            this.voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();
        }

        public void Click()
        {
            WheelImageScp wheelImageScp;

            // The wheel is looked up by name on every click, and Find matches only active objects,
            // so the wheel must be showing.
            wheelImageScp = GameObject.Find("WheelImage").GetComponent<WheelImageScp>();
            if(wheelImageScp.status == WheelImageScp.STATUS.RUNNING)
            {
                wheelImageScp.StopWheel();
            }
            else if(wheelImageScp.status == WheelImageScp.STATUS.WAITOVER)
            {
                wheelImageScp.status = WheelImageScp.STATUS.IDLE;
            }
        }
    }
}
