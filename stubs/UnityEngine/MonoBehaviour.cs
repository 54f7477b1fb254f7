// Stand-in for the UnityEngine scripting API (engine not available): MonoBehaviour, the base of every script, with
// coroutines and Invoke. The PlayerLoop calls its messages (Awake, Start, Update, ...) by reflection.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = PlayerLoop.FindMethod(GetType(), methodName, value != null);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			coroutine.Resume();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Coroutine.running.ToArray())
				if (c.owner == this && c.routine == routine) c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Coroutine.running.ToArray())
				if (c.owner == this && c.methodName == methodName) c.Stop();
		}

		public void StopAllCoroutines() { Coroutine.StopAll(this); }

		public void Invoke(string methodName, float time) { StartCoroutine(InvokeRoutine(methodName, time, -1f), "Invoke " + methodName); }

		public void CancelInvoke()
		{
			foreach (Coroutine c in Coroutine.running.ToArray())
				if (c.owner == this && c.methodName != null && c.methodName.StartsWith("Invoke ")) c.Stop();
		}

		public void CancelInvoke(string methodName) { StopCoroutine("Invoke " + methodName); }

		IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			do
			{
				PlayerLoop.SendMessageTo(this, methodName, null);
				if (repeatRate >= 0f) yield return new WaitForSeconds(repeatRate);
			}
			while (repeatRate >= 0f);
		}

	}
}
