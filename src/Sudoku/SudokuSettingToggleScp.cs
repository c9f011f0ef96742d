using Language;
using UnityEngine;

namespace Sudoku
{
    /// <summary>
    /// One switch on the settings board, kept in prefs and on until the player turns it off. The
    /// board reads the switches each time it shows the timer and the mistakes or highlights a
    /// number; AUDIO is the sound switch "audio_switch" ("True"/"False") of the audio players.
    /// </summary>
    public class SudokuSettingToggleScp : MonoBehaviour
    {
        public enum ToggleSettingType
        {
            AUDIO, TIMER, ERROR, DRAFT_HIGHLIGHT
        }

        // Set in the Inspector.
        public ToggleSettingType type;

        void Start()
        {
            ShowValue(GetValue(type));
        }

        private static string GetKey(ToggleSettingType type)
        {
            return type == ToggleSettingType.AUDIO ? Audio.AudioPlayerScp.audioSwitchKey : "sudoku_setting_" + type;
        }

        public static bool GetValue(ToggleSettingType type)
        {
            string key = GetKey(type);
            return !PlayerPrefs.HasKey(key) || bool.Parse(PlayerPrefs.GetString(key));
        }

        public void Click()
        {
            SwitchValue();
        }

        /// <summary>
        /// Flips and saves the switch, shows it and returns the new value. The audio players read
        /// the switch only in Init, so their volume and the board's sound icon are set here; the
        /// highlight of the chosen number is redrawn at once.
        /// </summary>
        public bool SwitchValue()
        {
            bool value = !GetValue(type);
            PlayerPrefs.SetString(GetKey(type), value.ToString());
            ShowValue(value);
            if (type == ToggleSettingType.AUDIO)
            {
                GameObject.Find("AudioBackground").GetComponent<Audio.AudioPlayerSudokuBGScp>().SetVolume();
                GameObject.Find("AudioPlay").GetComponent<Audio.AudioPlayerSudokuScp>().SetVolume();
                GameObject.Find("AudioButton").GetComponent<SudokuAudioButtonScp>().SetAudio(value);
            }
            else if (type == ToggleSettingType.DRAFT_HIGHLIGHT)
            {
                GameObject.Find("SudokuBoard").GetComponent<SudokuBoardScp>().HighlightMatchNum();
            }
            return value;
        }

        private void ShowValue(bool value)
        {
            transform.Find("Text").SetLanguage_Text(value ? "ON" : "OFF");
        }
    }
}
