// Stand-in for the UnityEngine scripting API (engine not available): Debug, printing `[log]`, `[warning]` and
// `[error]` lines through PlayerLoop.Print.
using System;

namespace UnityEngine
{
	public static class Debug
	{

		public static void Log(object message) { PlayerLoop.Print("[log] " + Text(message)); }
		public static void LogWarning(object message) { PlayerLoop.Print("[warning] " + Text(message)); }
		public static void LogError(object message) { PlayerLoop.Print("[error] " + Text(message)); }
		internal static void LogException(Exception exception) { PlayerLoop.Print("[error] " + exception); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
