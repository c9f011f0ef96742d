/*
 * Draws an integer as a row of digit textures on child RawImages named ScoreBoard0 onward, and
 * fades them together with the parent image. Awake localises the object, records the starting
 * alpha of the parent and of each digit, and blanks the row. The public ShowScore either redraws
 * at once or counts toward the target every 0.1 s through the private overload, which keeps score
 * as the last drawn value. HideAfterWhile and RecoverHide share the stored alphas, so fades scale
 * down from them and recovery returns to them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace CubeClear
{
	public class ScoreScp : MonoBehaviour
	{
		public enum ALIGN{
			LEFT,
			RIGHT
		}

		/// <summary>
		/// Maps each digit 0-9 to a Resources texture path; the per-slot draw looks a digit up here
		/// each time it is drawn.
		/// </summary>
		private static Dictionary<int, string> texPathNum = new Dictionary<int, string>{
			{0, "CubeClear/Menu/Num/shuzifenshu0"},
			{1, "CubeClear/Menu/Num/shuzifenshu1"},
			{2, "CubeClear/Menu/Num/shuzifenshu2"},
			{3, "CubeClear/Menu/Num/shuzifenshu3"},
			{4, "CubeClear/Menu/Num/shuzifenshu4"},
			{5, "CubeClear/Menu/Num/shuzifenshu5"},
			{6, "CubeClear/Menu/Num/shuzifenshu6"},
			{7, "CubeClear/Menu/Num/shuzifenshu7"},
			{8, "CubeClear/Menu/Num/shuzifenshu8"},
			{9, "CubeClear/Menu/Num/shuzifenshu9"},
		};

		/// <summary>
		/// Number of digit slots; Awake finds ScoreBoard0 through ScoreBoard{n-1} by index, so each
		/// of those children must exist.
		/// </summary>
		public int scoreBoardNum = 5;
		private RawImage[] scoreBoardArr;
		private int score;
		private float colorAlpha;
		/// <summary>
		/// Alpha of each digit image as found at Awake, used as that digit's ceiling in fades and
		/// recovery.
		/// </summary>
		private float[] scoreBoardColorAlpha;

		// Use this for initialization
		void Awake ()
		{
			if (GetComponent<RawImage> () != null) {
				Language.LanguageBase.SetLanguage_RawImage(transform);
				// Parent image alpha saved as the ceiling for RecoverHide and fades.
				colorAlpha = GetComponent<RawImage> ().color.a;
			}
			if (GetComponent<Text> () != null) {
				Language.LanguageBase.SetLanguage_Text(transform);
			}
			scoreBoardArr = new RawImage[scoreBoardNum];
			scoreBoardColorAlpha = new float[scoreBoardNum];
			for (int i = 0; i < scoreBoardNum; i++) {
				RawImage r = transform.Find (string.Format ("ScoreBoard{0}", i)).GetComponent<RawImage> ();
				scoreBoardArr [i] = r;
				scoreBoardColorAlpha [i] = r.GetComponent<RawImage> ().color.a;
			}
			ClearScoreBoard ();
		}

		/// <summary>
		/// Hides every slot and zeroes score; the draw routine calls this first and sets score
		/// again at its end.
		/// </summary>
		void ClearScoreBoard(){
			foreach (RawImage r in scoreBoardArr) {
				r.gameObject.SetActive (false);
			}
			score = 0;
		}

		public int GetScore(){
			return score;
		}

		IEnumerator showScoreCoroutin;
		public void ShowScore(int _score, ALIGN _align = ALIGN.LEFT, bool _smooth = false){
			// Any running count is stopped; an unchanged score or a non-smooth request redraws at
			// once, otherwise a new count starts from the current score.
			if (showScoreCoroutin != null) {
				StopCoroutine (showScoreCoroutin);
			}
			if (score == _score || _smooth == false) {
				ShowScore (_score, _align);
			} else if (_smooth == true) {
				showScoreCoroutin = ShowScoreSmooth (_score, _align);
				StartCoroutine (showScoreCoroutin);
			}
		}

		IEnumerator ShowScoreSmooth(int _score, ALIGN _align = ALIGN.LEFT){
			int scoreCurrent = score;
			int scoreTo = _score;
			// Same stepping as a tenth of the gap with a ±1 floor: 100 to 3 gives step -9 and
			// draws 91, 82, …, 19, then snaps from 10 to 3.
			int step = (scoreTo-scoreCurrent)/10;
			if (step == 0) {
				if (scoreCurrent < scoreTo) {
					step = 1;
				} else if (scoreCurrent > scoreTo) {
					step = -1;
				}
			}

			while(scoreCurrent-scoreTo!=0){
				scoreCurrent += step;
				if (Mathf.Abs (scoreCurrent - scoreTo) < Mathf.Abs (step)) {
					scoreCurrent = scoreTo;
				}
				// The private overload updates score on each tick, so a count stopped midway
				// leaves score at the last value drawn, and the next count starts there.
				ShowScore (scoreCurrent, _align);
				yield return new WaitForSeconds (0.1f);
			}
		}

		private void ShowScore(int _score, ALIGN _align = ALIGN.LEFT){
			ClearScoreBoard ();
			char[] digits = _score.ToString().ToCharArray ();
			// Scores wider than the row show all nines: 123456 on 5 slots draws 99999.
			if (digits.Length > scoreBoardNum) {
				for (int i = 0; i < scoreBoardNum; i++) {
					ShowScore (9, i);
				}
			} else {
				for (int i = 0; i < scoreBoardNum; i++) {
					int v = -1;
					switch (_align) {
					case ALIGN.LEFT:
						// Left alignment fills from slot 0 and leaves later slots hidden: 42 on 5
						// slots shows 4 and 2 in slots 0 and 1.
						if (i < digits.Length) {
							v = int.Parse (digits [i].ToString ());
						}
						break;
					case ALIGN.RIGHT:
						// Right alignment zero-pads the leading slots: 42 on 5 slots draws 00042,
						// with p mapping slot 3 to digit 0 and slot 4 to digit 1.
						if (scoreBoardNum - i > digits.Length) {
							v = 0;
						} else {
							int p = i - (scoreBoardNum - digits.Length);
							v = int.Parse (digits [p].ToString ());
						}
						break;
					default:
						break;
					}
					if (v >= 0) {
						ShowScore (v, i);
					}
				}
			}
			// Score keeps the full value even when the row shows capped nines.
			score = _score;
		}

		private void ShowScore(int num, int pos){
			RawImage r = scoreBoardArr [pos];
			r.gameObject.SetActive (true);
			// The texture is loaded from Resources on every draw.
			r.texture = Resources.Load<Texture2D> (texPathNum [num]);
		}

		IEnumerator hideAfterWhileCoroutine;
		/// <summary>
		/// With active true the object stays enabled after the fade, leaving it fully transparent.
		/// </summary>
		public void HideAfterWhile(float seconds = 1f, bool active = false){
			if (hideAfterWhileCoroutine != null) {
				StopCoroutine (hideAfterWhileCoroutine);
			}
			hideAfterWhileCoroutine = HideAfterWhileCoroutine (seconds, active);
			StartCoroutine (hideAfterWhileCoroutine);
		}
		public void RecoverHide(){
			RawImage img = GetComponent<RawImage>();
			img.color = new Color(img.color.r, img.color.g, img.color.b, colorAlpha);
			for (int i = 0; i < scoreBoardArr.Length; i++) {
				RawImage r = scoreBoardArr [i];
				float alpha = scoreBoardColorAlpha [i];
				// Each digit takes the parent image's RGB; only its alpha comes from the stored
				// per-digit value.
				r.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
			}
		}
		IEnumerator HideAfterWhileCoroutine(float seconds, bool active){
			float theta = 0f;
			RawImage img = GetComponent<RawImage>();
			// Stored alphas are restored before fading, so a restarted fade always begins fully
			// shown.
			RecoverHide ();
			yield return new WaitForSeconds (0.1f);
			while(theta<Mathf.PI/2){
				img.color = new Color(img.color.r, img.color.g, img.color.b, colorAlpha*Mathf.Cos (theta));
				for (int i = 0; i < scoreBoardArr.Length; i++) {
					RawImage r = scoreBoardArr [i];
					float alpha = scoreBoardColorAlpha [i];
					r.color = new Color (img.color.r, img.color.g, img.color.b, alpha * Mathf.Cos (theta));
				}

				// The frame count is seconds/deltaTime, so 1 s at 50 fps gives 50 frames of π/100
				// each, and alpha scales by cos from 1 to 0.
				float delta = (Mathf.PI/2) / (seconds/Time.deltaTime);
				theta += delta;
				yield return new WaitForSeconds (Time.deltaTime);
			}
			if (active == false) {
				gameObject.SetActive (false);
			}
		}
	}
}
