/*
 * Runs one Sudoku round on a 9×9 board: it loads a saved or new puzzle, turns taps into cells,
 * checks each entry against the answer grid, and decides win or loss. Start maps between the board
 * picture's pixel layout and screen space, creates the 81 cell objects, then starts a
 * once-a-second coroutine and a background save thread. The coroutine counts time and ends the
 * game. The thread copies the board into a round record under a lock on this object, which
 * DeleteRecord also takes. Pause and click-off flags gate input, the timer and saving.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using home;

namespace Sudoku{
	public class SudokuBoardScp : MonoBehaviour{
		/// <summary>
		/// Pixel size of the board picture for each mode. OnEnable uses its height/width ratio to
		/// size the board, and Start uses it to get the picture-to-screen scale.
		/// </summary>
		static Dictionary<GameStarterScp.GAMEMODE, Vector2> sizeBoardPictureDict = new Dictionary<GameStarterScp.GAMEMODE, Vector2>(){			{GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN, new Vector2(1242, 1334)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI, new Vector2(1242, 1334)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG, new Vector2(1242, 1334)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN, new Vector2(1242, 1334)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI, new Vector2(1242, 1334)},		};
		/// <summary>
		/// Row and column counts per mode. Start and Screen2RowCol read them, while the rest of the
		/// class loops over order instead.
		/// </summary>
		static Dictionary<GameStarterScp.GAMEMODE, Vector2Int> rowColTotalDict = new Dictionary<GameStarterScp.GAMEMODE, Vector2Int>(){			{GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN, new Vector2Int(9, 9)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI, new Vector2Int(9, 9)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG, new Vector2Int(9, 9)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN, new Vector2Int(9, 9)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI, new Vector2Int(9, 9)},		};
		/// <summary>
		/// Picture-space centre of cell (0,0). Start reads x as the column offset and y as the row
		/// offset.
		/// </summary>
		static Dictionary<GameStarterScp.GAMEMODE, Vector2> originPiecePictureDict = new Dictionary<GameStarterScp.GAMEMODE, Vector2>(){			{GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN, new Vector2(89, 150)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI, new Vector2(89, 150)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG, new Vector2(89, 150)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN, new Vector2(89, 150)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI, new Vector2(89, 150)},		};
		/// <summary>
		/// Cell width and height in picture pixels. z is the gap added between neighbouring cells,
		/// so 0 puts centres exactly one cell width apart.
		/// </summary>
		static Dictionary<GameStarterScp.GAMEMODE, Vector3> sizePiecePictureDict = new Dictionary<GameStarterScp.GAMEMODE, Vector3>(){			{GameStarterScp.GAMEMODE.SUDOKU_MEIRITIAOZHAN, new Vector3(133, 133, 0)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_RONGYI, new Vector3(133, 133, 0)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_PUTONG, new Vector3(133, 133, 0)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_KUNNAN, new Vector3(133, 133, 0)},			{GameStarterScp.GAMEMODE.SUDOKU_XIUXIAN_DASHI, new Vector3(133, 133, 0)},		};

		/// <summary>
		/// Reference board size. Start divides the actual rect width by originWidth to scale the
		/// error and timer font sizes.
		/// </summary>
		public float originWidth;
		public float originHeight;

		/// <summary>
		/// Board side length and block side length. GetBlockOfRowCol, RefreshNum and the number bar
		/// all assume 9 and 3.
		/// </summary>
		int order = 9;
		int orderBlock = 3;
		float scaleWidthPicture2Screen;
		float scaleHeightPicture2Screen;
		Vector2[,] centerPosPictureArr;
		Vector2 leftBottomScreen;
		Vector2 rightTopScreen;

		/// <summary>
		/// Selected cell as (row, col). (-1, -1) means nothing is selected, and Write, Erase, Help
		/// and the highlight methods then do nothing.
		/// </summary>
		Vector2Int clickRowCol = new Vector2Int(-1, -1);
		SudokuBGScp sudokuBGScp;
		Audio.AudioPlayerSudokuBGScp audioBG;
		Audio.AudioPlayerSudokuScp audioPlay;
		SudokuDataScp sudokuData;
		int sudokuId;
		SudokuNumPrefScp[][] numPrefArr;
		SudokuNumScp[] numArr;
		int[][] numAnswer;
		Tools_PencilScp toolsPencilScp;
		Tools_EraserScp toolsEraserScp;
		Tools_UndoScp toolsUndoScp;
		Tools_HelpScp toolsHelpScp;
		Button pauseButton;
		Button returnButton;
		Text errorText;
		Text timerText;
		RawImage pauseImg;

		bool isClickOn = true;
		bool isPause;
		bool isGameOver;
		/// <summary>
		/// Starts true, but IsWinner also requires isGameOver, so this value only counts after
		/// GameOver has set both.
		/// </summary>
		bool isWinner = true;
		int errorCnt;
		/// <summary>
		/// Error limit, written by ShowError: 3 when the error setting is on, int.MaxValue when it
		/// is off.
		/// </summary>
		int errorTotal;
		/// <summary>
		/// Elapsed seconds. The coroutine adds one per tick only while the game is running,
		/// unpaused and clickable.
		/// </summary>
		int timeCost;
		SudokuGameOverScp sudokuGameOverScp;
		public Transform numPref;

		GameRecorderScp gameRecorderScp;
		RoundRecorder roundRecorder;

		Thread gameSaveThr = null;
		/// <summary>
		/// Written by the main thread and polled by the save thread after each sleep and save.
		/// </summary>
		bool gameSaveQuitSignal;

		bool inited;

		void OnEnable(){
			sudokuBGScp = GameObject.Find("SudokuBG").GetComponent<SudokuBGScp>();
			audioBG = GameObject.Find("AudioBackground").GetComponent<Audio.AudioPlayerSudokuBGScp>();
			audioPlay = GameObject.Find("AudioPlay").GetComponent<Audio.AudioPlayerSudokuScp>();

			RectTransform rtSelf = GetComponent<RectTransform>();
			float widthSelf = rtSelf.rect.width;
			// Keeps the picture's aspect ratio: height = 1334 / 1242 × width. A 600-wide rect
			// becomes about 644 high, and on a small screen both sides are then scaled by 0.7.
			float heightSelf = sizeBoardPictureDict[sudokuBGScp.gameMode].y / sizeBoardPictureDict[sudokuBGScp.gameMode].x * widthSelf;
			if(sudokuBGScp.screenScale == AppEntryScp.ScreenScale.SMALL){
				widthSelf *= 0.7f;
				heightSelf *= 0.7f;
			}
			ToolsScp.Tools.SetRectTransformSize(rtSelf, new Vector2(widthSelf, heightSelf));
		}

		void Start(){
			RectTransform rtSelf = GetComponent<RectTransform>();
			// Ratio of the actual board width to the designed width, used below to scale the font
			// sizes of the error and timer texts.
			float widthSelfScale = rtSelf.rect.width / this.originWidth;
			float heightSelfScale = rtSelf.rect.height / this.originHeight;

			// 获得屏幕坐标系内棋盘的左下角和右上角
			Vector2 centerPositionScreen = sudokuBGScp.GetPositionInScreen(transform.position);
			float widthScreen = rtSelf.rect.width;
			float heightScreen = rtSelf.rect.height;
			leftBottomScreen = new Vector2(centerPositionScreen.x - widthScreen / 2.0f, centerPositionScreen.y - heightScreen / 2.0f);
			rightTopScreen = new Vector2(centerPositionScreen.x + widthScreen / 2.0f, centerPositionScreen.y + heightScreen / 2.0f);

			// 获得图片坐标系和屏幕坐标系的放缩率
			float widthPicture = sizeBoardPictureDict[sudokuBGScp.gameMode].x;
			float heightPicture = sizeBoardPictureDict[sudokuBGScp.gameMode].y;
			// Separate x and y scales. SetSudoku, Screen2RowCol and GetPieceSizeScreen use them to
			// convert picture pixels to and from screen units.
			scaleWidthPicture2Screen = widthScreen / widthPicture;
			scaleHeightPicture2Screen = heightScreen / heightPicture;

			// 获得图片坐标系下每个格子的中心位置
			int rowTotal = rowColTotalDict[sudokuBGScp.gameMode].x;
			int colTotal = rowColTotalDict[sudokuBGScp.gameMode].y;
			float originX = originPiecePictureDict[sudokuBGScp.gameMode].x;
			float originY = originPiecePictureDict[sudokuBGScp.gameMode].y;
			float widthPiecePicture = sizePiecePictureDict[sudokuBGScp.gameMode].x;
			float heightPiecePicture = sizePiecePictureDict[sudokuBGScp.gameMode].y;
			float spaceBetweenPiecePicture = sizePiecePictureDict[sudokuBGScp.gameMode].z;
			centerPosPictureArr = new Vector2[rowTotal, colTotal];
			for(int row = 0; row < rowTotal; ++row){
				for(int col = 0; col < colTotal; ++col){
					// Column moves along x and row along y. For row 2, col 3 the centre is (89 +
					// 133×3, 150 + 133×2) = (488, 416).
					float posWidth = originX + (widthPiecePicture + spaceBetweenPiecePicture) * col;
					float posHeight = originY + (heightPiecePicture + spaceBetweenPiecePicture) * row;
					centerPosPictureArr[row, col] = new Vector2(posWidth, posHeight);
				}
			}

			toolsPencilScp = GameObject.Find("Tools_Pencil").GetComponent<Tools_PencilScp>();
			toolsEraserScp = GameObject.Find("Tools_Eraser").GetComponent<Tools_EraserScp>();
			toolsUndoScp = GameObject.Find("Tools_Undo").GetComponent<Tools_UndoScp>();
			toolsHelpScp = GameObject.Find("Tools_Help").GetComponent<Tools_HelpScp>();
			pauseButton = transform.Find("PauseButton").GetComponent<Button>();
			returnButton = transform.Find("ReturnButton").GetComponent<Button>();
			errorText = transform.Find("Error").GetComponent<Text>();
			errorText.fontSize = (int)(errorText.fontSize * widthSelfScale);
			timerText = transform.Find("Timer").GetComponent<Text>();
			timerText.fontSize = (int)(timerText.fontSize * widthSelfScale);
			pauseImg = transform.Find("PauseImg").GetComponent<RawImage>();
			pauseImg.gameObject.SetActive(false);
			sudokuGameOverScp = GameObject.Find("SudokuGameOver").GetComponent<SudokuGameOverScp>();

			numArr = new SudokuNumScp[order];
			for(int i = 0; i < order; ++i){
				// The number buttons must be named Num1..Num9, so numArr[i] is the button for
				// digit i+1, which RefreshNum relies on.
				numArr[i] = transform.Find("NumsBar").Find(string.Format("Num{0}", i + 1)).GetComponent<SudokuNumScp>();
			}
			// Must run after the centres, scales and numArr are set, because SetSudoku places
			// cells with RowCol2Unit and RefreshNum shows or hides the number buttons.
			LoadSudoku();

			StartCoroutine(GameRecorderCoroutine());

			// Starts the save thread only after LoadSudoku, so the first save already has a puzzle
			// and a resumed record to write.
			GameSaveStart();

			Ads.AdsScp.ShowBannerAds(sudokuBGScp.gameMode, null, null);
		}

		void OnDestroy(){
			GameSaveQuit();
		}

		void OnApplicationQuit(){
			GameSaveQuit();
		}

		void Update(){
			// First frame only: starts background audio and opens the home screen on first
			// start-up.
			if(!inited){
				inited = true;
				audioBG.Play();
				if(sudokuBGScp.isFirstStartUp){
					sudokuBGScp.sudokuHomeScp.Show();
				}
			}
			if(IsGameOver()) return;
			if(IsPause()) return;
			if(!IsClickOn()) return;
			if(!Input.GetMouseButtonDown(0)) return;
			Vector2 mousePositionScreen = sudokuBGScp.GetMousePositionInScreen();
			Vector2Int rowCol = Screen2RowCol(mousePositionScreen);
			int row = rowCol.x;
			int col = rowCol.y;
			// Screen2RowCol returns (-1, -1) for taps off the board or too far from any centre,
			// and those are ignored.
			if(row >= 0 && col >= 0){
				Click(row, col);
			}
		}

		IEnumerator GameRecorderCoroutine(){
			while(true){
				// Time, the error text and the timer only advance while input is enabled and the
				// game is neither paused nor over.
				if(!IsGameOver() && !IsPause() && IsClickOn()){
					timeCost += 1;
					ShowError();
					ShowTimer();
				}
				// GameOver sets isGameOver when it returns true, so this block runs once per
				// ending, and again only after Relive clears the flag.
				if(!IsGameOver() && GameOver()){
					bool isRateScpPop = false;
					if(IsWinner()){
						audioPlay.Play_Win();
						StatisticScp.RecordWin(sudokuBGScp.gameMode);
						// After at least three wins, the rating prompt may show. If it does, it
						// gets ShowGameOver as its callback and the direct call below is skipped.
						if(SudokuBGScp.GetWinCount() >= 3){
							isRateScpPop = Rate.RateScp.ShowRate(ShowGameOver);
						}
					}
					else{
						audioPlay.Play_Fail();
					}
					if(!isRateScpPop) ShowGameOver();
				}
				yield return new WaitForSeconds(1.0f);
			}
		}

		void GameSave(){
			Debug.Log("Start game save thread.");
			while(true){
				// Sleeps first, so the first save comes one second after start. The quit flag is
				// read only after the sleep and any save, so Join can wait about a second.
				Thread.Sleep(1000);
				if(!IsPause() && IsClickOn()){
					// DeleteRecord takes the same lock, so it cannot drop the record mid-save.
					lock(this){
						UpdateRoundRecorder();
						// The record snapshot and the write happen inside one lock, so a save
						// never sees a record half deleted by DeleteRecord.
						gameRecorderScp.Save();
					}
				}
				if(gameSaveQuitSignal) break;
			}
			Debug.Log("Quit game save thread.");
		}

		void GameSaveStart(){
			// Stops any running save thread first, so at most one thread writes at a time. The
			// flag is cleared before Start so the new loop does not exit at once.
			GameSaveQuit();
			gameSaveThr = new Thread(new ThreadStart(GameSave));
			gameSaveQuitSignal = false;
			gameSaveThr.Start();
		}

		/// <summary>
		/// Join waits for the loop to see the flag and exit, so the thread has ended when this
		/// returns. OnDestroy and OnApplicationQuit both call this, and the null check makes
		/// the second call do nothing.
		/// </summary>
		void GameSaveQuit(){
			if(gameSaveThr != null){
				gameSaveQuitSignal = true;
				gameSaveThr.Join();
				gameSaveThr = null;
			}
		}

		bool GameOver(){
			if(IsGameOver()) return true;
			// Win check: any cell whose number is 0 or less means the board is not full.
			bool isWinner = true;
			foreach(var rowCol_numPref in NumPrefIter()){
				SudokuNumPrefScp numPref = rowCol_numPref.T2;
				if(numPref.GetNum() <= 0){
					isWinner = false;
					break;
				}
			}
			// With the limit at 3, the fourth error loses. A full board is checked first, so it
			// wins even when this is also true.
			bool isLoser = errorCnt > errorTotal;
			if(isWinner){
				this.isGameOver = true;
				this.isWinner = true;
				return true;
			}
			if(isLoser){
				this.isGameOver = true;
				this.isWinner = false;
				return true;
			}
			return false;
		}

		public void ShowGameOver(){
			sudokuGameOverScp.GameOver(IsWinner());
		}

		public void Relive(){
			// Clears only the error count and the flags. Elapsed time and the board stay as they
			// are, so play goes on where it stopped.
			errorCnt = 0;
			isPause = false;
			isClickOn = true;
			isGameOver = false;
		}

		public void DeleteRecord(){
			lock(this){
				// After the record is dropped, the next save cycle that passes the pause and click
				// checks makes a new record in UpdateRoundRecorder.
				gameRecorderScp.Delete(roundRecorder);
				roundRecorder = null;
			}
		}

		/// <summary>
		/// Yields every cell in row-major order with its (row, col), from (0,0) to (8,8).
		/// </summary>
		IEnumerable<ToolsScp.Tuple<Vector2Int, SudokuNumPrefScp>> NumPrefIter(){
			for(int row = 0; row < order; ++row){
				for(int col = 0; col < order; ++col){
					yield return new ToolsScp.Tuple<Vector2Int, SudokuNumPrefScp>(new Vector2Int(row, col), numPrefArr[row][col]);
				}
			}
		}

		public void LoadSudoku(){
			// Called first so that errorTotal matches the current setting before LoadOldSudoku
			// compares the saved error count against it.
			ShowError();
			sudokuData = SudokuDataScp.GetSudokuDataScp();
			gameRecorderScp = GameRecorderScp.GetGameRecorder();
			if(!LoadOldSudoku()){
				LoadNewSudoku();
			}
			isGameOver = false;
			// A loaded puzzle starts with no undo history.
			toolsUndoScp.Clear();
		}

		bool LoadOldSudoku(){
			roundRecorder = gameRecorderScp.GetRoundRecorder(sudokuBGScp.gameMode, sudokuBGScp.dt);
			if(roundRecorder != null){
				// A saved round is resumed only if it is unfinished and still under the error
				// limit. Otherwise the record is dropped and a new puzzle loads.
				if(roundRecorder.IsComplete() || roundRecorder.errorCnt > errorTotal){
					roundRecorder = null;
					return false;
				}
				errorCnt = roundRecorder.errorCnt;
				timeCost = roundRecorder.timeCost;
				toolsHelpScp.SetCnt(roundRecorder.toolsHelpRemain);
				// The saved record holds only the board as played. The answer grid is fetched
				// again from the puzzle data for the record's day.
				SetSudoku(roundRecorder.id, roundRecorder.data, sudokuData.GetSudokuData(sudokuBGScp.gameMode, roundRecorder.GetTimeDay()).T3);
				return true;
			}
			return false;
		}

		void LoadNewSudoku(){
			// For the mode and date, T1 is the puzzle id, T2 the starting board and T3 the answer
			// grid.
			var triple = sudokuData.GetSudokuData(sudokuBGScp.gameMode, sudokuBGScp.dt);
			errorCnt = 0;
			timeCost = 0;
			toolsHelpScp.ResetCnt();
			SetSudoku(triple.T1, triple.T2, triple.T3);
		}

		/// <summary>
		/// data is the board to show (0 or less means empty) and answer is the answer grid. The
		/// cells are created on the first call and re-initialised after that.
		/// </summary>
		void SetSudoku(int id, int[][] data, int[][] answer){
			sudokuId = id;
			numAnswer = answer;
			// On later loads the 81 existing cells are reused and re-initialised instead of being
			// created again.
			if(numPrefArr != null){
				for(int row = 0; row < order; ++row){
					for(int col = 0; col < order; ++col){
						int num = data[row][col];
						numPrefArr[row][col].Init(num);
					}
				}
			}
			else{
				numPrefArr = new SudokuNumPrefScp[order][];
				Transform boardTransform = transform.Find("Board");
				for(int row = 0; row < order; ++row){
					numPrefArr[row] = new SudokuNumPrefScp[order];
					for(int col = 0; col < order; ++col){
						int num = data[row][col];
						Vector3 pos = RowCol2Unit(row, col);
						// Each cell is placed at its mapped world position, lifted 0.1 on y above
						// the board, and given the picture cell size in screen units.
						Transform t = Instantiate(numPref, new Vector3(pos.x, transform.position.y + 0.1f, pos.z), transform.rotation, boardTransform);
						t.GetComponent<SudokuNumPrefScp>().Init(num);
						ToolsScp.Tools.SetRectTransformSize(t.GetComponent<RectTransform>(), GetPieceSizeScreen());
						numPrefArr[row][col] = t.GetComponent<SudokuNumPrefScp>();
					}
				}
			}
			RefreshNum();
			// Drafts are replayed only for a resumed round. A new puzzle leaves roundRecorder
			// null, so it starts with no drafts.
			if(roundRecorder != null) RefreshDraft();
			ShowError();
			ShowTimer();
		}

		void UpdateRoundRecorder(){
			// The record is made lazily on the first save, stamped with mode, puzzle id, start
			// time and the day as yyyyMMdd, and registered so Save writes it.
			if(roundRecorder == null){
				roundRecorder = new RoundRecorder();
				roundRecorder.gameMode = sudokuBGScp.gameMode;
				roundRecorder.id = sudokuId;
				roundRecorder.timeBegin = ToolsScp.Tools.GetTimeStamp(DateTime.Now);
				roundRecorder.timeDay = sudokuBGScp.dt.ToString("yyyyMMdd");
				gameRecorderScp.SetRecorder(roundRecorder);
			}
			// Each save overwrites the board, time, help count, error count and drafts with the
			// current values.
			roundRecorder.data = GetData();
			roundRecorder.timeCost = timeCost;
			roundRecorder.toolsHelpRemain = toolsHelpScp.GetCnt();
			roundRecorder.timeRecord = ToolsScp.Tools.GetTimeStamp(DateTime.Now);
			roundRecorder.errorCnt = errorCnt;
			roundRecorder.dataDraft = GetDataDraft();
		}

		int[][] GetData(){
			List<int[]> retList = new List<int[]>();
			for(int row = 0; row < order; ++row){
				List<int> rowList = new List<int>();
				for(int col = 0; col < order; ++col){
					int num = numPrefArr[row][col].GetNum();
					rowList.Add(num);
				}
				retList.Add(rowList.ToArray());
			}
			return retList.ToArray();
		}

		Dictionary<Vector2Int, HashSet<int>> GetDataDraft(){
			Dictionary<Vector2Int, HashSet<int>> retDict = new Dictionary<Vector2Int, HashSet<int>>();
			foreach(var rowCol_numPref in NumPrefIter()){
				int[] numDraftArr = rowCol_numPref.T2.GetNumDraft();
				// Only cells that have draft numbers are stored, keyed by (row, col), so an empty
				// dictionary means no drafts.
				if(numDraftArr.Length > 0) retDict[rowCol_numPref.T1] = new HashSet<int>(numDraftArr);
			}
			return retDict;
		}

		void ResetBoard(){
			foreach(var rowCol_numPref in NumPrefIter()){
				SudokuNumPrefScp numPref = rowCol_numPref.T2;
				numPref.Reset();
			}
		}

		void Click(int row, int col){
			if(row < 0 || col < 0) return;
			// Clears every cell's highlight before the new selection is marked, so marks from the
			// last click do not stay.
			ResetBoard();
			SudokuNumPrefScp numPref = numPrefArr[row][col];
			numPref.Choose();
			clickRowCol = new Vector2Int(row, col);
			// Marks matching numbers first, then lights the row, column and block of the selected
			// cell.
			HighlightMatchNum();
			HighlightSameRowColBlock();
		}

		void HighlightSameRowColBlock(){
			int row = clickRowCol.x;
			int col = clickRowCol.y;
			if(row < 0 || col < 0) return;
			foreach(Vector2Int sameRowCol in GetRowOfRowCol(row, col)){
				int tr = sameRowCol.x;
				int tc = sameRowCol.y;
				numPrefArr[tr][tc].Highlight();
			}
			foreach(Vector2Int sameRowCol in GetColOfRowCol(row, col)){
				int tr = sameRowCol.x;
				int tc = sameRowCol.y;
				numPrefArr[tr][tc].Highlight();
			}
			foreach(Vector2Int sameRowCol in GetBlockOfRowCol(row, col)){
				int tr = sameRowCol.x;
				int tc = sameRowCol.y;
				numPrefArr[tr][tc].Highlight();
			}
		}

		public void HighlightMatchNum(){
			int row = clickRowCol.x;
			int col = clickRowCol.y;
			if(row < 0 || col < 0) return;
			SudokuNumPrefScp numClickedPref = numPrefArr[row][col];
			int num = numClickedPref.GetNum();
			// Only a filled cell starts matching. Clicking an empty cell leaves the board as Click
			// set it.
			if(num > 0){
				bool isDraftHighlight = SudokuSettingToggleScp.GetValue(SudokuSettingToggleScp.ToggleSettingType.DRAFT_HIGHLIGHT);
				foreach(var rowCol_numPref in NumPrefIter()){
					SudokuNumPrefScp numPref = rowCol_numPref.T2;
					int value = numPref.GetNum();
					HashSet<int> numDraft = new HashSet<int>(numPref.GetNumDraft());
					if(num == value){
						numPref.Choose();
					}
					else if(isDraftHighlight && numDraft.Contains(num)){
						numPref.Choose(num);
					}
					else{
						numPref.Reset();
					}
				}
			}
		}

		public bool Write(int n){
			int row = clickRowCol.x;
			int col = clickRowCol.y;
			if(row >= 0 && col >= 0){
				SudokuNumPrefScp numPref = numPrefArr[row][col];
				int num = numPref.GetNum();
				// Writes only into an empty cell that is not in the middle of a write, and returns
				// false otherwise so the caller knows nothing changed.
				if(num <= 0 && !numPref.IsWriting()){
					audioPlay.Play_Write();
					if(toolsPencilScp.IsOnClick()){
						// Pencil entries go on the undo stack, but a correct real entry below
						// clears that stack.
						toolsUndoScp.RecordTools(ToolsRecorder.RecordType.PENCILE, row, col, new int[]{n});
						numPref.WriteDraft(n);
					}
					else{
						bool isRight = numAnswer[row][col] == n;
						numPref.Write(n, isRight);
						if(isRight){
							// Fulled reads clickRowCol, which is this same cell. If the entry
							// completes its row, column or block, those cells animate together
							// instead of the single-cell animation.
							if(!Fulled()){
								numPref.PlayWriteRight();
							}
							else{
								audioPlay.Play_CompletePart();
							}
							// Removes the new digit from the drafts of its peers, updates the
							// number bar, and re-clicks the cell so the highlights show the new
							// number.
							ClearDraft(row, col);
							RefreshNum();
							toolsUndoScp.Clear();
							Click(row, col);
						}
						else{
							numPref.PlayWriteWrong();
							// Wrong entries only raise the count. The coroutine's GameOver check
							// ends the game once it passes errorTotal.
							errorCnt += 1;
						}
					}
					return true;
				}
			}
			return false;
		}

		bool Fulled(){
			int row = clickRowCol.x;
			int col = clickRowCol.y;
			// Set of cells to animate. Using a set means cells shared by the row and block, or the
			// column and block, are animated once.
			HashSet<Vector2Int> hashSet = new HashSet<Vector2Int>();
			bool isComplete = true;

			foreach(Vector2Int rowCol in GetRowOfRowCol(row, col)){
				int tr = rowCol.x;
				int tc = rowCol.y;
				SudokuNumPrefScp numPref = numPrefArr[tr][tc];
				// The peer lists leave out (row, col) itself, so each unit is judged by its other
				// 8 cells. The cell just written is added back below.
				if(numPref.GetNum() <= 0){
					isComplete = false;
					break;
				}
			}
			if(isComplete){
				foreach(Vector2Int rowCol in GetRowOfRowCol(row, col)){
					hashSet.Add(rowCol);
				}
			}

			isComplete = true;
			foreach(Vector2Int rowCol in GetColOfRowCol(row, col)){
				int tr = rowCol.x;
				int tc = rowCol.y;
				SudokuNumPrefScp numPref = numPrefArr[tr][tc];
				if(numPref.GetNum() <= 0){
					isComplete = false;
					break;
				}
			}
			if(isComplete){
				foreach(Vector2Int rowCol in GetColOfRowCol(row, col)){
					hashSet.Add(rowCol);
				}
			}

			isComplete = true;
			foreach(Vector2Int rowCol in GetBlockOfRowCol(row, col)){
				int tr = rowCol.x;
				int tc = rowCol.y;
				SudokuNumPrefScp numPref = numPrefArr[tr][tc];
				if(numPref.GetNum() <= 0){
					isComplete = false;
					break;
				}
			}
			if(isComplete){
				foreach(Vector2Int rowCol in GetBlockOfRowCol(row, col)){
					hashSet.Add(rowCol);
				}
			}

			if(hashSet.Count > 0){
				// Example: filling the last gap of row 4 adds its 8 peers plus the cell itself, so
				// 9 cells animate and true is returned.
				hashSet.Add(new Vector2Int(row, col));
				foreach(Vector2Int rowCol in hashSet){
					int tr = rowCol.x;
					int tc = rowCol.y;
					SudokuNumPrefScp numPref = numPrefArr[tr][tc];
					numPref.PlayFull();
				}
				return true;
			}
			return false;
		}

		void RefreshNum(){
			int[] total = new int[order];
			for(int i = 0; i < order; ++i){
				total[i] = 0;
			}
			foreach(var kv in NumPrefIter()){
				SudokuNumPrefScp numPref = kv.T2;
				int num = numPref.GetNum();
				if(num > 0){
					// Counts how many times each digit 1..9 is on the board, at index digit−1.
					total[num - 1] += 1;
				}
			}
			for(int i = 0; i < order; ++i){
				// A digit that appears 9 times has no place left, so its button is hidden. For
				// example, nine 5s hide Num5.
				if(total[i] >= order){
					numArr[i].Hide();
				}
				else{
					numArr[i].Show();
				}
			}
		}

		void RefreshDraft(){
			// Replays the saved drafts from roundRecorder into the cells, so it needs a non-null
			// record.
			foreach(KeyValuePair<Vector2Int, HashSet<int>> kv in roundRecorder.dataDraft){
				int row = kv.Key.x;
				int col = kv.Key.y;
				SudokuNumPrefScp numPref = numPrefArr[row][col];
				foreach(int num in kv.Value){
					numPref.WriteDraft(num);
				}
			}
		}

		void ClearDraft(int row, int col){
			SudokuNumPrefScp numClickedPref = numPrefArr[row][col];
			// Reads the number just written and removes it from the drafts of every cell in the
			// same row, column and block.
			int num = numClickedPref.GetNum();
			foreach(Vector2Int rowCol in GetRowOfRowCol(row, col)){
				int tr = rowCol.x;
				int tc = rowCol.y;
				SudokuNumPrefScp numPref = numPrefArr[tr][tc];
				numPref.ClearDraft(num);
			}
			foreach(Vector2Int rowCol in GetColOfRowCol(row, col)){
				int tr = rowCol.x;
				int tc = rowCol.y;
				SudokuNumPrefScp numPref = numPrefArr[tr][tc];
				numPref.ClearDraft(num);
			}
			foreach(Vector2Int rowCol in GetBlockOfRowCol(row, col)){
				int tr = rowCol.x;
				int tc = rowCol.y;
				SudokuNumPrefScp numPref = numPrefArr[tr][tc];
				numPref.ClearDraft(num);
			}
		}

		public bool Erase(){
			int row = clickRowCol.x;
			int col = clickRowCol.y;
			if(row >= 0 && col >= 0){
				SudokuNumPrefScp numPref = numPrefArr[row][col];
				// Records the cell's current drafts before they are erased, so undo can put them
				// back. A written number is left in place.
				toolsUndoScp.RecordTools(ToolsRecorder.RecordType.ERASER, row, col, numPref.GetNumDraft());
				numPref.EraseDraft();
				return true;
			}
			return false;
		}

		public bool Help(){
			int row = clickRowCol.x;
			int col = clickRowCol.y;
			if(row >= 0 && col >= 0){
				SudokuNumPrefScp numPref = numPrefArr[row][col];
				int num = numPref.GetNum();
				if(num <= 0){
					int n = numAnswer[row][col];
					bool isOnClick = toolsPencilScp.IsOnClick();
					// Help must enter a real number, so a locked pencil mode is switched off for
					// the Write and then switched back on.
					if(isOnClick) toolsPencilScp.Click(); // 如果草稿按钮被锁定，这里先置为未锁定
					// The answer is written through Write, so it follows the same path as a
					// correct entry: animation, draft clearing and undo reset.
					Write(n);
					if(isOnClick) toolsPencilScp.Click(); // 如果草稿按钮被锁定，这里还要置为锁定
					return true;
				}
			}
			return false;
		}

		public bool IsPause(){return isPause;}

		public bool IsClickOn(){return isClickOn;}

		public bool IsGameOver(){return isGameOver;}

		public bool IsWinner(){return isGameOver && isWinner;}

		public void PauseEvent(){
			// Toggles the pause state. Pausing hides the board and grid and disables the four tool
			// buttons, while the pause button stays usable so the game can resume.
			isPause = !isPause;
			pauseImg.gameObject.SetActive(isPause);
			transform.Find("Board").gameObject.SetActive(!isPause);
			transform.Find("Grid").gameObject.SetActive(!isPause);
			toolsUndoScp.GetComponent<Button>().enabled = !isPause;
			toolsEraserScp.GetComponent<Button>().enabled = !isPause;
			toolsPencilScp.GetComponent<Button>().enabled = !isPause;
			toolsHelpScp.GetComponent<Button>().enabled = !isPause;
		}

		public void ClickOn(){
			// Unlike pause, this also switches the return and pause buttons, so all input controls
			// follow isClickOn.
			isClickOn = true;
			toolsUndoScp.GetComponent<Button>().enabled = isClickOn;
			toolsEraserScp.GetComponent<Button>().enabled = isClickOn;
			toolsPencilScp.GetComponent<Button>().enabled = isClickOn;
			toolsHelpScp.GetComponent<Button>().enabled = isClickOn;
			returnButton.enabled = isClickOn;
			pauseButton.enabled = isClickOn;
		}

		public void ClickOff(){
			isClickOn = false;
			toolsUndoScp.GetComponent<Button>().enabled = isClickOn;
			toolsEraserScp.GetComponent<Button>().enabled = isClickOn;
			toolsPencilScp.GetComponent<Button>().enabled = isClickOn;
			toolsHelpScp.GetComponent<Button>().enabled = isClickOn;
			returnButton.enabled = isClickOn;
			pauseButton.enabled = isClickOn;
		}
		
		public ToolsScp.Triple<int, int, int> GetTimeCost(){
			// Splits seconds into hours, minutes and seconds. For example, 3725 gives h = 1, m =
			// floor(125 / 60) = 2, s = 5.
			int h = Mathf.FloorToInt((timeCost) / (float)(60 * 60));
			int m = Mathf.FloorToInt((timeCost - 60 * 60 * h) / (float)(60));
			int s = timeCost - 60 * 60 * h - 60 * m;
			return new ToolsScp.Triple<int, int, int>(h, m, s);
		}

		public ToolsScp.Tuple<int, int> GetError(){
			return new ToolsScp.Tuple<int, int>(errorCnt, errorTotal);
		}

		void ShowTimer(){
			var triple = GetTimeCost();
			int h = triple.T1;
			int m = triple.T2;
			int s = triple.T3;
			bool value = SudokuSettingToggleScp.GetValue(SudokuSettingToggleScp.ToggleSettingType.TIMER);
			if(value){
				// The hour field is shown only once an hour has passed. Before that the two-part
				// text key is used.
				if(h > 0){
					Language.LanguageBase.SetLanguage_Text(timerText.transform, "ON_2", h, m, s);
				}
				else{
					Language.LanguageBase.SetLanguage_Text(timerText.transform, "ON_1", m, s);
				}
			}
			else{
				Language.LanguageBase.SetLanguage_Text(timerText.transform, "OFF");
			}
		}

		void ShowError(){
			bool value = SudokuSettingToggleScp.GetValue(SudokuSettingToggleScp.ToggleSettingType.ERROR);
			// Runs every coroutine tick, so turning the error setting on or off changes the limit
			// within a second. The off value is so large the count can never pass it.
			errorTotal = value ? 3 : int.MaxValue;
			Language.LanguageBase.SetLanguage_Text(errorText.transform, value ? "ON" : "OFF", errorCnt, errorTotal);
		}

		// 获取图片坐标系下对应行列的实例
		public SudokuNumPrefScp GetPiece(int row, int col){
			return numPrefArr[row][col];
		}

		// 获取图片坐标系下以（row，col）为中心的行矩阵的行列坐标（除（row，col）本身）
		List<Vector2Int> GetRowOfRowCol(int row, int col){
			List<Vector2Int> retList = new List<Vector2Int>();
			for(int i = 0; i < order; ++i){
				// Returns the 8 other cells of the row, leaving out col.
				if(i != col) retList.Add(new Vector2Int(row, i));
			}
			return retList;
		}

		// 获取图片坐标系下以（row，col）为中心的列矩阵的行列坐标（除（row，col）本身）
		List<Vector2Int> GetColOfRowCol(int row, int col){
			List<Vector2Int> retList = new List<Vector2Int>();
			for(int i = 0; i < order; ++i){
				if(i != row) retList.Add(new Vector2Int(i, col));
			}
			return retList;
		}

		// 获取图片坐标系下以（row，col）为中心的九宫格的行列坐标（除（row，col）本身）
		List<Vector2Int> GetBlockOfRowCol(int row, int col){
			List<Vector2Int> retList = new List<Vector2Int>();
			// Rounds down to the block start. For row 4, col 7 the block spans rows 3–5 and
			// columns 6–8, giving 8 cells once (4,7) is left out.
			int rowStart = Mathf.FloorToInt(row * 1.0f / orderBlock) * orderBlock;
			int rowEnd = rowStart + orderBlock - 1;
			int colStart = Mathf.FloorToInt(col * 1.0f / orderBlock) * orderBlock;
			int colEnd = colStart + orderBlock - 1;
			for(int r = rowStart; r <= rowEnd; ++r){
				for(int c = colStart; c <= colEnd; ++c){
					if(r != row || c != col) retList.Add(new Vector2Int(r, c));
				}
			}
			return retList;
		}

		// 将相机空间的横纵坐标坐标转换为棋盘空间的横纵坐标
		Vector2 ScreenMapFull2Board(float widthScreenFull, float heightScreenFull){
			// Inclusive bounds test against the board rectangle found in Start. Inside, the result
			// is the offset from the bottom-left corner.
			if(widthScreenFull >= leftBottomScreen.x && widthScreenFull <= rightTopScreen.x &&
			   heightScreenFull >= leftBottomScreen.y && heightScreenFull <= rightTopScreen.y){
				float widthScreenBoard = widthScreenFull - leftBottomScreen.x;
				float heightScreenBoard = heightScreenFull - leftBottomScreen.y;
				return new Vector2(widthScreenBoard, heightScreenBoard);
			}
			// (-1, -1) marks a point off the board, and Screen2RowCol checks for negative values.
			return new Vector2(-1, -1);
		}

		// 将棋盘空间的图片坐标转换为相机空间的横纵坐标
		Vector2 ScreenMapBoard2Full(float widthScreenBoard, float heightScreenBoard){
			float widthScreenFull = widthScreenBoard + leftBottomScreen.x;
			float heightScreenFull = heightScreenBoard + leftBottomScreen.y;
			return new Vector2(widthScreenFull, heightScreenFull);
		}

		public Vector2Int Screen2RowCol(Vector2 screenPos){
			int retRow = -1;
			int retCol = -1;
			float widthScreenFull = screenPos.x;
			float heightScreenFull = screenPos.y;
			Vector2 screenMap = ScreenMapFull2Board(widthScreenFull, heightScreenFull);
			if(screenMap.x < 0 || screenMap.y < 0) return new Vector2Int(retRow, retCol);
			float widthPicture = ToolsScp.SpaceMap.Screen2Picture(screenMap.x, scaleWidthPicture2Screen);
			float heightPicture = ToolsScp.SpaceMap.Screen2Picture(screenMap.y, scaleHeightPicture2Screen);
			int rowTotal = rowColTotalDict[sudokuBGScp.gameMode].x;
			int colTotal = rowColTotalDict[sudokuBGScp.gameMode].y;
			float distMin = float.MaxValue;
			for(int row = 0; row < rowTotal; ++row){
				for(int col = 0; col < colTotal; ++col){
					Vector2 pos = centerPosPictureArr[row, col];
					// Chooses the cell whose picture-space centre is nearest the tap, by checking
					// all 81 centres.
					float dist = Vector2.Distance(pos, new Vector2(widthPicture, heightPicture));
					if(dist < distMin){
						retRow = row;
						retCol = col;
						distMin = dist;
					}
				}
			}
			float widthPiece = sizePiecePictureDict[sudokuBGScp.gameMode].x;
			float heightPiece = sizePiecePictureDict[sudokuBGScp.gameMode].y;
			// A tap counts only if it lies within half a cell diagonal of the nearest centre:
			// sqrt(133² + 133²) / 2 ≈ 94 picture pixels.
			float distLimit = Mathf.Sqrt(Mathf.Pow(widthPiece, 2) + Mathf.Pow(heightPiece, 2)) / 2.0f;
			if(distMin > distLimit){
				return new Vector2Int(-1, -1);
			}
			return new Vector2Int(retRow, retCol);
		}

		// 获取图片坐标系下对应行列坐标在相机空间中对应的位置
		public Vector2 RowCol2Screen(int row, int col){
			// Reverses the Screen2RowCol path: the picture centre is scaled to a board offset and
			// then moved by the bottom-left corner.
			Vector2 pieceVec2 = centerPosPictureArr[row, col];
			float widthScreenBoard = ToolsScp.SpaceMap.Picture2Screen(pieceVec2.x, scaleWidthPicture2Screen);
			float heightScreenBoard = ToolsScp.SpaceMap.Picture2Screen(pieceVec2.y, scaleHeightPicture2Screen);
			return ScreenMapBoard2Full(widthScreenBoard, heightScreenBoard);
		}

		// 获取图片坐标系下对应行列坐标在世界空间中对应的位置
		public Vector3 RowCol2Unit(int row, int col){
			Vector2 pos = RowCol2Screen(row, col);
			// Used by SetSudoku to place each new cell in world space.
			return sudokuBGScp.GetPositionInWorld(pos.x, pos.y);
		}

		public Vector2 GetPieceSizeScreen(){
			var sizePiecePicture = sizePiecePictureDict[sudokuBGScp.gameMode];
			float widthPiecePicture = sizePiecePicture.x;
			float heightPiecePicture = sizePiecePicture.y;
			// Cell size in screen units. SetSudoku uses it to size each cell's RectTransform to
			// match the board's scale.
			float widthScreen = ToolsScp.SpaceMap.Picture2Screen(widthPiecePicture, scaleWidthPicture2Screen);
			float heightScreen = ToolsScp.SpaceMap.Picture2Screen(heightPiecePicture, scaleHeightPicture2Screen);
			return new Vector2(widthScreen, heightScreen);
		}
	}
}
