/*
 * Sets the current language from the device language, once per run. A static flag makes later
 * instances do nothing, even after scene reloads.
 */
using UnityEngine;

public class LocalizationInitializer : MonoBehaviour 
{
	public SystemLanguage customTestLanguage = SystemLanguage.English;
	private static bool hasInitialized = false;

	void Awake()
	{
		if (hasInitialized) 
		{
			return;
		}

		//always start with the system language
		LocalizationManager.CurrentLanguage = Application.systemLanguage;

		hasInitialized = true;
	}
}
