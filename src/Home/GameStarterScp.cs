using AudioControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Language;

namespace home
{
    /// <summary>
    /// Mode button on the home screen. The names of both enums are stored in prefs, save files,
    /// statistics and the sudoku index, so they must not be renamed. A click writes the prefs
    /// "game" and "game_mode" that each game reads in its Awake, drops the sudoku day of the mode
    /// played before, then loads that game's scene.
    /// </summary>
    public class GameStarterScp : MonoBehaviour
    {
        public enum GAME
        {
            JUNQI, CUBECLEAR, SUDOKU
        }

        public enum GAMEMODE
        {
            JUNQI_JINGDIANFANQI, JUNQI_ZHADANFANQI, JUNQI_BAIBIANFANQI, JUNQI_RANGZIFANQI,
            CUBECLEAR_BAIBIAN, CUBECLEAR_LIUBIAN, CUBECLEAR_BAOSHI, CUBECLEAR_XIAOMIEFANGKUAI,
            SUDOKU_MEIRITIAOZHAN, SUDOKU_XIUXIAN_RONGYI, SUDOKU_XIUXIAN_PUTONG, SUDOKU_XIUXIAN_KUNNAN, SUDOKU_XIUXIAN_DASHI
        }

        // Set in the Inspector.
        public GAMEMODE gameMode;

        void Start()
        {
            LanguageBase.SetLanguage_Text(transform.Find("Text"), gameMode.ToString());
        }

        /// <summary>
        /// The game a mode belongs to: the part of its name before the first '_'.
        /// </summary>
        public static GAME GetGame(GAMEMODE mode)
        {
            return (GAME)System.Enum.Parse(typeof(GAME), mode.ToString().Split('_')[0]);
        }

        public void Click()
        {
            StartCoroutine(GameObject.Find("VoicePlay").GetComponent<VoicePlayScp>().PlayAudio_Touch());
            GAME game = GetGame(gameMode);
            PlayerPrefs.SetString("game", game.ToString());
            PlayerPrefs.SetString("game_mode", gameMode.ToString());
            // The sudoku day kept may be another mode's; without it a mode opens its own latest day.
            PlayerPrefs.DeleteKey("sudoku_day");
            switch (game)
            {
                case GAME.JUNQI:
                    SceneManager.LoadScene("ArmyChess");
                    break;
                case GAME.CUBECLEAR:
                    SceneManager.LoadScene("CubeClear");
                    break;
                case GAME.SUDOKU:
                    SceneManager.LoadScene("Sudoku");
                    break;
            }
        }
    }
}
