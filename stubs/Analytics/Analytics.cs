// Stand-in for the screen-analytics plug-in (not available): changeScreen logs the screen name.
using UnityEngine;

public static class Analytics
{
	public static void changeScreen(string screenName)
	{
		Debug.Log("screen: " + screenName);
	}
}
