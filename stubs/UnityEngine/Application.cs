// Stand-in for the UnityEngine scripting API (engine not available): Application (scene loading through the
// PlayerLoop, host-set persistent data path and system language; OpenURL and Quit are printed).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
		Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
		Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21,
		Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28,
		Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
		Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
		Unknown = 42
	}

	public static class Application
	{
		static readonly List<string> levelNames = new List<string>();

		public static string persistentDataPath = System.IO.Path.GetTempPath().TrimEnd('/', '\\');
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; private set; } = "";
		internal static int loadedLevel { get; private set; } = -1;
		public static bool isPlaying { get { return true; } }

		// Deferred to the end of the frame, as Unity 4 does.
		public static void LoadLevel(string name) { PlayerLoop.pendingLevel = name; }

		// Scenes get their build index in the order they are first loaded.
		internal static void SetLoadedLevel(string name)
		{
			if (!levelNames.Contains(name)) levelNames.Add(name);
			loadedLevelName = name;
			loadedLevel = levelNames.IndexOf(name);
		}

		public static void OpenURL(string url) { PlayerLoop.Print("[url] " + url); }

		public static void Quit()
		{
			PlayerLoop.Print("[quit]");
			PlayerLoop.QuitRequested = true;
		}

		internal static void Reset()
		{
			levelNames.Clear();
			loadedLevelName = "";
			loadedLevel = -1;
			targetFrameRate = -1;
		}
	}
}
