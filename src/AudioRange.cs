using System;
using UnityEngine;

/// <summary>
/// A min..max range for an audio property such as volume or pan.
/// </summary>
[Serializable]
public class AudioRange
{
	public float min;
	public float max = 1f;
}
