/*
 * Fades a RawImage from full opacity to transparent over about 1.5 seconds whenever the object is
 * enabled, then deactivates it so the next enable replays the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CubeClear
{
    public class ToolsOverClueImgScp : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            // OnEnable runs before Start, so hiding here also stops the fade coroutine it just
            // began.
            gameObject.SetActive(false);
        }
        private void OnEnable()
        {
            var img = GetComponent<RawImage>();
            img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
            StartCoroutine(HideAfterWhileCortoutin(1.5f));
        }
        IEnumerator HideAfterWhileCortoutin(float seconds)
        {
            var theta = 0.0f;
            var img = gameObject.GetComponent<RawImage>();
            while (theta < Mathf.PI / 2)
            {
                // Alpha follows cosine, so the fade starts slowly and speeds up.
                img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Cos(theta));
                // Scales each step so theta reaches pi/2 in about `seconds`; at 1.5 s and 0.02 s
                // frames that is 75 steps of about 0.021.
                var delta = Mathf.PI / 2 / (seconds / Time.deltaTime);
                theta += delta;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            gameObject.SetActive(false);
        }
    }
}
