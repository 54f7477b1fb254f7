/*
 * On Awake, activates or hides this object using one flag chosen from PlatformDetector's Amazon
 * and TV checks, and sets the renderer's enabled state to match.
 */
using UnityEngine;

public class PlatformActivator : MonoBehaviour {

	public bool showOnIOS = true;
	public bool showOnAndroid = true;
	public bool showOnAndroidTV = true;
	public bool showOnAmazon = true;
	public bool showOnAmazonTV = true;
	public bool showOnDesktop = true;
	public bool showOnWebPlayer = true;
	public bool showOnWindowsPhone = true;
	public bool showOnWindowsRT = true;

	void Awake ()
	{
		bool shouldShow = true;
		bool isAmazon = PlatformDetector.IsAmazon();
		bool isTV = PlatformDetector.IsTV();
		// Amazon TV is tested first so that it does not fall into the plain TV or Amazon branch.
		if(isTV && isAmazon)
		{
			shouldShow = showOnAmazonTV;
		}
		else if(isTV)
		{
			shouldShow = showOnAndroidTV;
		}
		else if(isAmazon)
		{
			shouldShow = showOnAmazon;
		}
		else
		{
			shouldShow = showOnAndroid;
		}
		gameObject.SetActive(shouldShow);
		if(renderer != null)
		{
			renderer.enabled = shouldShow;
		}
	}
}
