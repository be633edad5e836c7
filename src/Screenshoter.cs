using System;
using UnityEngine;

public class Screenshoter : MonoBehaviour
{
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.F11))
		{
			// Inside a custom DateTime format the % signs are output as-is. The file goes to the
			// working directory.
			ScreenCapture.CaptureScreenshot(string.Format("screenshot_{0}.png",DateTime.Now.ToString("%yyyy%MM%dd%HH%mm%ss")));
		}
	}
}
