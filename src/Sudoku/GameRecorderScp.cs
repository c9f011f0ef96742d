/*
 * Keeps one RoundRecorder per game mode, day and puzzle id in a process-wide singleton. It loads
 * them from a UTF-8 text file in persistentDataPath on the first GetGameRecorder call. Entries are
 * keyed "MODE|yyyyMMdd|id". SetRecorder and Delete change memory only, and Save rewrites the whole
 * file with one encoded line per record. The query methods find the latest round by timeRecord,
 * the day a mode should resume at, and how much of a day's puzzle is filled in, using
 * SudokuDataScp for puzzle ids and grids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DateTime = System.DateTime;
using System.IO;
using System.Text;
using System;

namespace Sudoku
{
	using GAMEMODE = home.GameStarterScp.GAMEMODE;

	public class GameRecorderScp{
		private static GameRecorderScp gameRecorderScp = null;
		private SudokuDataScp sudokuDataScp;//游戏数据
		private Dictionary<string, RoundRecorder> gameRecorder;//记录当前数据
        /// <summary>
        /// Set once with the class's static fields; every read and write uses this single file.
        /// </summary>
        private static string recordFilePath = Application.persistentDataPath + "/sudoku_recoder.txt";

        private GameRecorderScp(){
			sudokuDataScp = SudokuDataScp.GetSudokuDataScp ();
			gameRecorder = new Dictionary<string, RoundRecorder>();
			// Load runs inside the constructor, so the first GetGameRecorder call reads the file.
			Load ();
		}
        //单例
        public static GameRecorderScp GetGameRecorder()
        {
			if (gameRecorderScp == null){
				gameRecorderScp = new GameRecorderScp ();
			}
            return gameRecorderScp;
        }
        //获得数据文件目录
        private string GetRecordFilePath(){
			return recordFilePath;
		}
        //读写
        public void Save(){
			List<string> lines = new List<string> ();
			foreach (RoundRecorder roundRecorder in gameRecorder.Values) {
				string line = roundRecorder.Encode ();
				lines.Add (line);
			}
			// The file is overwritten, so records removed with Delete leave the disk here.
			File.WriteAllLines(GetRecordFilePath(), lines.ToArray(), Encoding.UTF8);
		}
		public void Delete(RoundRecorder roundRecorder){
			string key = GetKey (roundRecorder);
            gameRecorder.Remove(key);
		}
        //加载
        private void Load(){
			string path = GetRecordFilePath ();
			if (File.Exists (path)) {
				string[] lines = File.ReadAllLines (path, Encoding.UTF8);
				foreach (string line in lines) {
					RoundRecorder roundRecorder = RoundRecorder.Decode (line);
					string key = GetKey (roundRecorder);
					// A line whose key repeats an earlier one replaces it, so the last such line
					// wins.
					gameRecorder [key] = roundRecorder;
				}
			}
		}
		//返回iterable
		private IEnumerable<RoundRecorder> RecorderIter(){
			foreach (RoundRecorder roundRecorder in gameRecorder.Values) {
				yield return roundRecorder;
			}
		}
		//返回最近游戏记录，除已完成【每日挑战】
		public RoundRecorder GetLatestRoundRecoderExceptCompleted(GAMEMODE gameMode){
			RoundRecorder latestRoundRecoder = null;
			// Because this starts at 0 and the comparison is strict, records with a timeRecord of
			// 0 or less never qualify, and on equal times the first one met is kept. The result is
			// null when nothing matches.
			int latestTimeRecord = 0;
			foreach (RoundRecorder roundRecorder in RecorderIter()) {
				if (gameMode == roundRecorder.gameMode && latestTimeRecord < roundRecorder.timeRecord && !roundRecorder.IsComplete()) {
					latestRoundRecoder = roundRecorder;
					latestTimeRecord = roundRecorder.timeRecord;
				}
			}
			return latestRoundRecoder;
		}
		//返回最近游戏记录
		public RoundRecorder GetLatestRoundRecoder(GAMEMODE gameMode){
			RoundRecorder latestRoundRecoder = null;
			int latestTimeRecord = 0;
			foreach (RoundRecorder roundRecorder in RecorderIter()) {
				if (gameMode == roundRecorder.gameMode && latestTimeRecord < roundRecorder.timeRecord) {
					latestRoundRecoder = roundRecorder;
					latestTimeRecord = roundRecorder.timeRecord;
				}
			}
			return latestRoundRecoder;
		}
		//获得最近一天挑战的日期
		public DateTime GetLatestDate(GAMEMODE gameMode){
			//截至时间
			DateTime latestDate = SudokuCalendarScp.GetStartDate();
			switch (gameMode){
			case GAMEMODE.SUDOKU_MEIRITIAOZHAN://每日挑战：要求必须从第一天开始挑战
				// Daily challenge: resume at the newest unfinished round, if there is one.
				RoundRecorder latestRoundRecorder = GetLatestRoundRecoderExceptCompleted(gameMode);
				if (latestRoundRecorder != null) {
					latestDate = latestRoundRecorder.GetTimeDay ();
				} else {
					// Otherwise, walk back from today one day at a time, stopping at the first day
					// without a record or at the start date. For example, if today and yesterday
					// have records but the day before does not, that day before is returned; if
					// today has none, today is returned.
					latestDate = DateTime.Now;//今天开始往前推
					DateTime startDate = SudokuCalendarScp.GetStartDate ();
					while (latestDate.Date > startDate) {
						if (GetRoundRecorder (gameMode, latestDate) == null) {
							break;
						}
						latestDate = latestDate.AddDays (-1);
					}
				}
				break;
			default:
				// Other modes resume on the latest round's day, or on the next day once that round
				// is complete. With no rounds, the start date is kept.
				RoundRecorder _latestRoundRecorder = GetLatestRoundRecoder(gameMode);
				if (_latestRoundRecorder != null) {
					latestDate = _latestRoundRecorder.GetTimeDay ();
					if (_latestRoundRecorder.IsComplete ()) {
						latestDate = latestDate.AddDays (1);
					}
				}
				break;
			}
			return latestDate;
		}
		private static string GetKey(GAMEMODE gameMode, DateTime dt, int id){
			string format = "yyyyMMdd";
			string dateStr = dt.ToString (format);
			// For example, a round with id 3 gives the mode name, then the yyyyMMdd date, then 3,
			// joined by '|'.
			return gameMode.ToString () + "|" + dateStr + "|" + id.ToString ();
		}
        //获得记录的键
		public static string GetKey(RoundRecorder roundRecorder){
			string timeDayStr = roundRecorder.timeDay;
			// timeDay must be in yyyyMMdd form. It is parsed and formatted again so the key
			// matches what GetKey(mode, date, id) builds.
			DateTime timeDay = DateTime.ParseExact(timeDayStr, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
			return GetKey (roundRecorder.gameMode, timeDay, roundRecorder.id);
		}
        //获得当前该类、day游戏的Recorder
        public RoundRecorder GetRoundRecorder(GAMEMODE gameMode, DateTime dt){
			// The id comes from SudokuDataScp for this mode and date, so only the round for the
			// currently assigned puzzle is found.
			int id = sudokuDataScp.GetIndexGlobal (gameMode, dt);
			string key = GetKey (gameMode, dt, id);
			if (gameRecorder.ContainsKey (key)) {
				return gameRecorder [key];
			} else {
				return null;
			}
		}
        //保存某个day的roundRecoder
        public void SetRecorder(RoundRecorder roundRecoder){
			string key = GetKey (roundRecoder);
			// Replaces any record with the same key; Save must still be called to write it to
			// disk.
			gameRecorder [key] = roundRecoder;
		}
        //获得某天完成的比例
        public float GetRatioOfDay(GAMEMODE gameMode, DateTime dt)
        {
            RoundRecorder roundRecorder = GetRoundRecorder(gameMode, dt);
            if (roundRecorder == null){
				return 0f;
			}
			if (roundRecorder.IsComplete ()) {
				return 1f;
			}
            int[][] data = roundRecorder.data;
			int[][] puzzle = sudokuDataScp.GetSudokuData (gameMode, dt).T2;
			int sudokuMaxW = data.Length;
			int sudokuMaxH = data [0].Length;
            float completed = 0, all = 0;
			for (int i = 0; i < sudokuMaxW; ++i) {
				for (int j = 0; j < sudokuMaxH; ++j) {
					// Only cells empty in the puzzle grid (value 0 or less) are counted, and of
					// those, a cell counts as filled when its recorded value is above 0. For
					// example, 50 empty cells with 20 filled gives 0.4.
					if (puzzle[i][j] <= 0) {
                        ++all;
                        if (data[i][j] > 0) { ++completed; }
                    }
				}
			}
            return completed / all;
        }
    }
}
