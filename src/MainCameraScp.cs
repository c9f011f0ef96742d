using UnityEngine;

public class MainCameraScp : MonoBehaviour
{
    private Camera mainCamera;

    // Use this for initialization
    void Start()
    {
        mainCamera = GetComponent<Camera>();
        float ratio = ((float)Screen.width) / ((float)Screen.height);

        // Equals Screen.height / 200, which gives 100 pixels per world unit; a 1080x1920 screen
        // gets size 9.6.
        mainCamera.orthographicSize = Screen.width / 100f / (2 * ratio);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
