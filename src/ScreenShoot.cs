/*
 * Saves a screenshot named with the current timestamp whenever S is pressed, at scale times the
 * screen resolution; e.g. 1920x1080 at scale 5 gives 9600x5400.
 */
using System;
using UnityEngine;

public class ScreenShoot : MonoBehaviour
{
    public int scale = 5;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            string fileName = $"Screenshot__{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}.png";
            ScreenCapture.CaptureScreenshot(fileName, scale);
        }
    }
}
