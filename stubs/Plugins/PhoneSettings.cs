// Stand-ins for the phone's status bar (ApplicationChrome) and screen brightness plugins, which
// are not on these machines: each keeps its state and prints it.
using UnityEngine;

public static class ApplicationChrome
{
	public enum States { Visible }

	public static States statusBarState
	{
		set { Debug.Log("status bar: " + value + ", full screen: " + Screen.fullScreen); }
	}
}

public static class Brightness
{
	static float level = 1f;
	public static float getBrightness() { return level; }
	public static void setBrightness(float value) { level = value; Debug.Log("brightness: " + value); }
}
