// Rules of progress and saving: GameModel, UserProfile (save, load, old file, merge), the PNG wrapper,
// LevelDatabase.Init and the level select's boxes. The Credits scene is the quiet start: it reads no progress
// before its first frame.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>
	/// Each test starts a Harness on the Credits scene, sometimes with a folder made by Save, and
	/// then reads or changes progress through GameModel.instance, which loads from that folder.
	/// </summary>
	public class ProgressTests
	{
		/// <summary>A new save folder holding the JSON in the given file, wrapped as the game writes it.</summary>
		static string Save(string json, string file = GameModel.PROFILE_FILENAME)
		{
			// Each call makes a fresh folder, so no test sees another test's save.
			string folder = Harness.NewSaveFolder();
			Directory.CreateDirectory(folder);
			// With null JSON the folder stays empty and the load finds no file. An empty string is
			// still wrapped and written as a file.
			if (json != null) File.WriteAllBytes(Path.Combine(folder, file), UserProfileWrapper.Wrap(json));
			return folder;
		}

		/// <summary>The saved profile's data, unwrapped from the main file.</summary>
		static MiniJSON.JsonObject Disk(Harness h)
		{
			// This reads the file again on every call, so it checks what was saved to disk rather
			// than what the model holds in memory.
			return new MiniJSON.JsonObject(MiniJSON.Json.Deserialize(UserProfileWrapper.Unwrap(File.ReadAllBytes(Path.Combine(h.Options.Save, GameModel.PROFILE_FILENAME)))));
		}

		[Fact]
		public void DarkProgressOnlyGrowsIsClampedAndSaved()
		{
			Harness h = new Harness("Credits");
			GameModel model = GameModel.instance;
			Assert.True(model.HasUnlockedLevel(0));
			Assert.False(model.HasUnlockedLevel(1) || model.HasCompletedLevel(0) || model.HasUnlockedRocks);

			// Completing level 2 first and then level 0 leaves UnlockedLevel at 3 (2 + 1). A lower
			// level completed later does not lower it.
			model.CompleteLevel(2);
			model.CompleteLevel(0);
			Assert.Equal(3, model.UnlockedLevel);
			Assert.True(model.HasCompletedLevel(2) && model.HasUnlockedLevel(3) && model.HasUnlockedRocks);
			Assert.False(model.HasCompletedLevel(3) || model.HasUnlockedLevel(4));
			// The save happens inside CompleteLevel itself; the test makes no separate save call.
			Assert.Equal(3, Disk(h).GetInt("unlocked_level"));
			Assert.Equal(UserProfile.VERSION, Disk(h).GetInt("VERSION"));

			model.CompleteLevel(5);
			Assert.False(model.HasCompletedDarkWorld);
			// Completing level 40 would give 41, but 7 is stored, and the dark world then counts
			// as completed.
			model.CompleteLevel(40);
			Assert.Equal(7, Disk(h).GetInt("unlocked_level"));
			Assert.True(model.HasCompletedDarkWorld);
			// Completing levels in the dark world never moves light progress.
			Assert.Equal(0, model.UnlockedLightLevel);
			Assert.Equal(100.0, Social.ReportedProgress["beat_all_darkworld_levels"]);
			Assert.False(Social.ReportedProgress.ContainsKey("beat_all_lightworld_levels"));
		}

		[Fact]
		public void LightLevelsCountOnlyAfterTheDarkWorld()
		{
			// A stored light value of 3 is not enough on its own: with the dark world unfinished,
			// no light level counts as unlocked.
			new Harness("Credits", save: Save("{\"unlocked_level\": 6, \"unlocked_light_level\": 3}"));
			GameModel model = GameModel.instance;
			Assert.False(model.HasUnlockedLightLevels || model.HasUnlockedLightLevel(0));
			model.CurrentWorldType = WorldType.Lightworld;
			// In the light world, CompleteLevel raises only the light value (3 becomes 4). The
			// dark value stays at 6.
			model.CompleteLevel(3);
			Assert.Equal(4, model.UnlockedLightLevel);
			Assert.Equal(6, model.UnlockedLevel);
			Assert.True(model.HasCompletedLightLevel(3));
			Assert.False(model.HasUnlockedLightLevel(0));

			model.CurrentWorldType = WorldType.Darkworld;
			// Completing dark level 6 brings the dark value to 7 and finishes the dark world. Only
			// then do light levels 0 to 4 open.
			model.CompleteLevel(6);
			Assert.True(model.HasUnlockedLightLevel(4));
			Assert.False(model.HasUnlockedLightLevel(5) || model.HasCompletedLightWorld);
			// A stored value past the list is clamped when read.
			model.UserProfile.data.SetInt("unlocked_light_level", 50);
			Assert.Equal(7, model.UnlockedLightLevel);
			Assert.True(model.HasCompletedLightWorld);
		}

		[Fact]
		public void TreasureCountIsCappedAtTheLevelsThatHaveOne()
		{
			new Harness("Credits");
			GameModel model = GameModel.instance;
			// One shipped level has a treasure: a star stored for another level does not count past it.
			model.CollectTreasure(1);
			// Level 1 counts. The star stored for level 4 is not added, so the count stops at 1.
			model.CollectTreasure(4);
			Assert.Equal(1, model.TreasuresCollected);
		}

		[Fact]
		public void OldSaveFileIsReadOnlyWhenTheMainOneIsMissing()
		{
			// Only the old file exists, so the first load takes its value of 2.
			string folder = Save("{\"unlocked_level\": 2}", GameModel.PROFILE_OLD_FILENAME);
			new Harness("Credits", save: folder);
			// Signing out saves at once, to the main file; from then on the old file is not read.
			GameModel.instance.SignedOut = true;
			// This plain-text file would read as 5 if loaded. It shows that the old file is
			// ignored once the main file exists.
			File.WriteAllText(Path.Combine(folder, GameModel.PROFILE_OLD_FILENAME), "{\"unlocked_level\": 5}");
			GameModel model = new GameModel();
			Assert.Equal(2, model.UnlockedLevel);
			Assert.True(model.SignedOut);
		}

		[Theory]
		[InlineData(null)]
		[InlineData("")]
		[InlineData("{broken")]
		public void UnreadableSaveLoadsAsEmptyProfile(string content)
		{
			// There are three inputs: no file, a wrapped empty string, and wrapped text that is
			// not valid JSON. All three must leave the data empty.
			Harness h = new Harness("Credits", save: Save(content));
			UserProfile profile = new UserProfile(GameModel.PROFILE_FILENAME);
			profile.Load();
			Assert.Empty(profile.data.dictionary);
			// Only the malformed JSON logs an error. A missing file and an empty string load
			// quietly.
			Assert.Equal(content == "{broken", h.Has("An error occured while deserializing"));
		}

		[Fact]
		public void WrapperRoundTripsAndPassesPlainText()
		{
			string json = "{\"name\": \"Ünïcødé ✓\"}";
			byte[] wrapped = UserProfileWrapper.Wrap(json);
			// The wrapped bytes begin with the standard eight-byte PNG file signature.
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, wrapped.Take(8));
			Assert.Equal(json, UserProfileWrapper.Unwrap(wrapped));
			// Without the signature, or too short to hold the image, the bytes are read as text.
			Assert.Equal(json, UserProfileWrapper.Unwrap(Encoding.UTF8.GetBytes(json)));
			// These 20 bytes keep the signature but are too short to hold the image, so Unwrap
			// decodes them as UTF-8 text.
			byte[] shortWithSignature = wrapped.Take(20).ToArray();
			Assert.Equal(Encoding.UTF8.GetString(shortWithSignature), UserProfileWrapper.Unwrap(shortWithSignature));
			Assert.Equal("", UserProfileWrapper.Unwrap(new byte[0]));
		}

		/// <summary>
		/// Duplicate keys make ToDictionary throw.
		/// </summary>
		static Dictionary<string, object> Dict(params (string, object)[] items) { return items.ToDictionary(i => i.Item1, i => i.Item2); }

		[Fact]
		public void MergeKeepsLargerNumbersAddsMissingKeysAndRecurses()
		{
			Dictionary<string, object> mine = Dict(("unlocked_level", 3L), ("unlocked_light_level", 4L), ("signed_out", false), ("starred_levels", Dict(("1", true))));
			Dictionary<string, object> theirs = Dict(("unlocked_level", 5L), ("unlocked_light_level", 1L), ("signed_out", true), ("new", "x"), ("starred_levels", Dict(("2", true), ("1", false))));
			// For numbers the larger value wins: 3 against 5 gives 5, and 4 against 1 keeps 4. A
			// bool keeps its own value (false stays false), and the key that only theirs has is
			// added.
			Assert.True(UserProfile.MergeData(mine, theirs));
			Assert.Equal(5, System.Convert.ToInt32(mine["unlocked_level"]));
			Assert.Equal(4, System.Convert.ToInt32(mine["unlocked_light_level"]));
			Assert.Equal(false, mine["signed_out"]);
			Assert.Equal("x", mine["new"]);
			// Nested dictionaries merge by the same rule: star "1" stays true and star "2" is
			// added.
			Assert.Equal(Dict(("1", true), ("2", true)), (Dictionary<string, object>)mine["starred_levels"]);
			// The result is true even when the only change is a key added inside a nested
			// dictionary.
			Assert.True(UserProfile.MergeData(Dict(("a", Dict())), Dict(("a", Dict(("b", 1L))))));
		}

		[Fact]
		public void DatabaseInitDropsTestLevelsNamesAndCaches()
		{
			new Harness("Credits");
			BaseLevelController Level(bool test = false, bool rocks = false, bool last = false, bool treasure = false, string name = null)
			{
				BaseLevelController level = PlayerLoop.NewPrefab("L").AddComponent<BaseLevelController>();
				level.isTestLevel = test;
				level.unlocksRocks = rocks;
				level.isLastLevel = last;
				level.dataStr = treasure ? "{\"objects\": [{\"type\": \"treasure\", \"bounds\": {}}]}" : "{}";
				// The name is written straight into the levelName field. Levels without it get
				// Roman numerals from their index after test levels are dropped.
				if (name != null) Host.Scenes.Set(level, "levelName", name);
				return level;
			}
			GameObject prefab = PlayerLoop.NewPrefab("LevelDatabase");
			prefab.AddComponent<LevelDatabase>().levels = new List<BaseLevelController>
				{ Level(treasure: true), Level(test: true, rocks: true, treasure: true), Level(test: true), Level(rocks: true, name: "Named"), Level(last: true, treasure: true), Level(rocks: true) };
			// LevelDatabase.Get loads this registered prefab the first time it is read.
			Resources.Register("LevelDatabase", prefab);

			List<BaseLevelController> levels = LevelDatabase.Get.levels;
			Assert.Equal(new[] { "I", "Named", "III", "IV" }, levels.Select(l => l.LevelName));
			Assert.Equal(new[] { 0, 1, 2, 3 }, levels.Select(l => l.index));
			// The rocks flag on the dropped test level does not count. The first kept rocks level
			// is at index 1, which wins over the later one at index 3.
			Assert.Equal(1, LevelDatabase.RockUnlockIndex);
			Assert.Equal(2, LevelDatabase.LastLevelIndex);
			// Kept levels 0 and 2 hold treasures. The dropped test level's treasure is not
			// counted.
			Assert.Equal(2, LevelDatabase.TreasureCount);
			Assert.False(LevelDatabase.IsTestLevel(-1) || LevelDatabase.IsTestLevel(4));
			levels.Add(Level(test: true));
			LevelDatabase.Get.Init();
			// After Init runs again on the cached instance, LevelCount is 5, so the added test
			// level is counted.
			Assert.Equal(5, LevelDatabase.LevelCount);
		}

		[Fact]
		public void LevelSelectBoxesShowStateForEachWorldAndTrim()
		{
			// This save has the dark world beaten (7), light progress at 2 and a star on level 1.
			Harness h = new Harness("Credits", save: Save("{\"unlocked_level\": 7, \"unlocked_light_level\": 2, \"starred_levels\": {\"1\": true}}"));
			GameModel.instance.GotoLevelSelect(LevelSelectMode.Select, 0, 40);
			h.Run(0.05f);
			LevelSelectController select = Object.FindObjectOfType<LevelSelectController>();
			List<LevelBox> all = select.levelBoxes;
			// With the dark world beaten no box is trimmed, hidden or nameless; the target level is clamped to the last.
			Assert.Equal(7, all.Count);
			// Asking for level 40 sets the target to 6, the last index.
			Assert.Equal(6, select.SceneModel.toLevel);
			Assert.Equal(1050f, select.rightBoundsCollider.localPosition.x);
			Assert.All(all, b => Assert.True(b.gameObject.activeSelf && b.nameText.gameObject.activeSelf && !b.lockedObject.activeSelf));
			// The light world shows its own locks and the same stars.
			GameModel.instance.CurrentWorldType = WorldType.Lightworld;
			// Light progress 2 opens boxes 0 to 2 and locks the rest, the same rule as the dark
			// world.
			Assert.Equal(new[] { false, false, false, true, true, true, true }, all.Select(b => b.lockedObject.activeSelf));
			// The star stored for level 1 shows on box 1 in the light world too.
			Assert.Equal(new[] { false, true, false, false, false, false, false }, all.Select(b => b.starredObject.activeSelf));
		}
	}
}
