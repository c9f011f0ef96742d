/*
 * Animates a slider and a "cur/max" label toward a target score in steps every 0.1 s. ShowScore
 * cancels any running count and starts a new one from score, the last value SetNumber drew. Start
 * must already have fetched the slider and label before a count is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace CubeClear
{
	public class ScoreBarScp : MonoBehaviour
	{
		private Slider slider;
		private Text number;
		private int score;

		// Use this for initialization
		void Start ()
		{
			slider = GetComponent<Slider> ();
			number = transform.Find("Number").GetComponent<Text>();
		}

		void SetNumber(int cur, int max){
			// Fill is the ratio clamped to 0..1, so 150 of 100 draws a full bar.
			float v = (float)cur/(float)max;
			v = Mathf.Min(v, 1f);
			v = Mathf.Max(v, 0f);
			slider.value = v;
			// At or above max, the current value is tinted yellow with rich text.
			number.text = cur<max?string.Format("{0}/{1}", cur, max):string.Format("<color=#FFFF00FF>{0}</color>/{1}", cur, max);
			score = cur;
		}

		public void ShowScore(int scoreTo, int maxScore){
			StopAllCoroutines();
			StartCoroutine (ShowScoreCoroutine (scoreTo, maxScore));
		}

		IEnumerator ShowScoreCoroutine(int scoreTo, int maxScore){
			SetNumber(score, maxScore);

			yield return new WaitForSeconds (0.1f);
			int scoreCurrent = score;
			// Step is a tenth of the gap, truncated toward zero; gaps under 10 fall back to ±1.
			int step = (scoreTo - scoreCurrent) / 10;
			if (step == 0) {
				if (scoreCurrent < scoreTo) {
					step = 1;
				} else if (scoreCurrent > scoreTo) {
					step = -1;
				}
			}

			while(scoreCurrent-scoreTo!=0){
				scoreCurrent += step;
				// Snaps when less than one step remains: 0 to 57 steps by 5 and draws 5, 10, …,
				// 50, then 57 in place of 55.
				if (Mathf.Abs (scoreCurrent - scoreTo) < Mathf.Abs (step)) {
					scoreCurrent = scoreTo;
				}

				SetNumber(scoreCurrent, maxScore);

				yield return new WaitForSeconds (0.1f);
			}
		}
	}

}
