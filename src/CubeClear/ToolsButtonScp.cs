/*
 * Runs one tool button of the cube-clear board; toolsType, set on the component, decides which
 * companion objects Awake finds and how clicks behave. A click plays a touch sound, then ignores
 * the tool while the tutorial should play, shows an over message once maxNumber is spent, offers a
 * reward ad once number is spent, or toggles selection. Choosed calls the board's ToolsRestor,
 * marks this tool on the board, opens its buttons or panel and scales the button up; DeChoosed
 * undoes this for a chosen tool and scales back. The number and maxNumber counters drive the label
 * after every change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using AudioControl;
using Ads;
using home;

namespace CubeClear
{
	public class ToolsButtonScp : MonoBehaviour
	{
		public enum ToolsType{
			TOOLS_NONE,
			TOOLS_WIPE_ROW,
			TOOLS_WIPE_COL,
			TOOLS_WIPE_COL_LEFT,
			TOOLS_WIPE_COL_RIGHT,
			TOOLS_LUCKY,
			TOOLS_COLOUR,
			TOOLS_UNDO,
			TOOLS_PAUSE,
			TOOLS_REFRESH,
			TOOLS_HAMMER,
			TOOLS_ADD,
			TOOLS_GIFT,
			TOOLS_STATISTICS,
		}

		private VoicePlayScp voicePlayScp;
		public ToolsType toolsType;

		private List<ToolsColourButtonScp> toolsColourButtonList = new List<ToolsColourButtonScp> ();
		/// <summary>
		/// Backing flag for isChoosed; only Choosed sets it and only DeChoosed clears it.
		/// </summary>
		private bool __isChoosed;
		public bool isChoosed{
			get {
				return __isChoosed;
			}
		}
		/// <summary>
		/// Scale at Awake and 1.3 times that; ScaleCoroutine eases between them on choose and
		/// dechoose.
		/// </summary>
		private Vector3 scaleInit;
		private Vector3 scaleExp;
		IEnumerator scaleCoroutine;
		private RawImage toolsPauseImg;
		private ToolsStatisticsImgScp toolsStatisticsImgScp;
		private Button toolsRefreshSureButton;
		private Button toolsUndoSureButton;
		private ToolsGiftImgScp toolsGiftImgScp;
		private RawImage numberImg;
		private Text numberText;
		/// <summary>
		/// Current count and its cap; ResetNumber restores both per type.
		/// </summary>
		private int number = 1;
		private int maxNumber = 3;
		private ToolsOverClueImgScp toolsOverClueImgScp;

		/// <summary>
		/// Statistics and pause get int.MaxValue for both, so they never run out and CanAddTool is
		/// false for them; gift starts at 0 of 3, others at 1 of 3.
		/// </summary>
		public void ResetNumber(){
			number = 1;
			maxNumber = 3;
			switch (toolsType) {
			case ToolsType.TOOLS_STATISTICS:
			case ToolsType.TOOLS_PAUSE:
				number = int.MaxValue;
				maxNumber = int.MaxValue;
				break;
			case ToolsType.TOOLS_GIFT:
				number = 0;
				break;
			default:
				break;
			}
			ShowNumber ();
		}

		// Use this for initialization
		void Awake ()
		{
			Transform parent = transform.parent;
			// A scene object named VoicePlay must exist when Awake runs.
			voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();
			scaleInit = transform.localScale;
			scaleExp = scaleInit * 1.3f;
			numberImg = transform.Find ("NumberImg").GetComponent<RawImage> ();
			numberText = transform.Find ("NumberText").GetComponent<Text> ();
			// Siblings are found through the parent, own children through this transform.
			toolsOverClueImgScp = parent.Find ("ToolsOverClueImg").GetComponent<ToolsOverClueImgScp> ();

			// Per-type wiring: colour tools gather their colour buttons, others find their confirm
			// button or panel, and each starts hidden.
			switch (toolsType) {
			case ToolsType.TOOLS_LUCKY:
				toolsColourButtonList.Add (transform.Find ("ToolsColourAllButton").GetComponent<ToolsColourButtonScp> ());
				HideColourButton ();
				break;
			case ToolsType.TOOLS_COLOUR:
				toolsColourButtonList.Add (transform.Find ("ToolsColourHongButton").GetComponent<ToolsColourButtonScp> ());
				toolsColourButtonList.Add (transform.Find ("ToolsColourHuangButton").GetComponent<ToolsColourButtonScp> ());
				toolsColourButtonList.Add (transform.Find ("ToolsColourLanButton").GetComponent<ToolsColourButtonScp> ());
				toolsColourButtonList.Add (transform.Find ("ToolsColourLvButton").GetComponent<ToolsColourButtonScp> ());
				toolsColourButtonList.Add (transform.Find ("ToolsColourZiButton").GetComponent<ToolsColourButtonScp> ());
				HideColourButton ();
				break;
			case ToolsType.TOOLS_UNDO:
				toolsUndoSureButton = transform.Find ("ToolsUndoSureButton").GetComponent<Button> ();
				toolsUndoSureButton.gameObject.SetActive (false);
				break;
			case ToolsType.TOOLS_PAUSE:
				numberImg.gameObject.SetActive (false);
				numberText.gameObject.SetActive (false);
				toolsPauseImg = parent.Find ("ToolsPauseImg").GetComponent<RawImage> ();
				HidePauseButton ();
				break;
			case ToolsType.TOOLS_REFRESH:
				toolsRefreshSureButton = parent.Find ("ToolsRefreshSureButton").GetComponent<Button> ();
				toolsRefreshSureButton.gameObject.SetActive (false);
				break;
			case ToolsType.TOOLS_GIFT:
				Language.LanguageBase.SetLanguage_RawImage(transform.Find("Img"));
				toolsGiftImgScp = parent.Find ("ToolsGiftImg").GetComponent<ToolsGiftImgScp> ();
				toolsGiftImgScp.gameObject.SetActive (false);
				break;
			case ToolsType.TOOLS_STATISTICS:
				numberImg.gameObject.SetActive (false);
				numberText.gameObject.SetActive (false);
				toolsStatisticsImgScp = parent.Find ("ToolsStatisticsImg").GetComponent<ToolsStatisticsImgScp> ();
				HideStatisticsButton ();
				break;
			default:
				break;
			}
			// ResetNumber comes last because it writes to numberText, which is fetched above.
			ResetNumber ();
		}

		public bool CanAddTool(){
			// True while the count is below its cap.
			return (GetNumber () < GetMaxNumber ());
		}

		public void Click(){
			StartCoroutine (voicePlayScp.PlayAudio_Touch());

			CubeClearBoardScp board = GameObject.Find ("CubeClear").GetComponent<CubeClearBGScp> ().GetBoard ();
			// While the tutorial should play, a click only plays the sound.
			if (board.ShouldPlayTutor ()) {
				return;
			}

			// A spent cap blocks the tool entirely and shows the over message with its default
			// text.
			if (maxNumber <= 0) {
				Language.LanguageBase.SetLanguage_Text(toolsOverClueImgScp.transform.Find("Text"));
				toolsOverClueImgScp.gameObject.SetActive (true);
				return;
			}

			// With no count left but cap remaining, non-gift tools offer a reward ad that refills
			// the count to 1; gift does nothing.
			if (number <= 0) {
				if (toolsType != ToolsType.TOOLS_GIFT) {
					ShowAds ();
				}
				return;
			}

			// Clicking the already chosen tool goes to the board's ToolsRestor instead of choosing
			// again.
			if (isChoosed) {
				board.ToolsRestor (false);
			} else {
				Choosed ();
			}
		}
			
		public void Choosed(){
			CubeClearBoardScp board = GameObject.Find ("CubeClear").GetComponent<CubeClearBGScp> ().GetBoard ();
			// The board reset runs before marking this tool, so the board's tool type ends up as
			// this one.
			board.ToolsRestor (false);
			__isChoosed = true;
			board.toolsType = toolsType;
			// These types show the over clue with text keyed by the enum name.
			if (toolsType == ToolsType.TOOLS_LUCKY
			    || toolsType == ToolsType.TOOLS_COLOUR
			    || toolsType == ToolsType.TOOLS_REFRESH
			    || toolsType == ToolsType.TOOLS_HAMMER
			    || toolsType == ToolsType.TOOLS_ADD
			    || toolsType == ToolsType.TOOLS_UNDO) {

				Language.LanguageBase.SetLanguage_Text(toolsOverClueImgScp.transform.Find("Text"), toolsType.ToString());
				toolsOverClueImgScp.gameObject.SetActive (true);
			}
			switch (toolsType) {
			case ToolsType.TOOLS_LUCKY:
				// Lucky sets its single button to the board's most common piece colour; passing
				// UNKNOWN as the exception leaves it available unless its own pieceColor is
				// UNKNOWN.
				SetColourButton (board.GetMostPieceColor ());
				ShowColourButton (CubeClearPieceScp.PieceColor.UNKNOWN);
				break;
			case ToolsType.TOOLS_UNDO:
				toolsUndoSureButton.gameObject.SetActive (true);
				break;
			case ToolsType.TOOLS_PAUSE:
				ShowPauseButton ();
				break;
			case ToolsType.TOOLS_REFRESH:
				toolsRefreshSureButton.gameObject.SetActive (true);
				board.ChangeBluePrint ();
				break;
			case ToolsType.TOOLS_GIFT:
				toolsGiftImgScp.ShowGift ();
				toolsGiftImgScp.gameObject.SetActive (true);
				break;
			case ToolsType.TOOLS_STATISTICS:
				ShowStatisticsButton ();
				toolsStatisticsImgScp.ShowChartFirstTime ();
				break;
			default:
				break;
			}

			// Any running scale ease is stopped first; the new one starts from the current scale,
			// so a mid-ease reversal stays smooth.
			if (scaleCoroutine != null) {
				StopCoroutine (scaleCoroutine);
			}
			scaleCoroutine = ScaleCoroutine (scaleExp);
			StartCoroutine (scaleCoroutine);

			board.PlayToolsTips ();
		}

		public void DeChoosed(){
			// Does nothing for a tool that isn't chosen, so it can be called on every button.
			if (isChoosed) {
				__isChoosed = false;
				CubeClearBoardScp board = GameObject.Find ("CubeClear").GetComponent<CubeClearBGScp> ().GetBoard ();
				board.toolsType = ToolsType.TOOLS_NONE;

				switch (toolsType) {
				case ToolsType.TOOLS_LUCKY:
				case ToolsType.TOOLS_COLOUR:
					HideColourButton ();
					// Colour tools also clear the board's shadows and highlights.
					board.ClearAllShadow ();
					board.ClearAllHighlight ();
					break;
				case ToolsType.TOOLS_UNDO:
					toolsUndoSureButton.gameObject.SetActive (false);
					break;
				case ToolsType.TOOLS_PAUSE:
					HidePauseButton ();
					break;
				case ToolsType.TOOLS_REFRESH:
					toolsRefreshSureButton.gameObject.SetActive (false);
					break;
				case ToolsType.TOOLS_GIFT:
					toolsGiftImgScp.ClearGift ();
					toolsGiftImgScp.gameObject.SetActive (false);
					break;
				case ToolsType.TOOLS_STATISTICS:
					HideStatisticsButton ();
					break;
				default:
					break;
				}

				if (scaleCoroutine != null) {
					StopCoroutine (scaleCoroutine);
				}
				scaleCoroutine = ScaleCoroutine (scaleInit);
				StartCoroutine (scaleCoroutine);
			}
		}

		IEnumerator ScaleCoroutine(Vector3 scaleTo){
			Vector3 scaleFrom = transform.localScale;
			float theta = 0f;
			float seconds = 0.1f;
			while(theta<Mathf.PI/2){
				transform.localScale = Vector3.Lerp (scaleFrom, scaleTo, Mathf.Sin (theta));

				// A 0.1 s ease: at 60 fps this is 6 frames of π/12 each; sin gives an ease-out,
				// and the final line snaps exactly to the target.
				float delta = (Mathf.PI/2) / (seconds/Time.deltaTime);
				theta += delta;
				yield return new WaitForSeconds (Time.deltaTime);
			}
			transform.localScale = scaleTo;
		}

		public void ShowColourButton(CubeClearPieceScp.PieceColor colorExcept){
			foreach (ToolsColourButtonScp button in toolsColourButtonList) {
				button.gameObject.SetActive (true);
				// Each button is available unless its colour equals colorExcept.
				button.SetAvailable (colorExcept == button.pieceColor ? false : true);
			}
		}
		public void SetColourButton(CubeClearPieceScp.PieceColor color){
			foreach (ToolsColourButtonScp button in toolsColourButtonList) {
				button.SetColor (color);
			}
		}
		public void HideColourButton(){
			foreach (ToolsColourButtonScp button in toolsColourButtonList) {
				button.gameObject.SetActive (false);
			}
		}

		public void ShowPauseButton(){
			Language.LanguageBase.SetLanguage_Text(toolsPauseImg.transform.Find("Title"));
			toolsPauseImg.gameObject.SetActive (true);
		}
		public void HidePauseButton(){
			toolsPauseImg.gameObject.SetActive (false);
		}

		public void ShowStatisticsButton(){
			toolsStatisticsImgScp.gameObject.SetActive (true);
		}
		public void HideStatisticsButton(){
			toolsStatisticsImgScp.gameObject.SetActive (false);
		}

		public int GetNumber(){
			return number;
		}
		public int GetMaxNumber(){
			return maxNumber;
		}
		public void SetNumber(int n){
			number = n;
			ShowNumber ();
		}
		public void SetMaxNumber(int n){
			maxNumber = n;
			ShowNumber ();
		}
		public void AddNumber(int n = 1){
			// Adding clamps to the cap: 2 + 5 with cap 3 gives 3.
			number = Mathf.Min (maxNumber, number + n);
			ShowNumber ();
		}
		public void MinusNumber(int n = 1){
			// Subtracting lowers both count and cap, each floored at 0: 1 of 3 minus 1 gives 0 of
			// 2, labelled Ad.
			number = Mathf.Max (0, number - n);
			maxNumber = Mathf.Max (0, maxNumber - n);
			ShowNumber ();
		}
		private void ShowNumber(){
			// Label precedence: a spent cap shows 0, a spent count shows Ad (0 for gift),
			// otherwise the count, with values above 99 shown as "...".
			if (maxNumber <= 0) {
				numberText.text = "0";
			} else {
				if (number <= 0) {
					numberText.text = toolsType==ToolsType.TOOLS_GIFT?"0":"Ad";
				} else {
					numberText.text = number>99?"...":number.ToString ();
				}
			}
		}

		void ShowAds(){
			GameStarterScp.GAMEMODE gameMode = GameObject.Find ("CubeClear").GetComponent<CubeClearBGScp> ().gameMode;
			// When no ad is shown, the refill handler runs at once, so the tool is refilled either
			// way.
			bool isShowAd = AdsScp.ShowVideoRewardAds (AdsScp.AdsVideoRewardType.TOOLS, gameMode, ToolsAdsFinishHandler, null);
			if (isShowAd == false) {
				ToolsAdsFinishHandler ();
			}
		}

		private void ToolsAdsFinishHandler(){
			// The refill sets the count to 1 without checking maxNumber.
			number = 1;
			ShowNumber ();
		}
	}
}
