/*
 * Plays a VideoClip loaded from Resources onto this object's RawImage, then hides the parent once
 * playback stops. Play cancels any earlier run. The coroutine polls for preparation every 0.1 s,
 * waits one fixed second after starting playback, then polls isPlaying and deactivates the parent
 * when it turns false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace CubeClear
{
	public class TipsVideoScp : MonoBehaviour
	{
		private IEnumerator playCoroutine;

		public void Play(string videoPath){
			if (playCoroutine != null) {
				StopCoroutine (playCoroutine);
			}
			playCoroutine = PlayCoroutine (Resources.Load (videoPath) as VideoClip);
			StartCoroutine (playCoroutine);
		}

		IEnumerator PlayCoroutine(VideoClip vc){
			RawImage img = GetComponent<RawImage>();
			VideoPlayer vp = GetComponent<VideoPlayer>();
			if (vp.isPlaying) {
				vp.Stop ();
			}
			vp.clip = vc;
			if (vp.isPrepared == false) {
				vp.Prepare ();
			}
			while (vp.isPrepared == false) {
				yield return new WaitForSeconds (0.1f);
			}
			// The player texture is read only after preparation completes.
			img.texture = vp.texture;
			vp.Play ();
			yield return new WaitForSeconds (1f);
			while (vp.isPlaying) {
				yield return new WaitForSeconds (0.1f);
			}
			transform.parent.gameObject.SetActive (false);
		}
	}
}
