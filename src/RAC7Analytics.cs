/*
 * Static entry points for gameplay analytics events such as level start, death, taps, footsteps,
 * rock throws, unlocks, treasure and level finish.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

using MiniJSON;

public class RAC7Analytics
{
	private static JsonObject currentPayload;
	private static List<object> taps;

	private static string _GetDeviceName()
	{
		return "N/A";
	}

	/// <summary>
	/// Every public method is Conditional, so calls to it, argument evaluation included, are
	/// removed from any calling code built without ANALYTICS_ENABLED defined.
	/// </summary>
	[Conditional("ANALYTICS_ENABLED")]
	public static void Start(int levelIndex, int retryAttempt, bool isReplay)
	{
	}

	[Conditional("ANALYTICS_ENABLED")]
	public static void OnDeath(PlayerController.DeathType type, Vector2 position)
	{
	}

	[Conditional("ANALYTICS_ENABLED")]
	public static void OnTap(float power, Vector2 position)
	{
	}
	
	[Conditional("ANALYTICS_ENABLED")]
	public static void OnFootstep(bool isSneaking)
	{
	}

	[Conditional("ANALYTICS_ENABLED")]
	public static void OnThrowRock(Vector2 position, Vector2 direction)
	{
	}

	[Conditional("ANALYTICS_ENABLED")]
	public static void UnlockLevel(int levelIndex, bool isLightWorld)
	{
	}

	[Conditional("ANALYTICS_ENABLED")]
	public static void CollectTreasure()
	{
	}

	[Conditional("ANALYTICS_ENABLED")]
	public static void Finish(bool didWin, bool gotTreasure, string endReason, float length = 0)
	{
	}
}
