// Stand-in for the UnityEngine scripting API (engine not available): coroutines and their yield instructions, run
// by the PlayerLoop (null or a number waits a frame, WaitForSeconds waits on scaled time, a nested IEnumerator or
// Coroutine is waited for).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal enum Wait { Frame, Seconds, Routine }

		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		Wait wait;
		float until;
		int frame;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			running.Add(this);
		}

		// Runs the routine up to its next yield and records what it waits for.
		internal void Resume()
		{
			while (!done)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (done) return;
				if (!more) { Finish(); return; }
				object yielded = routine.Current;
				frame = Time.frameCount;
				if (yielded is WaitForSeconds seconds) { wait = Wait.Seconds; until = Time.time + seconds.seconds; }
				else if (yielded is Coroutine || yielded is IEnumerator)
				{
					Coroutine child = yielded as Coroutine ?? owner.StartCoroutine((IEnumerator)yielded);
					if (child == null || child.done) continue;
					wait = Wait.Routine;
					child.waiters.Add(this);
				}
				else wait = Wait.Frame;
				return;
			}
		}

		void Finish()
		{
			Stop();
			foreach (Coroutine waiter in waiters) waiter.Resume();
		}

		internal void Stop()
		{
			done = true;
			running.Remove(this);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner) c.Stop();
		}

		// Resumes the coroutines whose wait is over.
		internal static void Run()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				bool ready;
				switch (c.wait)
				{
					case Wait.Frame: ready = Time.frameCount > c.frame; break;
					case Wait.Seconds: ready = Time.frameCount > c.frame && Time.time >= c.until; break;
					default: ready = false; break;
				}
				if (ready) c.Resume();
			}
		}
	}
}
