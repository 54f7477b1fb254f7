/*
 * Returns a key's text in the current language; null or empty keys pass through unchanged.
 */
using UnityEngine;

public static class LocalizationExtensions 
{
	public static string Localize(this string str) 
	{
		if (string.IsNullOrEmpty(str)) {
			return str;
		}

		return LocalizationManager.GetValue(str);
	}
}
