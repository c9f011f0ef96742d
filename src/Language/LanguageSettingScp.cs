/*
 * Fills a dropdown with each language LanguageTypeIter yields and preselects the one saved under
 * "language_type". When the user picks another language, it saves the choice and reloads the
 * current scene. The inited flag keeps the dropdown's own setup from triggering that save and
 * reload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sudoku;
using System;

namespace Language
{
	using T = ToolsScp;
	using LB = LanguageBase;

	using GAMEMODE = home.GameStarterScp.GAMEMODE;

	public class LanguageSettingScp : MonoBehaviour {
		private Dropdown dropdown;

		/// <summary>
		/// Maps each dropdown option index to its language, in the order LanguageTypeIter yields
		/// them.
		/// </summary>
		private Dictionary<int, LB.LanguageType> languageTypeOfIndex;

		private bool inited = false;//是否已完成初始化

		// Use this for initialization
		void Start ()
		{
			dropdown = GetComponent<Dropdown> ();
			dropdown.ClearOptions ();
			languageTypeOfIndex = new Dictionary<int,LB.LanguageType> ();
			List<string> optionsList = new List<string>();
			LB.LanguageType localLanguageType = (LB.LanguageType)Enum.Parse(typeof(LB.LanguageType), PlayerPrefs.GetString("language_type"));

			int localIndex = 0;//本地语言类型的下标
			int index = 0;
			//添加选项
			foreach (LB.LanguageType languageType in LB.LanguageTypeIter()) {
				languageTypeOfIndex [index] = languageType;
				optionsList.Add (LB.GetLanguageName(languageType));
				if (languageType == localLanguageType) {
					localIndex = index;
				}
				++index;
			}
			dropdown.AddOptions (optionsList);

			//设置本地语言类型
			dropdown.value = localIndex;

			// This is set only after the initial value is assigned, because assigning
			// dropdown.value can raise the change event, and ValueChanged ignores events until
			// this flag is true.
			inited = true;//已完成初始化
		}

		//获得缩放比例，父节点
		public T.Tuple<float, float> GetSizeRatio(){
			return transform.parent.GetComponent<SudokuSettingBoardScp>().GetSizeRatio();
		}

		//取值改变触发事件
		public void ValueChanged(Dropdown v){
			if (!inited) {
				return;
			}
			int index = v.value;
			LB.LanguageType languageType = languageTypeOfIndex [index];

			//本地保存语言类型
            LB.SaveLanguage(languageType);
            //重载场景
            string sceneName = SceneManager.GetActiveScene().name;
            // Reloading the active scene runs the Start methods again, so texts are localized with
            // the newly saved language.
            SceneManager.LoadScene(sceneName);
		}
	}
}
