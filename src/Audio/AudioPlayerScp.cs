/*
 * Provides a base that plays clips on the object's AudioSource, with volume 1 or 0 from a
 * PlayerPrefs switch stored as a string, and two subclasses that call Init in Awake and expose one
 * play method per clip. Clips can be played at once, looped, or queued until the current one ends.
 */
using UnityEngine;
using System.Collections;

namespace Audio
{
    public class AudioPlayerScp : MonoBehaviour
    {
        // The ID to get the audio switch option in PlayerPrefs
        public const string audioSwitchKey = "audio_switch";

        // The audio switch default value after the game installed.
        public const bool audioSwitchDefaut = true;

        /// <summary>
        /// Set by Init; every play method and SetVolume need Init to have run first.
        /// </summary>
        private AudioSource audioSource;

        protected void Init()
        {
            audioSource = GetComponent<AudioSource>();
            SetVolume();
        }

        public void SetVolume()
        {
            audioSource.volume = IsAudioOn() ? 1.0f : 0.0f;
        }

        protected bool IsAudioOn()
        {
            if (PlayerPrefs.HasKey(audioSwitchKey))
            {
                // The stored string is parsed as a bool, True or False; with no key the audio
                // counts as on.
                return bool.Parse(PlayerPrefs.GetString(audioSwitchKey));
            }
            else
            {
                return true;
            }
        }

        protected void PlayAudioClipNow(AudioClip ac)
        {
            // Stopping first makes a new clip cut off the current one rather than wait for it.
            audioSource.Stop();
            audioSource.clip = ac;
            audioSource.Play();
        }

        protected void PlayAudioClipCycle(AudioClip ac)
        {
            audioSource.loop = true;
            PlayAudioClipNow(ac);
        }

        protected void PlayAudioClipWait(AudioClip ac)
        {
            // Cancels any earlier pending wait, so only the latest queued clip plays once the
            // source falls silent.
            StopAllCoroutines();
            StartCoroutine(PlayAudioClipWaitCoroutine(ac));
        }

        IEnumerator PlayAudioClipWaitCoroutine(AudioClip ac)
        {
            // Polls every 0.1 seconds, so the queued clip can start up to that long after the
            // previous one ends.
            while (audioSource.isPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
            PlayAudioClipNow(ac);
        }
    }

    public class AudioPlayerSudokuBGScp : AudioPlayerScp
    {
        public AudioClip acBackground;

        // Attach to Object
        private void Awake()
        {
            Init();
        }

        // play audioclip
        public void Play()
        {
            this.PlayAudioClipCycle(this.acBackground);
        }
    }

    public class AudioPlayerSudokuScp : AudioPlayerScp
    {
        public AudioClip acWrite;
        public AudioClip acCompletePart;
        public AudioClip acWin;
        public AudioClip acFail;

        // Attach to Object
        private void Awake()
        {
            Init();
        }

        // play audioclip
        public void Play_Write()
        {
            this.PlayAudioClipNow(this.acWrite);
        }

        public void Play_CompletePart()
        {
            this.PlayAudioClipNow(this.acCompletePart);
        }

        public void Play_Win()
        {
            this.PlayAudioClipNow(this.acWin);
        }

        public void Play_Fail()
        {
            this.PlayAudioClipNow(this.acFail);
        }
    }
}
