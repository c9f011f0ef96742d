/*
 * Controls one day cell under a SudokuCalendarScp. The calendar must call SetDay with a yyyyMMdd
 * string before Start. Start finds the child images, and ShowDay draws the cell from
 * GameRecorderScp progress: a hook when the day is complete, nothing when there is no progress,
 * and otherwise a circle that fills up to the progress ratio. Days for which
 * SudokuCalendarScp.DateScale exceeds 1 are dimmed and made non-interactive. OnClick and DeClick
 * toggle the outline that marks selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DateTime = System.DateTime;
using System;

namespace Sudoku
{
	using GAMEMODE = home.GameStarterScp.GAMEMODE;

	public class DayPrefScp : MonoBehaviour {
		private string day;//day是字符串类型
		private int weekth;//第几个周，如果第一周只点亮了最后一天，则第一个day:上一年最后一周，weekth为0
		private int week;//表示星期，1-7，表示周一到周日

		private Text dayText;
		private RawImage outlineImg;
		private Image circleImg;
		private Image circleBgImg;
		private RawImage hookImg;

		private bool isInteractive = false;//是否可以点击
		private bool isOnClick;//当前是否被选中
		private bool isCompleted;//某天是否已完成

		void Start(){
			dayText = transform.Find ("Day").GetComponent<Text> ();
			outlineImg = transform.Find ("Outline").GetComponent<RawImage> ();
			circleImg = transform.Find ("Circle").GetComponent<Image> ();
			circleBgImg = transform.Find ("CircleBG").GetComponent<Image> ();
			hookImg = transform.Find ("Hook").GetComponent<RawImage> ();

			ShowDay ();
		}
		// 给定要显示哪一天
		public void SetDay(string _day, int _weekth, int _week){
			day = _day;
			weekth = _weekth;
			week = _week;
		}
		public string GetDay(){
			return day;
		}
		//展示day
		//选定，释放除外
		public void ShowDay(){
			// day must hold eight digits in yyyyMMdd form, or ParseExact throws.
			DateTime dt = DateTime.ParseExact(day, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
			// The calendar three levels up supplies the game mode used to read progress.
			SudokuCalendarScp parentScp = transform.parent.parent.parent.GetComponent<SudokuCalendarScp> ();
			dayText.text = dt.ToString("dd");
			outlineImg.gameObject.SetActive(false);


			GameRecorderScp gameRecorderScp = GameRecorderScp.GetGameRecorder ();
			// The ratio runs from 0 to 1: it is 0 when the day has no record and 1 once the round
			// is completed.
			float ratio = gameRecorderScp.GetRatioOfDay (parentScp.gameMode, dt);

			if (ratio >= 1f) {
				circleImg.fillAmount = 1f;
				circleImg.gameObject.SetActive (false);
				circleBgImg.gameObject.SetActive (false);
				hookImg.gameObject.SetActive (true);
				isCompleted = true;
			} else if (ratio <= 0f) {
				circleImg.fillAmount = 0f;
				circleImg.gameObject.SetActive (false);
				circleBgImg.gameObject.SetActive (false);
				hookImg.gameObject.SetActive (false);
			} else {
				circleImg.gameObject.SetActive (true);
				circleBgImg.gameObject.SetActive (true);
				hookImg.gameObject.SetActive (false);
				// Stopping earlier coroutines keeps two fill animations from running at once when
				// ShowDay is called again.
				StopAllCoroutines ();
				StartCoroutine (CircleCoroutine (ratio));
			}

			// Dimming changes only the text's alpha and keeps its color.
			if (SudokuCalendarScp.DateScale (dt) > 1f) {
				isInteractive = false;
				dayText.color = new Color (dayText.color.r, dayText.color.g, dayText.color.b, 0.5f);
			} else {
				isInteractive = true;
				dayText.color = new Color (dayText.color.r, dayText.color.g, dayText.color.b, 1f);
			}
		}
		//是否可点击
		public bool IsInteractive(){
			return isInteractive;
		}
		//某天是否已完成
		public bool IsCompleted(){
			return isCompleted;
		}
		//判断是否已选中
		public bool IsOnClick(){
			return isOnClick;
		}
		//day被点击响应函数
		public void OnClick(){
			outlineImg.gameObject.SetActive (true);
			isOnClick = true;
		}
		//非本day的点击响应
		public void DeClick(){
			outlineImg.gameObject.SetActive (false);
			isOnClick = false;
		}
		/// <summary>
		/// Raises fillAmount from 0 toward ratio, so a full circle takes about one second. For
		/// example, at 0.02 s per frame a ratio of 0.5 needs 25 steps. The last step may overshoot,
		/// so the final line sets the exact ratio.
		/// </summary>
		IEnumerator CircleCoroutine(float ratio){
			float _ratio = 0f;
			while (_ratio < ratio) {
				circleImg.fillAmount = _ratio;
				//整个进度条的展示时间为1秒
				float ratioStep = 1f / (1f / Time.deltaTime);
				_ratio += ratioStep;
				yield return new WaitForSeconds (Time.deltaTime);
			}
			circleImg.fillAmount = ratio;
		}
	}
}
