/*
 * Drives the menu panel. It loads the title image for the game mode stored in PlayerPrefs, and it
 * shows or hides the second rule page through MenuRule2ImageScp. It also tells the board whenever
 * the panel is shown or hidden. Start and ShowMenuRule2Image share the menuRule2ImageScp field,
 * and a value in that field tells Start the page was already opened. OnEnable and OnDisable call
 * SetMenuActive on every object tagged "ChessBoard" and named "ChessBoard".
 */
using System;
using System.Collections.Generic;
using AudioControl;
using home;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ArmyChess
{
    public class MenuImageScp : MonoBehaviour
    {
        private Dictionary<GameStarterScp.GAMEMODE, string> menuTitleSourcePathDict;
        private MenuRule2ImageScp menuRule2ImageScp;

        public MenuImageScp()
        {
            // Holds exactly four modes. Any other GAMEMODE read from PlayerPrefs makes the lookup
            // in Start throw KeyNotFoundException.
            menuTitleSourcePathDict = new Dictionary<GameStarterScp.GAMEMODE, string>()
            {
                {GameStarterScp.GAMEMODE.JUNQI_JINGDIANFANQI, "ArmyChess/Menu/biaoti03"},
                {GameStarterScp.GAMEMODE.JUNQI_ZHADANFANQI, "ArmyChess/Menu/biaoti01"},
                {GameStarterScp.GAMEMODE.JUNQI_BAIBIANFANQI, "ArmyChess/Menu/biaoti04"},
                {GameStarterScp.GAMEMODE.JUNQI_RANGZIFANQI, "ArmyChess/Menu/biaoti02"},
            };
        }

        // Start is called before the first frame update
        void Start()
        {
            // Enum.Parse throws if "game_mode" is missing, empty or not a GAMEMODE name, so a mode
            // must be stored before this scene starts.
            GameStarterScp.GAMEMODE gameMode = (GameStarterScp.GAMEMODE)Enum.Parse(typeof(GameStarterScp.GAMEMODE), PlayerPrefs.GetString("game_mode"));

            string sourcePath = menuTitleSourcePathDict[gameMode];
            RawImage menuTitleRawImage = transform.Find("MenuTitleImage").GetComponent<RawImage>();
            // Resources.Load returns null for a path with no asset, which leaves the title blank.
            menuTitleRawImage.texture = (Texture)Resources.Load(sourcePath);

            // Starts hidden, unless ShowMenuRule2Image has already set the field and shown the page
            // before this Start ran.
            if (menuRule2ImageScp == null)
            {
                menuRule2ImageScp = transform.Find("MenuRule2Image").GetComponent<MenuRule2ImageScp>();
                menuRule2ImageScp.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// May be called when the panel is first shown, before its Start has run.
        /// </summary>
        public void ShowMenuRule2Image(GameStarterScp.GAMEMODE gameMode)
        {
            // Looks up the child again instead of relying on Start, since this may run first.
            menuRule2ImageScp = transform.Find("MenuRule2Image").GetComponent<MenuRule2ImageScp>();
            menuRule2ImageScp.gameObject.SetActive(true);
            menuRule2ImageScp.ShowRule(gameMode);
        }

        void OnEnable()
        {
            // The name check skips any other object that shares the "ChessBoard" tag.
            GameObject[] array = GameObject.FindGameObjectsWithTag("ChessBoard");
            foreach (GameObject go in array)
            {
                if (go.name == "ChessBoard")
                {
                    go.GetComponent<ChessBoardScp>().SetMenuActive(true);
                }
            }
        }

        void OnDisable()
        {
            GameObject[] array = GameObject.FindGameObjectsWithTag("ChessBoard");
            foreach (GameObject go in array)
            {
                if (go.name == "ChessBoard")
                {
                    go.GetComponent<ChessBoardScp>().SetMenuActive(false);
                }
            }
        }
    }
}
