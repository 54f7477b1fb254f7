using UnityEngine;

public static class DeviceUtil
{
	/// <summary>
	/// A screen whose diagonal is under 7 inches; an unknown dpi (0) counts as no phone.
	/// </summary>
	public static bool IsPhone
	{
		get
		{
			if (Screen.dpi <= 0f)
			{
				return false;
			}
			float diagonalInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
			return diagonalInches < 7f;
		}
	}
}
