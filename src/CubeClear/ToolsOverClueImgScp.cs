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
            gameObject.SetActive(false);
        }
        private void OnEnable()
        {
            var _rawImgComp = GetComponent<RawImage>();
            // Resets alpha, which the last fade left near zero.
            _rawImgComp.color = new Color(_rawImgComp.color.r, _rawImgComp.color.g, _rawImgComp.color.b, 1);
            StartCoroutine(HideAfterWhileCortoutin(1.5f));
        }
        IEnumerator HideAfterWhileCortoutin(float seconds)
        {
            var _angle1 = 0.0f;
            var _img1 = gameObject.GetComponent<RawImage>();
            // Cosine from 0 to half pi eases alpha from 1 down to 0.
            while (_angle1 < 1.5707964f)
            {
                var _v1 = Mathf.Cos(_angle1);
                _img1.color = new Color(_img1.color.r, _img1.color.g, _img1.color.b, _v1);
                // Each step covers 1/(seconds/deltaTime) of a quarter turn, so the fade lasts
                // about `seconds`; at 1.5s and 0.02s frames that is 75 steps.
                var _deltaAngle1 = 1.5707964f / (seconds / Time.deltaTime);
                _angle1 += (float)_deltaAngle1;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            gameObject.SetActive(false);
        }
    }
}
