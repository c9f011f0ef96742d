/*
 * Plays the game's voice and effect clips through one AudioSource that lives across scene loads.
 * Start keeps a single instance: the first one is marked DontDestroyOnLoad and sets up the source,
 * and a later copy that finds another object tagged "VoicePlay" destroys itself. Callers run the
 * IEnumerator methods as coroutines. Game-end clips wait for the source to go quiet, while touch,
 * piece and cube clips stop the current sound and start at once. TurnOn and TurnOff only change
 * the volume, so muted clips keep running and still count as playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AudioControl
{
    public class VoicePlayScp : MonoBehaviour
    {
        /// <summary>
        /// Every clip method uses this source. It is assigned only in the surviving instance's
        /// Start, so it is still null before Start runs and on a destroyed duplicate.
        /// </summary>
        private AudioSource audioSource;
        public AudioClip acTouch;

        public AudioClip acArmyChessGameBegin;
        public AudioClip acArmyChessGameWin;
        public AudioClip acArmyChessGameDraw;
        public AudioClip acArmyChessGameLose;
        public AudioClip acArmyChessPieceMove;
        public AudioClip acArmyChessPieceAttack;
        public AudioClip acArmyChessPieceAttackZhadan;
        public AudioClip acArmyChessPieceAttackJunqi;

        public AudioClip acCubeClearLose;
        public AudioClip acCubeClearPlace;
        public AudioClip acCubeClearClear;

        /// <summary>
        /// TurnOn restores this value. TurnOff sets the source volume to 0 but leaves this field
        /// alone, so switching back on returns the volume to 1.
        /// </summary>
        private float voiceVolume = 1;

        void Start()
        {
            GameObject[] list = GameObject.FindGameObjectsWithTag("VoicePlay");
            // A count above 1 means another tagged object already exists, so this copy removes
            // itself and only one voice player stays across scene loads.
            if (list.Length > 1)
            {
                Object.DestroyImmediate(gameObject);
            }
            else
            {
                Object.DontDestroyOnLoad(gameObject);
                audioSource = this.GetComponent<AudioSource>();
                audioSource.volume = voiceVolume;
            }
        }

        public void TurnOn()
        {
            audioSource.volume = voiceVolume;
        }
        public void TurnOff()
        {
            audioSource.volume = 0;
        }

        /// <summary>
        /// Interrupts whatever is playing. Assigning clip replaces the shared source's clip, unlike
        /// PlayAudio_TouchOneShot.
        /// </summary>
        public IEnumerator PlayAudio_Touch()
        {
            audioSource.Stop();
            audioSource.clip = acTouch;
            audioSource.Play();
            yield return null;
        }
        /// <summary>
        /// PlayOneShot plays the touch clip over the current sound without stopping it or replacing
        /// its clip. It is still scaled by the source volume.
        /// </summary>
        public void PlayAudio_TouchOneShot()
        {
            audioSource.PlayOneShot(acTouch);
        }

        public IEnumerator PlayAudio_ArmyChess_GameBegin()
        {
            // This loop checks every 0.1 seconds until the current clip ends, so a game-end clip
            // waits behind a move or attack sound instead of cutting it off. Muting leaves
            // isPlaying true, so the wait still lasts the full length of the clip.
            while (audioSource.isPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
            audioSource.clip = acArmyChessGameBegin;
            audioSource.Play();
        }
        public IEnumerator PlayAudio_ArmyChess_GameWin()
        {
            while (audioSource.isPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
            audioSource.clip = acArmyChessGameWin;
            audioSource.Play();
        }
        public IEnumerator PlayAudio_ArmyChess_GameDraw()
        {
            while (audioSource.isPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
            audioSource.clip = acArmyChessGameDraw;
            audioSource.Play();
        }
        public IEnumerator PlayAudio_ArmyChess_GameLose()
        {
            while (audioSource.isPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
            audioSource.clip = acArmyChessGameLose;
            audioSource.Play();
        }
        /// <summary>
        /// Stop followed by Play restarts the move sound even while a previous move is still
        /// sounding. The work is done in the coroutine's first step, before its single yield.
        /// </summary>
        public IEnumerator PlayAudio_ArmyChess_PieceMove()
        {
            audioSource.Stop();
            audioSource.clip = acArmyChessPieceMove;
            audioSource.Play();
            yield return null;
        }
        public IEnumerator PlayAudio_ArmyChess_PieceAttack()
        {
            audioSource.Stop();
            audioSource.clip = acArmyChessPieceAttack;
            audioSource.Play();
            yield return null;
        }
        public IEnumerator PlayAudio_ArmyChess_PieceAttackZhadan()
        {
            audioSource.Stop();
            audioSource.clip = acArmyChessPieceAttackZhadan;
            audioSource.Play();
            yield return null;
        }
        public IEnumerator PlayAudio_ArmyChess_PieceRollJunqi()
        {
            audioSource.Stop();
            audioSource.clip = acArmyChessPieceAttackJunqi;
            audioSource.Play();
            yield return null;
        }

        public IEnumerator PlayAudio_CubeClear_Lose()
        {
            audioSource.Stop();
            audioSource.clip = acCubeClearLose;
            audioSource.Play();
            yield return null;
        }
        public IEnumerator PlayAudio_CubeClear_Place()
        {
            audioSource.Stop();
            audioSource.clip = acCubeClearPlace;
            audioSource.Play();
            yield return null;
        }
        public IEnumerator PlayAudio_CubeClear_Clear()
        {
            audioSource.Stop();
            audioSource.clip = acCubeClearClear;
            audioSource.Play();
            yield return null;
        }
    }
}
