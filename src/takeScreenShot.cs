using UnityEngine;

public class takeScreenShot : MonoBehaviour
{
    private string resolution;

    //key used to take the screenshot
    public KeyCode key = KeyCode.G;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // Files are numbered by a persisted counter, so repeated shots don't overwrite each other.
        if (Input.GetKeyDown(key))
        {
            resolution = "" + Screen.width + "X" + Screen.height;
            ScreenCapture.CaptureScreenshot(Application.productName +
                                         "_ScreenShot-" + resolution + "-" + PlayerPrefs.GetInt("number", 0) + ".png", 1);
            PlayerPrefs.SetInt("number", PlayerPrefs.GetInt("number", 0) + 1);
        }
    }


}
