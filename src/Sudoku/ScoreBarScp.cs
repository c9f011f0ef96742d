/*
 * Animates a score readout made of a slider and a cur/max label. ShowScore restarts a coroutine
 * that counts from the last shown score to the target, one step every 0.1 s. Each step goes
 * through SetNumber, which updates the slider, the text and the stored score.
 */
using Language;
using ToolsScp;
using UnityEngine.UI;
using UnityEngine;
using home;
using System.Collections;

namespace Sudoku
{
	public class ScoreBarScp : MonoBehaviour
	{
        private Slider slider;
        private Text   number;
        private int    score;

        // Start is called before the first frame update
        void Start()
        {
            slider = GetComponent<Slider>();
            number = transform.Find("Number").GetComponent<Text>();
        }
        private void SetNumber(int cur, int max)
        {
            float va = (float)cur/(float)max;
            va       = Mathf.Min(1, va);
            va       = Mathf.Max(0, va);
            slider.value = va;
            // Reaching or passing the maximum colors the current score yellow through rich text.
            number.text  = ((cur >= max) ? string.Format("<color=#FFFF00FF>{0}</color>/{1}", cur, max) : string.Format("{0}/{1}", cur, max));
            score    = cur;
        }
        public void ShowScore(int scoreTo, int maxScore)
        {
            StopAllCoroutines();
            StartCoroutine(ShowScoreCoroutine(scoreTo, maxScore));
        }
        
        private IEnumerator ShowScoreCoroutine(int scoreTo, int maxScore)
        {
            SetNumber(score, maxScore);
            yield return new WaitForSeconds(0.1f);
            var scoreCurrent = score;
            // Each step is a tenth of the gap, and at least one. From 0 to 95 the step is 9,
            // giving 9, 18 up to 81; the next value, 90, lands within 9 of 95 and snaps to it.
            int step = (scoreTo - scoreCurrent)/10;
            if (step == 0)
            {
                if (scoreCurrent < scoreTo)
                {
                    step = 1;
                }
                else if (scoreCurrent > scoreTo)
                {
                    step = -1;
                }
            }

            while(scoreCurrent - scoreTo != 0)
            { 
                scoreCurrent += step;
                if (Mathf.Abs(scoreCurrent - scoreTo) < Mathf.Abs(step))
                {
                    scoreCurrent = scoreTo;
                }
                SetNumber(scoreCurrent, maxScore);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
