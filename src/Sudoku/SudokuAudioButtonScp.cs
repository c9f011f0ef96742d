/*
 * Audio toggle icon. Start shows the stored AUDIO setting. Click flips the toggle on the
 * SudokuSetting board through SwitchValue and shows the returned state as the ON or OFF image.
 */
using Language;
using UnityEngine.UI;
using UnityEngine;

namespace Sudoku
{
	public class SudokuAudioButtonScp : MonoBehaviour
	{
        void Start()
        {
            bool isOn = SudokuSettingToggleScp.GetValue(SudokuSettingToggleScp.ToggleSettingType.AUDIO);
            SetAudio(isOn);
        }

        public void Click()
        {
            bool isOn = GameObject.Find("SudokuSetting").transform.Find("Board").Find("SudokuSettingToggleAudio").GetComponent<SudokuSettingToggleScp>().SwitchValue();
            SetAudio(isOn);
        }

        public void SetAudio(bool isOn)
        {
            LanguageBase.SetLanguage_RawImage(transform, isOn ? "ON" : "OFF");
        }
    }
}
