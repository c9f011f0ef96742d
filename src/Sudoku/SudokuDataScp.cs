/*
 * Loads puzzle pairs from text files under the streaming assets Sudoku folder and picks one per
 * game mode and date. The lazily created singleton reads the index file once, mapping a mode plus
 * index range to a chunk file and summing each mode's day count. GetSudokuData turns a date into a
 * chunk key and position via GetIndex, reads and caches that chunk on first use, and decodes its
 * two grids. Grid text splits rows by ';' and values by ','.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using home;
using ToolsScp;
using UnityEngine;

namespace Sudoku {
    public class SudokuDataScp {
        private static string dataRepository = Application.streamingAssetsPath + "/Sudoku/";
        private static string dataIndexFile = "sudoku_idx.txt";

        private static SudokuDataScp sudokuDataScp = null;

        private Dictionary<string, string> sudokuDataIndex;
        private Dictionary<GameStarterScp.GAMEMODE, int> sudokuDataCount;
        /// <summary>
        /// Parsed chunk files by key; a null value means the chunk has not been loaded yet.
        /// </summary>
        private Dictionary<string, List<ToolsScp.Tuple<string, string>>> sudokuData;
        /// <summary>
        /// Puzzles per chunk file, taken from the first index line only; GetIndex applies it to
        /// every mode.
        /// </summary>
        private int indexInterval = -1;

        /// <summary>
        /// Seeds the cache with a null entry for each index key, so GetSudokuData can test for null
        /// before loading.
        /// </summary>
        private SudokuDataScp() {
            this.sudokuDataIndex = this.ReadDataIndex();
            this.sudokuData = new Dictionary<string, List<ToolsScp.Tuple<string, string>>>();
            foreach (var key in this.sudokuDataIndex.Keys) {
                this.sudokuData[key] = null;
            }
        }
        
        public static SudokuDataScp GetSudokuDataScp() {
            if (SudokuDataScp.sudokuDataScp == null) {
                SudokuDataScp.sudokuDataScp = new SudokuDataScp();
            }
            return SudokuDataScp.sudokuDataScp;
        }

        /// <summary>
        /// Tries a direct file read first and otherwise falls back to WWW, spinning synchronously
        /// until the request finishes or reports an error; if both fail it logs and throws.
        /// </summary>
        private String ReadFile(String filePath) {
            GameObject sudokuBgObject = GameObject.Find("SudokuBG");
            SudokuBGScp sudokuBgScp = sudokuBgObject.GetComponent<SudokuBGScp>();
            AppEntryScp.Platform platform = sudokuBgScp.platform;
            String content = string.Empty;
            bool success = false;
            String errMsg = string.Empty;
            Debug.Log(string.Format("reading file from [{0}].", filePath));
            if (File.Exists(filePath)) {
                content = File.ReadAllText(filePath, Encoding.UTF8);
                success = true;
            } else {
                errMsg = string.Format("file [{0}] not exists", filePath);
            }
            if (!success) {
                WWW reader = new WWW(filePath);
                while (!reader.isDone && string.IsNullOrEmpty(reader.error)) {
                }
                if (string.IsNullOrEmpty(reader.error)) {
                    content = reader.text;
                    success = true;
                } else {
                    errMsg = reader.error;
                }
                reader.Dispose();
            }

            if (!success) {
                Debug.LogError(string.Format("read file error: {0}.", errMsg));
                throw new Exception(string.Format("read file error: {0}.", errMsg));
            }
            Debug.Log(string.Format("read file success [{0}].", filePath));
            return content;
        }

        /// <summary>
        /// Joins the arguments' string forms with '|', so a mode with 100 and 199 gives the mode
        /// name followed by |100|199.
        /// </summary>
        private String GetKey(params object[] args) {
            List<String> strs = new List<string>();
            foreach (var arg in args) {
                strs.Add(arg.ToString());
            }
            return string.Join("|", strs.ToArray());
        }

        /// <summary>
        /// Returns (chunk start, chunk end, position in chunk, global offset), with days since the
        /// start date wrapping around the mode's total count. With 365 puzzles in chunks of 100,
        /// day 400 gives offset 35, chunk 0 to 99, position 35; day 250 gives chunk 200 to 299,
        /// position 50.
        /// </summary>
        private Vector4 GetIndex(GameStarterScp.GAMEMODE gameMode, DateTime dt) {
            int dataCount = this.sudokuDataCount[gameMode];
            DateTime dtStart = SudokuCalendarScp.GetStartDate();
            int offsetAbs = (int)(dt - dtStart).TotalDays;
            int offset = offsetAbs % dataCount;
            int idxStart = this.indexInterval * (offset / this.indexInterval);
            int idxEnd = idxStart + this.indexInterval - 1;
            int idx = offset - idxStart;
            return new Vector4(idxStart, idxEnd, idx, offset);
        }

        /// <summary>
        /// Returns only the wrapped global offset, the puzzle's number within its mode.
        /// </summary>
        public int GetIndexGlobal(GameStarterScp.GAMEMODE gameMode, DateTime dt) {
            Vector4 dataIndex = this.GetIndex(gameMode, dt);
            int offset = (int)dataIndex.w;
            return offset;
        }

        /// <summary>
        /// Each non-empty line is mode,firstIndex,lastIndex,relativePath,dayCount. Counts for a
        /// repeated mode are summed, and the chunk size comes from the first line as lastIndex -
        /// firstIndex + 1, so 0 and 99 give 100. A malformed line makes Enum.Parse or int.Parse
        /// throw.
        /// </summary>
        private Dictionary<string, String> ReadDataIndex() {
            string filePath = SudokuDataScp.dataRepository + SudokuDataScp.dataIndexFile;
            String content = this.ReadFile(filePath);
            sudokuDataCount = new Dictionary<GameStarterScp.GAMEMODE, int>();
            indexInterval = -1;
            Dictionary<string, String> dataIndex = new Dictionary<string, string>();
            foreach (String line in content.Split('\n')) {
                if (string.IsNullOrEmpty(line)) {
                    continue;
                }
                String[] parts = line.Split(',');
                GameStarterScp.GAMEMODE gameMode = (GameStarterScp.GAMEMODE)Enum.Parse(typeof(GameStarterScp.GAMEMODE), parts[0]);
                int idxFrom = int.Parse(parts[1]);
                int idxTo = int.Parse(parts[2]);
                String filePathRelative = parts[3];
                int dayCount = int.Parse(parts[4]);
                if (sudokuDataCount.ContainsKey(gameMode)) {
                    sudokuDataCount[gameMode] = sudokuDataCount[gameMode] + dayCount;
                } else {
                    sudokuDataCount[gameMode] = dayCount;
                }
                if (indexInterval <= 0) {
                    indexInterval = idxTo - idxFrom + 1;
                }
                string key = this.GetKey(gameMode, idxFrom, idxTo);
                dataIndex[key] = filePathRelative;
            }
            return dataIndex;
        }

        /// <summary>
        /// Reads one chunk: each non-empty line holds '|'-separated fields, the first two kept as
        /// the puzzle pair and the third parsed as an integer.
        /// </summary>
        private List<ToolsScp.Tuple<string, string>> ReadData(String filePath) {
            String content = this.ReadFile(filePath);
            List<ToolsScp.Tuple<string, string>> datas = new List<ToolsScp.Tuple<string, string>>();
            foreach (var line in content.Split('\n')) {
                if (string.IsNullOrEmpty(line)) {
                    continue;
                }
                String[] parts = line.Split('|');
                String onset = parts[0];
                String offset = parts[1];
                int leftCount = int.Parse(parts[2]);
                datas.Add(new ToolsScp.Tuple<string, string>(onset, offset));
            }
            return datas;
        }

        /// <summary>
        /// Returns (global offset, first grid, second grid). The key must match an index entry or
        /// the dictionary lookup throws; the chunk file is read once, then served from the cache.
        /// </summary>
        public Triple<int, int[][], int[][]> GetSudokuData(GameStarterScp.GAMEMODE gameMode, DateTime dt) {
            Vector4 dataIndex = this.GetIndex(gameMode, dt);
            int idxStart = (int)dataIndex.x;
            int idxEnd = (int)dataIndex.y;
            int idx = (int)dataIndex.z;
            int offset = (int)dataIndex.w;
            String key = this.GetKey(gameMode, idxStart, idxEnd);
            if (this.sudokuData[key] == null) {
                String fileRelative = this.sudokuDataIndex[key];
                String filePath = SudokuDataScp.dataRepository + fileRelative;
                this.sudokuData[key] = this.ReadData(filePath);
            }
            ToolsScp.Tuple<string, string> dataPair = this.sudokuData[key][idx];
            int[][] onsets = SudokuDataScp.DecodeData(dataPair.T1);
            int[][] offsets = SudokuDataScp.DecodeData(dataPair.T2);
            return new Triple<int, int[][], int[][]>(offset, onsets, offsets);
        }

        /// <summary>
        /// Splits rows by ';' and values by ',', so "1,0;0,2" gives [[1,0],[0,2]]. An empty field,
        /// including an empty input, makes int.Parse throw.
        /// </summary>
        public static int[][] DecodeData(String str) {
            List<int[]> ret = new List<int[]>();
            String[] linesStr = str.Split(';');
            foreach (var lineStr in linesStr) {
                List<int> retLine = new List<int>();
                String[] decimalsStr = lineStr.Split(',');
                foreach (var decimalStr in decimalsStr) {
                    retLine.Add(int.Parse(decimalStr));
                }
                ret.Add(retLine.ToArray());
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Inverse of DecodeData: [[1,0],[0,2]] becomes "1,0;0,2".
        /// </summary>
        public static String EncodeData(int[][] data) {
            List<String> lines = new List<string>();
            foreach (int[] line in data) {
                List<String> decimals = new List<string>();
                foreach (int x in line) {
                    decimals.Add(x.ToString());
                }
                lines.Add(string.Join(",", decimals.ToArray()));
            }
            return string.Join(";", lines.ToArray());
        }

        /// <summary>
        /// True only if no value is zero or negative; an empty grid returns true.
        /// </summary>
        public static bool IsCompleted(int[][] data) {
            foreach (int[] line in data) {
                foreach (int x in line) {
                    if (x <= 0) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
