// Stand-in for the UnityEngine scripting API (engine not available): AudioClip, AudioSource and AudioListener. Nothing
// is heard; a source keeps its play position on the unscaled clock (held while paused or while AudioListener.pause is
// set) and prints "[sound] start NAME" / "[sound] stop NAME" when it starts, stops, loses its object or a non-looped
// clip runs out.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float m_Length;

		/// <summary>Seconds.</summary>
		internal float length { get { return m_Length; } }

		/// <summary>Host helper: a clip of the given name and length in seconds.</summary>
		public static AudioClip Create(string name, float lengthSeconds)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Length = lengthSeconds;
			return clip;
		}
	}

	public class AudioListener : Behaviour
	{
		static bool s_Pause;

		/// <summary>Holds every source's play position while set.</summary>
		public static bool pause
		{
			get { return s_Pause; }
			set { AudioSource.AdvanceAll(); s_Pause = value; }
		}

		/// <summary>Back to the engine's defaults, forgetting every playing source (PlayerLoop.Reset).</summary>
		internal static void ResetStandIn()
		{
			s_Pause = false;
			AudioSource.s_Playing.Clear();
		}
	}

	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> s_Playing = new List<AudioSource>();

		public AudioClip clip;
		internal bool loop;

		float m_Volume = 1f;
		bool m_Started;
		bool m_Paused;
		float m_Position;
		float m_Clock;

		internal float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		internal bool isPlaying
		{
			get { Advance(); return m_Started && !m_Paused && clip != null && (loop || m_Position < clip.length); }
		}

		/// <summary>Starts the clip from its beginning, or resumes it after Pause.</summary>
		internal void Play()
		{
			if (clip == null) return;
			Advance();
			if (m_Paused && m_Started) { m_Paused = false; return; }
			m_Started = true;
			m_Paused = false;
			m_Position = 0f;
			m_Clock = Time.realtimeSinceStartup;
			if (!s_Playing.Contains(this)) s_Playing.Add(this);
			PlayerLoop.LateTick -= Tick;
			PlayerLoop.LateTick += Tick;
			PlayerLoop.Print("[sound] start " + clip.name);
		}

		internal void Stop()
		{
			if (m_Started && clip != null) PlayerLoop.Print("[sound] stop " + clip.name);
			m_Started = false;
			m_Paused = false;
			m_Position = 0f;
		}

		internal void Pause() { Advance(); if (m_Started) m_Paused = true; }
		internal void UnPause() { Advance(); m_Paused = false; }

		/// <summary>Moves the play position on by the unscaled time since the last look.</summary>
		void Advance()
		{
			float now = Time.realtimeSinceStartup;
			float dt = Mathf.Max(0f, now - m_Clock);
			m_Clock = now;
			if (m_Started && !m_Paused && !AudioListener.pause) m_Position += dt;
		}

		internal static void AdvanceAll()
		{
			foreach (AudioSource s in s_Playing) s.Advance();
		}

		/// <summary>Once a frame: ends what ran out or lost its object, printing the stop.</summary>
		static void Tick()
		{
			for (int i = s_Playing.Count - 1; i >= 0; i--)
			{
				AudioSource s = s_Playing[i];
				bool alive = s != null && s.enabled && s.gameObject.activeInHierarchy;
				if (alive) s.Advance();
				if (s.m_Started && (!alive || s.clip == null || (!s.loop && s.m_Position >= s.clip.length))) s.Stop();
				if (!s.m_Started) s_Playing.RemoveAt(i);
			}
		}
	}
}
