using UnityEngine;

/// <summary>
/// Background music on SoundKit's background sound. Play fades the old music out while the new
/// one fades in; the clip already playing goes on and is only brought back up.
/// </summary>
public static class BGM
{
	private static bool hasMusic;

	public static bool HasMusic
	{
		get { return hasMusic; }
	}

	/// <summary>
	/// A null clip stops the music.
	/// </summary>
	public static void Play(AudioClip clip, bool loop, float fadeIn, float fadeOut)
	{
		SoundKit.SKSound music = SoundKit.instance.backgroundSound;
		if (clip != null && music != null && music.isPlaying && music.audioSource.clip == clip)
		{
			hasMusic = true;
			music.fadeTo(1f, fadeIn);
			return;
		}

		FadeOut(fadeOut);
		if (clip != null)
		{
			hasMusic = true;
			SoundKit.instance.playBackgroundMusic(clip, 0f, loop).fadeTo(1f, fadeIn);
		}
	}

	/// <summary>
	/// Fades the music to silence and stops it; with stopMusic false it plays on silently, so a
	/// Play of the same clip brings it back where it is.
	/// </summary>
	public static void FadeOut(float duration, bool stopMusic = true)
	{
		SoundKit.SKSound music = SoundKit.instance.backgroundSound;
		if (stopMusic)
		{
			hasMusic = false;
		}
		if (music == null)
		{
			return;
		}
		if (stopMusic)
		{
			music.fadeOut(duration);
		}
		else
		{
			music.fadeTo(0f, duration);
		}
	}
}
