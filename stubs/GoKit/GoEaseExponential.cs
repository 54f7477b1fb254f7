// Stand-in for GoKit's GoEaseExponential (tween library, not available): exponential ease functions of (time, start, change, duration).
using UnityEngine;

public static class GoEaseExponential
{
	internal static float EaseOut(float t, float b, float c, float d)
	{
		return t >= d ? b + c : c * (1f - Mathf.Pow(2f, -10f * t / d)) + b;
	}

	public static float EaseInOut(float t, float b, float c, float d)
	{
		if (t <= 0f) return b;
		if (t >= d) return b + c;
		t /= d * 0.5f;
		if (t < 1f) return c * 0.5f * Mathf.Pow(2f, 10f * (t - 1f)) + b;
		return c * 0.5f * (2f - Mathf.Pow(2f, -10f * (t - 1f))) + b;
	}
}
