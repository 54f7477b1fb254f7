// Stand-in for the UnityEngine scripting API (engine not available): Random, backed by System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_Random = new System.Random(System.Environment.TickCount);

		/// <summary>0..1, both ends included.</summary>
		public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }

		/// <summary>min..max, both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>min..max-1; min when max is not greater than min.</summary>
		public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2f * Mathf.PI;
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}
	}
}
