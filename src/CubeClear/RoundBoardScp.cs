/*
 * Runs a round panel that shows a level number and a localised info line, then fades away.
 * SetLevel restores the ScoreScp digit row under the ScoreLevel child and draws the level
 * right-aligned. HideAfterWhile fades the panel image and Info text together while the digit row
 * runs its own fade, then deactivates the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using AudioControl;
using Ads;
using home;

namespace CubeClear
{
	public class RoundBoardScp : MonoBehaviour
	{
		public RoundBoardScp ()
		{
		}

		public void SetLevel(int level){
			ScoreScp scoreScp = transform.Find("ScoreLevel").GetComponent<ScoreScp>();
			scoreScp.RecoverHide();
			scoreScp.ShowScore(level, ScoreScp.ALIGN.RIGHT);
		}

		public void SetInfo(){
			Text info = transform.Find("Info").GetComponent<Text>();
			Language.LanguageBase.SetLanguage_Text(info.transform);
		}

		public void HideAfterWhile(){
			StartCoroutine(HideAfterWhileCoroutine());
		}

		IEnumerator HideAfterWhileCoroutine(){
			RawImage img = GetComponent<RawImage>();
			ScoreScp scoreScp = transform.Find("ScoreLevel").GetComponent<ScoreScp>();
			Text info = transform.Find("Info").GetComponent<Text>();
			float seconds = 2f;
			float theta = 0f;
			// Passing true keeps the digit row's object active after its own fade ends;
			// deactivating this panel at the end hides it with the rest of the hierarchy.
			scoreScp.HideAfterWhile(seconds, true);
			while(theta<Mathf.PI/2){
				img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Cos (theta));

				info.color = new Color(info.color.r, info.color.g, info.color.b, Mathf.Cos (theta));

				// Frame count is seconds/deltaTime, so 2 s at 60 fps spreads the quarter turn over
				// 120 frames of about 0.013 rad, taking alpha from cos 0 = 1 down to 0.
				float delta = (Mathf.PI/2) / (seconds/Time.deltaTime);
				theta += delta;
				yield return new WaitForSeconds (Time.deltaTime);
			}
			gameObject.SetActive(false);
		}
	}
}
