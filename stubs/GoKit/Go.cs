// Stand-in for GoKit's Go (tween library, not available): starts tweens and steps them every frame from a hidden DontDestroyOnLoad object.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
	private static Go instance;
	private static readonly List<GoTween> tweens = new List<GoTween>();
	private float lastRealtime;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (instance == null)
		{
			// First use, or the old object went with an engine reset: the tweens it stepped are dropped.
			tweens.Clear();
			instance = new GameObject("GoKit").AddComponent<Go>();
			instance.lastRealtime = Time.realtimeSinceStartup;
			DontDestroyOnLoad(instance.gameObject);
		}
		GoTween tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		foreach (GoTween tween in tweens.ToArray())
		{
			if (ReferenceEquals(tween.target, target))
			{
				tween.destroy();
			}
		}
	}

	internal static void removeTween(GoTween tween)
	{
		tweens.Remove(tween);
	}

	private void Update()
	{
		// TimeScaleIndependentUpdate tweens advance on real time, so they run while Time.timeScale is 0.
		float realDelta = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
		step(GoUpdateType.Update, Time.deltaTime);
		step(GoUpdateType.TimeScaleIndependentUpdate, realDelta);
	}

	private static void step(GoUpdateType updateType, float deltaTime)
	{
		foreach (GoTween tween in tweens.ToArray())
		{
			if (tween.updateType == updateType && tweens.Contains(tween) && tween.update(deltaTime))
			{
				tweens.Remove(tween);
			}
		}
	}
}
