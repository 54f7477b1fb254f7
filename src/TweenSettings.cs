/*
 * A serializable tween setup: one second, no delay and ExpoOut by default.
 */
using System;
using UnityEngine;

[Serializable]
public class TweenSettings
{
	public float duration = 1f;
	public float delay;
	public GoEaseType easeType = GoEaseType.ExpoOut;
}
