/*
 * Saves a screenshot to a screenshots folder under Application.dataPath when K is pressed, naming
 * it after the active scene and the current timestamp.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenCopy : MonoBehaviour
{
    public Camera cam;
    /// <summary>
    /// Passed on as the supersize factor: 1 captures at screen resolution, 2 at double.
    /// </summary>
    public int superSizeResolution = 1;

    void TakeShot()
    {
        ScreenCapture.CaptureScreenshot(Application.dataPath + "/screenshots/" + SceneManager.GetActiveScene().name + "  -   " + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png", superSizeResolution);

        // CaptureScreenshot writes the file at the end of the frame, so it may not exist yet when
        // this logs.
        Debug.Log(Application.dataPath + "/screenshots/" + SceneManager.GetActiveScene().name + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png");

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {

            Debug.Log("taking ScreenShot");
            TakeShot();
        }
    }
}
