/*
 * Leaves the game for the scene whose name is stored in PlayerPrefs under "home_scene", after
 * playing the touch sound. It then clears the shared VirtualChessBoardRecord.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using AudioControl;
using AIScp;

namespace ArmyChess
{
    public class MenuReturnButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            string sceneAfterGame = PlayerPrefs.GetString("home_scene");
            
            // SceneManager.LoadScene completes in a later frame, so the reset below still runs in
            // this call.
            SceneManager.LoadScene(sceneAfterGame);

            VirtualChessBoardRecord.reset();
        }
    }
}
