/*
 * Holds the state of one round and converts it to and from a single '|'-separated line for
 * GameRecorderScp's file. The board and the pencil-mark draft are kept only as encoded strings
 * behind the data and dataDraft properties. Every get therefore decodes a fresh copy, and every
 * set encodes again. A completed board is not stored: the data setter clears its string, and the
 * getter returns the T2 grid from SudokuDataScp for the round's mode and day.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sudoku
{
	using GAMEMODE = home.GameStarterScp.GAMEMODE;

	public class RoundRecorder {
		public GAMEMODE gameMode;//游戏模式
		public int id;//id，第几局，同gamemode与timeday下
		private string __data;
		//data数据，为编码
		public int[][] data{
			get{
				// The result depends on isCompleted, so gameMode and timeDay must be set before
				// data is read from a completed round.
				return isCompleted ? SudokuDataScp.GetSudokuDataScp ().GetSudokuData (gameMode, GetTimeDay ()).T2 : SudokuDataScp.DecodeData (__data);
			}
			set{
				// Assigning data also overwrites isCompleted, judged from the grid itself.
				isCompleted = SudokuDataScp.IsCompleted (value);
				__data = isCompleted ? string.Empty : SudokuDataScp.EncodeData (value);
			}
		}
		public int timeCost;//用时，单位为秒
		public int toolsHelpRemain;//剩余提示次数，游戏开始时往往和TOOLSHELP相同，游戏胜利时和游戏失败时则剩余提示次数不同
		public int timeBegin;//获得第一个key的时间戳
		public int timeRecord;//最近一次进行游戏的时间，游戏开始或进行游戏均作为最近游戏记录，单位为秒
		/// <summary>
		/// The round's day in yyyyMMdd form, parsed by GetTimeDay and by GameRecorderScp.GetKey.
		/// </summary>
		public string timeDay;
		public int errorCnt;//错误次数
		private string __dataDraft;
		public Dictionary<Vector2Int, HashSet<int>> dataDraft{
			get{
				// Returns a new dictionary each time, so changes to it are lost unless the
				// dictionary is assigned back.
				return DecodeDraft (__dataDraft);
			}
			set{
				__dataDraft = EncodeDraft (value);
			}
		}
		public bool isCompleted;
        //序列化/反序列化
        public string Encode()
        {
            List<string> items = new List<string>();
            items.Add(gameMode.ToString());
            items.Add(id.ToString());
            items.Add(__data);
            items.Add(timeCost.ToString());
            items.Add(toolsHelpRemain.ToString());
            items.Add(timeBegin.ToString());
            items.Add(timeRecord.ToString());
            items.Add(timeDay);
            items.Add(errorCnt.ToString());
            items.Add(__dataDraft);
            items.Add(isCompleted.ToString());
            // Writes eleven fields in a fixed order, which Decode reads by index 0 to 10. Fields
            // are joined with '|', so none may contain that character.
            return String.Join("|", items.ToArray());
        }
		public static RoundRecorder Decode(string s){
			RoundRecorder roundRecoder = new RoundRecorder ();
			// A line with fewer than eleven items, or with numbers that do not parse, makes Decode
			// throw.
			string[] items = s.Split (new char[]{ '|' });
			roundRecoder.gameMode = (GAMEMODE)Enum.Parse(typeof(GAMEMODE), items[0]);
			roundRecoder.id = int.Parse (items [1]);
			roundRecoder.__data = items [2];
			roundRecoder.timeCost = int.Parse (items [3]);
			roundRecoder.toolsHelpRemain = int.Parse (items [4]);
			roundRecoder.timeBegin = int.Parse (items [5]);
			roundRecoder.timeRecord = int.Parse (items [6]);
			roundRecoder.timeDay = items [7];
			roundRecoder.errorCnt = int.Parse (items [8]);
			roundRecoder.__dataDraft = items [9];
			roundRecoder.isCompleted = bool.Parse (items [10]);
			return roundRecoder;
		}
		//解析draft
		private static Dictionary<Vector2Int, HashSet<int>> DecodeDraft(string s){
			Dictionary<Vector2Int, HashSet<int>> dataDraft = new Dictionary<Vector2Int, HashSet<int>> ();
			// An empty string means no drafts. Entries are separated by ';' and each has the form
			// "x,y_v1,v2", so cell (2,3) holding 4 and 7 is "2,3_4,7".
			if (s.Length > 0) {
				foreach (string itemStr in s.Split(new char[]{';'})) {
					string[] items = itemStr.Split (new char[]{ '_' });
					Vector2Int vect = new Vector2Int (int.Parse (items [0].Split (new char[]{ ',' })[0]), int.Parse (items [0].Split (new char[]{ ',' })[1]));
					HashSet<int> values = new HashSet<int>();
					foreach (string valueStr in items[1].Split(new char[]{','})) {
						values.Add (int.Parse (valueStr));
					}
					dataDraft [vect] = values;
				}
			}
			return dataDraft;
		}
		/// <summary>
		/// The inverse of DecodeDraft; an empty dictionary yields an empty string.
		/// </summary>
		private static string EncodeDraft(Dictionary<Vector2Int, HashSet<int>> draft){
			List<string> textList = new List<string> ();
			foreach (KeyValuePair<Vector2Int, HashSet<int>> kv in draft) {
				int x = kv.Key.x;
				int y = kv.Key.y;
				string keyStr = string.Join(",", new string[]{x.ToString(), y.ToString()});
				List<string> valueList = new List<string>();
				foreach (int v in kv.Value) {
					valueList.Add (v.ToString ());
				}
				string valueStr = string.Join (",", valueList.ToArray ());
				textList.Add (keyStr + "_" + valueStr);
			}
			return string.Join (";", textList.ToArray());
		}
		public bool IsComplete(){
			return isCompleted;
		}
		public DateTime GetTimeDay(){
			return System.DateTime.ParseExact(timeDay, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
