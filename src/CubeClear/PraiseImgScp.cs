/*
 * Shows a localized praise image chosen by the PraiseType name. It then fades the image out over
 * about one second with alpha = cos(theta) and deactivates it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CubeClear
{
    public class PraiseImgScp : MonoBehaviour
    {
        public enum PraiseType
        {
            HAO,
            TAIBANGLE,
            BUKESIYI,
            TIANA,
        }

        IEnumerator deActiveAfterWhileCoroutine = null;
        private IEnumerator DeActiveAfterWhile()
        {
            var img = GetComponent<RawImage>();
            float theta = 0;
            float seconds = 1;
            while (theta < Mathf.PI / 2)
            {
                img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Cos(theta));
                float delta = ((Mathf.PI / 2) / (seconds / Time.deltaTime));
                theta += delta;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            gameObject.SetActive(false);
        }
        public void ShowPraise(PraiseType praiseType)
        {
            Language.LanguageBase.SetLanguage_RawImage(transform, praiseType.ToString());
            // Activated before the coroutine starts, because Unity cannot start a coroutine on an
            // inactive object.
            gameObject.SetActive(true);
            // A praise shown during a fade stops the older fade, so only one coroutine writes the
            // alpha. The new fade resets alpha to cos(0) = 1 on its first step.
            if (deActiveAfterWhileCoroutine != null)
            {
                StopCoroutine(deActiveAfterWhileCoroutine);
            }
            deActiveAfterWhileCoroutine = DeActiveAfterWhile();
            StartCoroutine(deActiveAfterWhileCoroutine);
        }
    }
}
