/*
 * Closes the game-over panel and returns the same board to play without reloading the scene. It
 * hides the panel and any active "Shower" object, then resets the board's action counter and
 * winner before calling BackPiece2 and reactivating the board.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using AudioControl;

namespace ArmyChess
{
    public class GameOverReturnButtonScp : MonoBehaviour
    {
        private VoicePlayScp voicePlayScp;

        private Transform gameOverImage;
        private Vector3 scaleInit;
        private Color colorInit;

        // Use this for initialization
        void Start()
        {
            voicePlayScp = GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>();

            gameOverImage = transform.parent;
            scaleInit = transform.localScale;
            colorInit = transform.GetComponent<Image>().color;
        }

        public void Click()
        {
            StartCoroutine(voicePlayScp.PlayAudio_Touch());

            // Puts back the scale and color captured in Start, undoing whatever press effect was
            // applied to the button.
            transform.localScale = scaleInit;
            transform.GetComponent<Image>().color = colorInit;

            gameOverImage.gameObject.SetActive(false);

            GameObject shower = GameObject.Find("Shower");
            if (shower != null)
            {
                shower.SetActive(false);
            }

            ChessBoardScp chessBoardScp = GameObject.Find("ChessBoard").GetComponent<ChessBoardScp>();
            chessBoardScp.drawPieceActionCnt = 0;
            // With the winner back at NONE, a later StartOverGame reaches its final branch and
            // records a loss unless a new winner is set first.
            chessBoardScp.campWinner = PieceScp.CAMP.NONE;
            chessBoardScp.BackPiece2();
            chessBoardScp.SetActive(true);
        }
    }
}
