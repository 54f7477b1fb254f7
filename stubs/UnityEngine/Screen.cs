// Stand-in for the UnityEngine scripting API (engine not available): Screen, a 1280x720 window at 96 dpi unless the
// host sets other values.
namespace UnityEngine
{
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		internal const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 96f;
		public static bool showCursor = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			showCursor = true;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
