using UnityEngine;

/// <summary>
/// Finds sound clips by name among the clips that Resources holds under "Sounds/".
/// </summary>
public class SoundDatabase
{
	public static readonly SoundDatabase instance = new SoundDatabase();

	public AudioClip GetClipByName(string name)
	{
		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
		if (clip == null)
		{
			Debug.LogWarning("No sound clip named " + name);
		}
		return clip;
	}
}
