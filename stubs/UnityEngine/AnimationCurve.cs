// Stand-in for the UnityEngine scripting API (engine not available): AnimationCurve and Keyframe, evaluated as Hermite
// splines (flat tangents) between the keys and clamped to the first and last key outside them.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		internal float time;
		internal float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[System.Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = new List<Keyframe>(keys ?? new Keyframe[0]);
			m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (-2f * t3 + 3f * t2) * k1.value;
		}
	}
}
