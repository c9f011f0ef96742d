/*
 * Fades the level-passed image out over about one second and then deactivates it. Start applies
 * its localized image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CubeClear
{
    public class PassLevelImgScp : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            Language.LanguageBase.SetLanguage_RawImage(transform);
        }

        public void HideAfterWhile()
        {
            StartCoroutine(HideAfterWhileCoroutine());
        }
        IEnumerator HideAfterWhileCoroutine()
        {
            var img = GetComponent<RawImage>();
            float seconds = 1;
            float theta = 0;
            while (theta < Mathf.PI / 2)
            {
                img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Cos(theta));
                // Each frame adds (π/2)·deltaTime/seconds to theta, so alpha = cos(theta) falls
                // from 1 to 0 in about one second. At 0.02 s frames the step is about 0.0314 rad,
                // roughly 50 frames.
                float delta = ((Mathf.PI / 2) / (seconds / Time.deltaTime));
                theta += delta;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            gameObject.SetActive(false);
        }
    }
}
