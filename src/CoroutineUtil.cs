using UnityEngine;
using System.Collections;

public static class CoroutineUtil
{
	/// <summary>
	/// Waits on real time, so it also runs out while Time.timeScale is 0 (the pause menu).
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float endTime = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
	}
}
