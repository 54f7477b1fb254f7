// Stand-in for the UnityEngine scripting API (engine not available): Time, advanced by PlayerLoop.Step (scaled game
// time, unscaled real time, fixed steps of fixedDeltaTime).
namespace UnityEngine
{
	public static class Time
	{
		static double gameTime, fixedGameTime, realTime;
		static float frameDelta;
		static bool inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 1f / 3f;
		internal static int frameCount { get; private set; }

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float time { get { return inFixedStep ? (float)fixedGameTime : (float)gameTime; } }
		public static float realtimeSinceStartup { get { return (float)realTime; } }

		internal static void BeginFrame(float delta)
		{
			frameCount++;
			realTime += delta;
			frameDelta = System.Math.Min(delta, maximumDeltaTime) * timeScale;
			gameTime += frameDelta;
		}

		// True while another fixed step fits into the game time passed; Time.time and deltaTime are then the step's.
		internal static bool BeginFixedStep()
		{
			if (fixedGameTime + fixedDeltaTime > gameTime + 1e-6) return false;
			fixedGameTime += fixedDeltaTime;
			inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps() { inFixedStep = false; }

		internal static void Reset()
		{
			gameTime = fixedGameTime = realTime = 0;
			frameDelta = 0f;
			inFixedStep = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			frameCount = 0;
		}
	}
}
