/*
 * Plays the touch sound and loads the scene whose name is stored under the PlayerPrefs key
 * home_scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CubeClear
{
    public class CubeClearReturnButtonScp : MonoBehaviour
    {
        AudioControl.VoicePlayScp voicePlayScp;
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<AudioControl.VoicePlayScp>();
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());
            SceneManager.LoadScene(PlayerPrefs.GetString("home_scene"));
        }
    }
}
