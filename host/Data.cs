// The host's Resources: what the engine would load from the game's Resources folder, made from the plain data in
// src/Resources (level list, level JSON, strings, sound clip names) and registered with the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Host
{
	public static class Data
	{
		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>A blank clip of its length for each name in Sounds.json, as Resources "Sounds/NAME".</summary>
		public static void RegisterSounds()
		{
			foreach (JsonProperty clip in Read("Sounds.json").EnumerateObject())
			{
				Resources.Register("Sounds/" + clip.Name, AudioClip.Create(clip.Name, clip.Value.GetSingle()));
			}
		}

		/// <summary>The strings, the font placeholders and the level database (after the sounds and prefabs).</summary>
		public static void Register(Options options)
		{
			LocalizationLibrary library = ScriptableObject.CreateInstance<LocalizationLibrary>();
			library.name = "LocalizationLibrary";
			foreach (JsonProperty language in Read("Strings.json").EnumerateObject())
			{
				foreach (JsonProperty item in language.Value.EnumerateObject())
				{
					library._itemList.Add(new LocalizationLibrary.Item { key = item.Name, language = Enum.Parse<SystemLanguage>(language.Name), value = item.Value.GetString() });
				}
			}
			library.OnAfterDeserialize();
			Resources.Register("LocalizationLibrary", library);

			foreach (string fontPath in LocalizationManager.customFontLanguages.Values)
			{
				GameObject font = PlayerLoop.NewPrefab(fontPath);
				font.AddComponent<tk2dFontData>();
				Resources.Register(fontPath, font);
			}

			GameObject databaseObject = PlayerLoop.NewPrefab("LevelDatabase");
			LevelDatabase database = databaseObject.AddComponent<LevelDatabase>();
			database.levels = new List<BaseLevelController>();
			foreach (JsonElement entry in Read("Levels.json").EnumerateArray())
			{
				database.levels.Add(Level(entry));
			}
			if (options.Scene == "Game")
			{
				database.testLevelIndex = options.Level;
				database.testWorldType = options.World;
			}
			Resources.Register("LevelDatabase", databaseObject);
		}

		/// <summary>One level prefab: its controller class with the level data and the list entry's fields.</summary>
		static BaseLevelController Level(JsonElement entry)
		{
			string data = entry.GetProperty("data").GetString();
			string controllerName = Text(entry, "controller") ?? "BaseLevelController";
			GameObject prefab = PlayerLoop.NewPrefab("Level " + data);
			BaseLevelController level = (BaseLevelController)prefab.AddComponent(typeof(BaseLevelController).Assembly.GetType(controllerName));
			level.levelData = LevelData(data);
			level.levelIntroText = Text(entry, "intro");
			level.levelType = Text(entry, "levelType") == "Web" ? BaseLevelController.LevelType.Web : BaseLevelController.LevelType.DarkWorld;
			level.unlocksRocks = Flag(entry, "unlocksRocks");
			level.isLastLevel = Flag(entry, "isLastLevel");
			level.isTestLevel = Flag(entry, "isTestLevel");
			level.silenceBackgroundMusic = Flag(entry, "silenceBackgroundMusic");
			if (Text(entry, "music") != null) level.backgroundAudioClip = Clip(Text(entry, "music"));
			if (Text(entry, "name") != null) Scenes.Set(level, "levelName", Text(entry, "name"));

			FinaleLevelController finale = level as FinaleLevelController;
			if (finale != null)
			{
				finale.invertQuadPrefab = Prefabs.InversionQuad;
				finale.nature = Clip("nature");
				finale.slowdownCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			}
			return level;
		}

		public static TextAsset LevelData(string name)
		{
			TextAsset asset = new TextAsset(File.ReadAllText(Path.Combine(Folder, "Levels", name + ".json")));
			asset.name = name;
			return asset;
		}

		public static AudioClip Clip(string name) { return Resources.Load<AudioClip>("Sounds/" + name); }

		static JsonElement Read(string file) { return JsonDocument.Parse(File.ReadAllText(Path.Combine(Folder, file))).RootElement; }

		static string Text(JsonElement entry, string key) { JsonElement v; return entry.TryGetProperty(key, out v) ? v.GetString() : null; }

		static bool Flag(JsonElement entry, string key) { JsonElement v; return entry.TryGetProperty(key, out v) && v.GetBoolean(); }
	}
}
