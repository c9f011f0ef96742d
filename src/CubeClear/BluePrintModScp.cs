/*
 * Adjusts the object's x scale once at start to match the screen's aspect against a 1:2 design.
 */
using UnityEngine;

namespace CubeClear
{
    public class BluePrintModScp : MonoBehaviour
    {
        void Start()
        {
            float defaultAspect = 0.5f; // width : height
            float targetAspect = (float)Screen.width / (float)Screen.height;
            // A 1080×1920 screen gives factor 0.5/0.5625 ≈ 0.889.
            float factor = defaultAspect / targetAspect;
            transform.localScale = new Vector3(
                transform.localScale.x * factor,
                transform.localScale.y,
                transform.localScale.z);
        }
    }
}
