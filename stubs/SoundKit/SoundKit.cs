// Stand-in for SoundKit (sound-playing library, not available): plays clips on the engine stand-in's AudioSources, with looped sounds, one background sound, fades, pause and resume.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundKit : MonoBehaviour
{
	private static SoundKit _instance;

	public SKSound backgroundSound;
	private readonly List<SKSound> sounds = new List<SKSound>();
	private float lastRealtime;

	// The one a scene holds, else a hidden DontDestroyOnLoad object made on first use.
	public static SoundKit instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("SoundKit").AddComponent<SoundKit>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			return;
		}
		_instance = this;
		lastRealtime = Time.realtimeSinceStartup;
		DontDestroyOnLoad(gameObject);
	}

	public SKSound playSound(AudioClip audioClip, float volume = 1f)
	{
		return play(audioClip, volume, false);
	}

	public SKSound playSoundLooped(AudioClip audioClip, float volume = 1f)
	{
		return play(audioClip, volume, true);
	}

	// The previous background sound is not stopped here: the caller fades or stops it.
	public SKSound playBackgroundMusic(AudioClip audioClip, float volume, bool loop = true)
	{
		backgroundSound = play(audioClip, volume, loop);
		return backgroundSound;
	}

	// Pauses every playing sound but the background sound, which keeps playing (the pause menu lowers it).
	public void Pause()
	{
		foreach (SKSound sound in sounds)
		{
			if (sound != backgroundSound && sound.isPlaying)
			{
				sound.pause();
			}
		}
	}

	public void Resume()
	{
		foreach (SKSound sound in sounds)
		{
			if (sound.isPaused)
			{
				sound.resume();
			}
		}
	}

	public void KillPausedSounds()
	{
		foreach (SKSound sound in sounds.ToArray())
		{
			if (sound.isPaused)
			{
				sound.stop();
			}
		}
	}

	private SKSound play(AudioClip audioClip, float volume, bool loop)
	{
		SKSound sound = new SKSound(this, gameObject.AddComponent<AudioSource>(), audioClip, volume, loop);
		sounds.Add(sound);
		return sound;
	}

	// Fades and clip ends run on real time, so they go on while Time.timeScale is 0.
	private void Update()
	{
		float deltaTime = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
		foreach (SKSound sound in sounds.ToArray())
		{
			sound.update(deltaTime);
		}
	}

	public class SKSound
	{
		public AudioSource audioSource;
		private readonly SoundKit soundKit;
		private readonly bool loop;
		private float volume;
		private float pan;
		private float playedTime;
		private bool paused;
		private Action completionHandler;
		private bool fading;
		private float fadeFrom;
		private float fadeToVolume;
		private float fadeDuration;
		private float fadeTime;
		private bool stopAfterFade;
		private Action fadeComplete;

		internal SKSound(SoundKit soundKit, AudioSource audioSource, AudioClip audioClip, float volume, bool loop)
		{
			this.soundKit = soundKit;
			this.audioSource = audioSource;
			this.loop = loop;
			this.volume = volume;
			audioSource.clip = audioClip;
			audioSource.loop = loop;
			audioSource.volume = volume;
			audioSource.Play();
		}

		// While a fade runs it owns the volume, so a value set meanwhile is dropped.
		public float Volume
		{
			get { return volume; }
			set
			{
				if (fading) return;
				volume = value;
				if (audioSource != null) audioSource.volume = value;
			}
		}

		public float Pan
		{
			get { return pan; }
			set { pan = value; }
		}

		public bool isPlaying
		{
			get { return audioSource != null && !paused; }
		}

		internal bool isPaused
		{
			get { return audioSource != null && paused; }
		}

		// Called once, when a non-looped clip has played to its end.
		public void setCompletionHandler(Action handler)
		{
			completionHandler = handler;
		}

		public void fadeIn(float duration, Action onComplete = null)
		{
			fading = false;
			Volume = 0f;
			fadeTo(1f, duration, onComplete);
		}

		// Fades to silence, then stops the sound.
		public void fadeOut(float duration, Action onComplete = null)
		{
			fadeTo(0f, duration, onComplete);
			stopAfterFade = true;
		}

		public void fadeTo(float toVolume, float duration, Action onComplete = null)
		{
			fading = true;
			fadeFrom = volume;
			fadeToVolume = toVolume;
			fadeDuration = duration;
			fadeTime = 0f;
			stopAfterFade = false;
			fadeComplete = onComplete;
		}

		public void stop()
		{
			if (audioSource == null) return;
			// A clip that ended by itself has already stopped.
			if (audioSource.isPlaying || paused) audioSource.Stop();
			release();
		}

		internal void pause()
		{
			paused = true;
			audioSource.Pause();
		}

		internal void resume()
		{
			paused = false;
			audioSource.UnPause();
		}

		internal void update(float deltaTime)
		{
			if (audioSource == null || paused) return;
			if (fading)
			{
				fadeTime += deltaTime;
				float t = fadeDuration > 0f ? Mathf.Min(1f, fadeTime / fadeDuration) : 1f;
				volume = fadeFrom + (fadeToVolume - fadeFrom) * t;
				audioSource.volume = volume;
				if (t >= 1f)
				{
					fading = false;
					Action onComplete = fadeComplete;
					fadeComplete = null;
					if (stopAfterFade) stop();
					if (onComplete != null) onComplete();
					if (audioSource == null) return;
				}
			}
			if (loop) return;
			playedTime += deltaTime;
			float length = audioSource.clip != null ? audioSource.clip.length : 0f;
			if (playedTime >= length || !audioSource.isPlaying)
			{
				stop();
				if (completionHandler != null) completionHandler();
			}
		}

		private void release()
		{
			Destroy(audioSource);
			audioSource = null;
			paused = false;
			fading = false;
			soundKit.sounds.Remove(this);
			if (soundKit.backgroundSound == this) soundKit.backgroundSound = null;
		}
	}
}
