/*
 * Picks one move for campOwn by splitting the candidate actions across worker threads and keeping
 * the result with the highest score. NextStep builds the action list from the shared board,
 * divides it, recombines it and hands each thread a contiguous slice, its own board copy and a
 * time budget. It then joins every thread before reading any result. Each NextStepThread writes
 * only its own slot in pieceActionArr, indexed by thread ID. After the join, the best score wins,
 * with fallbacks first to SelectPieceRoll and then to the first ordinary action.
 * GetPieceActionUsage reads the per-thread copies, so it only has data after NextStep has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using ToolsScp;
using static PieceScp;


namespace AIScp
{
    public class AI
    {
        /// <summary>
        /// The board the AI plans on; NextStep reads actions from it, but the searches run on
        /// copies of it.
        /// </summary>
        private VirtualChessBoard vChessBoard;

        private CAMP campOwn, campOther;

        /// <summary>
        /// One result slot and one board copy per thread, reallocated on every NextStep call; the
        /// index is the thread ID.
        /// </summary>
        PieceAction[] pieceActionArr;
        VirtualChessBoard[] vChessBoardArr;


        public AI(VirtualChessBoard _vChessBoard, CAMP _camp)
        {
            this.vChessBoard = _vChessBoard;
            this.campOwn = _camp;
            // Only RED is tested, so any camp other than RED gets RED as its opponent.
            if(_camp == CAMP.RED)
            {
                this.campOther = CAMP.BLUE;
            }
            else
            {
                this.campOther = CAMP.RED;
            }
        }

        public void NextStepThread(object _paramDict)
        {
            // The keys and value types must match what NextStep adds; "Seconds" is unboxed as
            // float, so a boxed double there would throw InvalidCastException.
            Dictionary<string, object> paramDict = (Dictionary<string, object>)_paramDict;

            int id = (int)paramDict["ID"];
            VirtualChessBoard chessBoard = (VirtualChessBoard)paramDict["ChessBoard"];
            List<PieceAction> pieceActionList = (List<PieceAction>)paramDict["PieceAction"];
            float secs = (float)paramDict["Seconds"];

            // The deadline is absolute wall-clock time, counted from when this thread starts
            // running.
            DateTime timeOut = DateTime.Now.AddSeconds(secs);

            // The search runs on this thread's own copy passed in as "ChessBoard", so the workers
            // never change one board at the same time.
            PieceAction pa = chessBoard.SearchNextStep(campOwn, timeOut, pieceActionList);

            // Each thread writes a different index, and NextStep reads the array only after Join
            // on every thread.
            pieceActionArr[id] = pa;
        }

        public PieceAction NextStep(int threadNum)
        {
            // Search time in seconds given to each thread.
            float mySecs = 6;

            List<Thread> threadList = new List<Thread>();
            // Threads are created here but started only in the slicing loop below, once their
            // parameters exist.
            for (int threadID = 0; threadID < threadNum; ++threadID)
            {
                Thread thread = new Thread(new ParameterizedThreadStart(this.NextStepThread));
                threadList.Add(thread);
            }
            this.pieceActionArr = new PieceAction[threadNum];
            this.vChessBoardArr = new VirtualChessBoard[threadNum];

            //所有动作
            List<PieceAction> pieceActionList = this.vChessBoard.GenPieceAction(campOwn, false);

            //分割动作列表
            Dictionary<PieceAction.ID2, List<PieceAction>> pieceActionDict = this.vChessBoard.DividePieceAction(pieceActionList, this.campOwn);

            //动作分组合并
            List<PieceAction> comPieceActionList = this.vChessBoard.CombinePieceAction(pieceActionDict);

            int pieceActionBegin = 0;
            int pieceActionCnt = comPieceActionList.Count;
            // The slice size rounds up, so 10 actions over 4 threads gives slices of 3, 3, 3 and
            // 1; with 5 actions over 4 threads it gives 2, 2, 1 and 0, and the last thread gets an
            // empty list.
            int pieceActionNum = (int)(Math.Ceiling(pieceActionCnt / (1.0 * threadNum)));
            for(int threadID = 0; threadID < threadNum; ++threadID)
            {
                //本线程的动作列表
                List<PieceAction> pieceActionListEx = new List<PieceAction>();
                // Min keeps the final slice inside the list; once all actions are handed out, this
                // count is 0 and GetRange returns an empty list.
                int threadActionCnt = Math.Min(pieceActionNum, pieceActionCnt - pieceActionBegin);
                if(pieceActionBegin + threadActionCnt <= comPieceActionList.Count)
                {
                    pieceActionListEx = comPieceActionList.GetRange(pieceActionBegin, threadActionCnt);
                    pieceActionBegin += threadActionCnt;
                }

                // Each thread searches its own board copy, whose counters GetPieceActionUsage reads
                // later.
                VirtualChessBoard vChessBoardTmp = this.vChessBoard.Copy();
                this.vChessBoardArr[threadID] = vChessBoardTmp;

                //参数列表
                Dictionary<string, object> paramDict = new Dictionary<string, object>();
                paramDict.Add("ID", threadID);
                paramDict.Add("ChessBoard", vChessBoardTmp);
                paramDict.Add("PieceAction", pieceActionListEx);
                // Stored as a float because NextStepThread unboxes it as float.
                paramDict.Add("Seconds", mySecs);

                Thread thread = threadList[threadID];
                // Background threads do not keep the process alive when it exits.
                thread.IsBackground = true;
                thread.Start(paramDict);
            }

            // Blocks the caller until every search has returned, which is roughly mySecs.
            foreach(Thread thread in threadList)
            {
                thread.Join();
            }

            // Starts as NONE so that the fallbacks below run when no thread result replaces it.
            PieceAction bestPa = new PieceAction();
            bestPa.id = PieceAction.ID.NONE;

            // With float.MinValue any score is accepted, and the strict > means the lowest thread
            // ID wins a tie.
            float bestEScore = float.MinValue;

            for(int threadID = 0; threadID < threadNum; ++threadID)
            {
                PieceAction pa = this.pieceActionArr[threadID];
                float pa_score = pa.GetEScore();

                if(pa_score > bestEScore)
                {
                    bestPa = pa;
                    bestEScore = pa_score;
                }
            }

            // A NONE or ROLL result is replaced by SelectPieceRoll's choice for this camp.
            if(bestPa.id == PieceAction.ID.NONE || bestPa.id == PieceAction.ID.ROLL)
            {
                bestPa = this.vChessBoard.SelectPieceRoll(campOwn);
            }

            if(bestPa.id == PieceAction.ID.NONE)
            {
                // Last resort: the first action in the full, undivided list that is neither NONE
                // nor ROLL.
                if(pieceActionList.Count > 0)
                {
                    foreach(PieceAction pa in pieceActionList)
                    {
                        if(pa.id != PieceAction.ID.NONE && pa.id != PieceAction.ID.ROLL)
                        {
                            bestPa = pa;
                            break;
                        }
                    }
                }
                if(bestPa.id == PieceAction.ID.NONE)
                {
                    // If nothing was found, a NONE action is still returned after this log.
                    UnityEngine.Debug.Log("GG...");
                }
            }

            return bestPa;
        }

        /// <summary>
        /// Returns the total and usage counters of thread idx's board copy; idx must be below the
        /// thread count of the last NextStep call, and before any call the array is still null.
        /// </summary>
        public ToolsScp.Tuple<int, int> GetPieceActionUsage(int idx)
        {
            VirtualChessBoard vChessBoardTmp = this.vChessBoardArr[idx];
            return new ToolsScp.Tuple<int, int>(vChessBoardTmp.pieceActionTotal, vChessBoardTmp.pieceActionUsage);
        }
    }
}
