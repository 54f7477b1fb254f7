using UnityEngine;

/// <summary>
/// Caches last frame's realTime so we can calculate our own stable deltaTime value.
/// Time.realTimeSinceStartup isn't stable between frames (due to apparent Unity bug) so we're forced to make our own.
/// </summary>
public static class tk2dUITime {
	private static float _deltaTime = 1.0f / 60.0f;
	private static double lastRealTime = 0;

	public static float deltaTime {
		get { return _deltaTime; }
	}

	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() {
		float realTime = Time.realtimeSinceStartup;
		// Near-zero timeScale counts as paused, so the real elapsed time is measured, capped at
		// 1/15 s.
		if(Time.timeScale < 0.001f) {
			//paused mode
			_deltaTime = Mathf.Min (1.0f / 15.0f, (float)(realTime - lastRealTime));
		} else {
			// Undoes scaling: 0.04 at timeScale 2 gives 0.02 s.
			_deltaTime = Time.deltaTime / Time.timeScale; // get back to a realTime version
		}
		
		lastRealTime = realTime;
	}	
}
