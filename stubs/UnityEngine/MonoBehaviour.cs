// Stand-in for the UnityEngine scripting API (engine not available): MonoBehaviour, the base of every script, with
// coroutines. The PlayerLoop calls its messages (Awake, Start, Update, ...) by reflection.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Resume();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Coroutine.running.ToArray())
				if (c.owner == this && c.routine == routine) c.Stop();
		}

		public void StopAllCoroutines() { Coroutine.StopAll(this); }
	}
}
