/*
 * Shows a localised rank message for a statistics dimension and fades it out. Each HideAfterWhile
 * call restarts the fade: image and Text alpha are set to 1, follow cos down to 0 over about the
 * given seconds, and then the object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CubeClear
{
	public class ScoreRankPraiseImgScp : MonoBehaviour
	{

		public void ShowScoreRank(ToolsStatisticsDimButtonScp.Dimension dim, int rank){
			Language.LanguageBase.SetLanguage_Text(transform.Find("Text"), dim.ToString(), rank);
		}

		public void HideAfterWhile(float seconds = 2f){
			StopAllCoroutines();
			StartCoroutine(HideAfterWhileCoroutine(seconds));
		}

		IEnumerator HideAfterWhileCoroutine(float seconds){
			RawImage img = GetComponent<RawImage>();
			Text text = transform.Find("Text").GetComponent<Text>();
			// Alpha is reset to full first, so a fade that is restarted after being stopped begins
			// fully visible.
			img.color = new Color(img.color.r, img.color.g, img.color.b, 1f);
			text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
			float theta = 0f;
			while(theta<Mathf.PI/2){
				float v = Mathf.Cos (theta);
				img.color = new Color(img.color.r, img.color.g, img.color.b, v);
				text.color = new Color(text.color.r, text.color.g, text.color.b, v);

				float delta = (Mathf.PI/2) / (seconds/Time.deltaTime);
				theta += delta;
				yield return new WaitForSeconds (Time.deltaTime);
			}
			gameObject.SetActive(false);
		}
	}
}
