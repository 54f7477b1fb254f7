/*
 * String constants naming object tags, so tag checks share one spelling.
 */
using UnityEngine;

public class Tags
{
	public const string Camera = "Camera";
	public const string Level = "Level";
	public const string SoundWave = "SoundWave";
	public const string Player = "Player";
	public const string Mover = "Mover";
}
