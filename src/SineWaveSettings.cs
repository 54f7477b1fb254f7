/*
 * Serializable settings for sin(Time.time * period + periodOffset) * magnitude + baseValue, where
 * the defaults swing from 0 to 1. randomizeOffset picks a random phase once, on the first
 * GetValue.
 */
using System;
using UnityEngine;

[Serializable]
public class SineWaveSettings
{
	public float periodOffset = 0;
	public float period = 1f;
	public float magnitude = 0.5f;
	public float baseValue = 0.5f;
	public bool randomizeOffset = false;
	private bool hasRandomizedOffset = false;
	public float GetValue()
	{
		if(randomizeOffset && !hasRandomizedOffset)
		{
            periodOffset = UnityEngine.Random.value * 10000f;
			hasRandomizedOffset = true;
		}
		return Mathf.Sin((Time.time * period) + periodOffset) * magnitude + baseValue;
	}
}
