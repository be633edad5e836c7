using System;
using UnityEngine;

public class Screenshoter : MonoBehaviour
{
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.F11))
		{
			// The name holds the date and time. The file goes to the working directory.
			ScreenCapture.CaptureScreenshot(string.Format("screenshot_{0}.png",DateTime.Now.ToString("yyyyMMddHHmmss")));
		}
	}
}
