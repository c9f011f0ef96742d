/*
 * Ends the current game, records its result in StatisticScp and reloads the chess scene. Both this
 * button's Click and GameOverSureButtonScp call the static StartOverGame, so the board must exist
 * under the name "ChessBoard". Click also hides this button's parent.
 */
using AIScp;
using home;
using UnityEngine;
using UnityEngine.SceneManagement;

using AudioControl;

namespace ArmyChess
{
    public class MenuStartOverButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        public const string sceneNameArmyChess = "ArmyChess";
        private Transform menuButton;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            menuButton = transform.parent;
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            StartOverGame();
            menuButton.gameObject.SetActive(false);
        }

        public static void StartOverGame()
        {
            ChessBoardScp chessBoardScp = GameObject.Find("ChessBoard").GetComponent<ChessBoardScp>();
            // The board is cleared before the result is read, and the code relies on campWinner
            // still holding the result afterwards.
            chessBoardScp.ClearChessBoard();

            // The checks run in order: player side wins, AI side wins, BOTH is a draw. Any other
            // value, including NONE, is recorded as a loss.
            if (chessBoardScp.campWinner == chessBoardScp.campPlayer)
            {
                StatisticScp.RecordWin(chessBoardScp.gameMode);
            }
            else if(chessBoardScp.campWinner == chessBoardScp.campAI)
            {
                StatisticScp.RecordLose(chessBoardScp.gameMode);
            }
            else if(chessBoardScp.campWinner == PieceScp.CAMP.BOTH)
            {
                StatisticScp.RecordDraw(chessBoardScp.gameMode);
            }
            else
            {
                StatisticScp.RecordLose(chessBoardScp.gameMode);
            }

            // LoadScene takes effect in a later frame, so the reset below still runs.
            SceneManager.LoadScene(sceneNameArmyChess);

            VirtualChessBoardRecord.reset();
        }
    }
}
