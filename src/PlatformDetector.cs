/*
 * Answers device questions through Android Java calls, working out each answer once and caching it
 * in static fields. A failed call is logged and leaves the cached answer false for the rest of the
 * run.
 */
using UnityEngine;

public class PlatformDetector : MonoBehaviour {

	private static bool _isTV = false;
	private static bool _isTVInitialized = false;
	
	private static bool _isAmazon = false;
	private static bool _isAmazonInitialized = false;

	public static bool IsTV()
	{
		if (!_isTVInitialized) {
			try {
				using (AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject> ("currentActivity")) {
						// Calls an IsTV method on Unity's current activity, so the Android
						// activity must provide one.
						_isTV = activity.Call<bool> ("IsTV");
					}
				}
			} catch (System.Exception e) {
				Debug.Log ("Error detecting TV: " + e.ToString ());
			}
			_isTVInitialized = true;
		}
		return _isTV;
	}
	
	public static bool IsAmazon()
	{
		if(!_isAmazonInitialized)
		{
			try 
			{
				using(AndroidJavaClass build = new AndroidJavaClass("android.os.Build")) 
				{
					string manufacturer = build.GetStatic<string>("MANUFACTURER");
					if(manufacturer.ToLower() == "amazon")
					{
						_isAmazon = true;
					}
				}
			} 
			catch (System.Exception e) 
			{
				Debug.Log ("Error detecting if Amazon device: " + e.ToString ());
			}
			_isAmazonInitialized = true;
		}
		return _isAmazon;
	}


	public static bool IsMobile()
	{
		return true;
	}

	/// <summary>
	/// Starts with "a" and appends "mz" for Amazon and "tv" for TV, so an Amazon TV gives "amztv".
	/// </summary>
	public static string GetVersionSuffix()
	{
		string suffix = "a";
		if(IsAmazon())
		{
			suffix += "mz";
		}
		if(IsTV())
		{
			suffix += "tv";
		}
		return suffix;
	}
}
