// Rules of the level import (LevelBuilder), switches (MultiSwitch, Switch.ToggleObject), the sound-area grid and
// Extensions, through the game's own classes in the host's Game scene.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	public class LevelTests
	{
		// Import units (scale 0.2, y flipped): trap t1 at (20,-10) size 4x2, marker mk at (10,-20).
		const string Small = @"{'walls': [[10, 20, 30, 20]], 'objects': [
			{'type': 'trap', 'name': 't1', 'bounds': {'x': 100, 'y': 50, 'width': 20, 'height': 10}},
			{'type': 'trap', 'name': 't2', 'bounds': {'x': 0, 'y': 0, 'width': 5, 'height': 5}, 'enabled': false},
			{'type': 'box', 'name': 'b1', 'bounds': {'x': 0, 'y': 0, 'width': 5, 'height': 5}, 'enabled': false},
			{'type': 'box', 'name': 'b2', 'bounds': {'x': 0, 'y': 0, 'width': 5, 'height': 5}, 'enabled': false, 'moverName': 'm2',
				'waypoints': [{'x': 0, 'y': 0, 'speed': 1}, {'x': 50, 'y': 0, 'speed': 1}]},
			{'type': 'enemy', 'name': 'big', 'position': {'x': 50, 'y': 50}, 'isBig': true, 'alwaysOn': true},
			{'type': 'sound', 'name': 'snd', 'position': {'x': 0, 'y': 0}, 'soundName': 'drip', 'loop': true},
			{'type': 'switch', 'name': 'sw', 'bounds': {'x': 0, 'y': 0, 'width': 5, 'height': 5}, 'targets': []},
			{'type': 'marker', 'name': 'mk', 'position': {'x': 50, 'y': 100}, 'rotation': 90}]}";

		/// <summary>Starts the host's Game scene (no frames run, so its own intro has not loaded anything) and loads
		/// the JSON, or the shipped level, into the scene's LevelBuilder.</summary>
		static LevelBuilder Load(string json, WorldType world = WorldType.Darkworld, bool replay = false, int shipped = -1)
		{
			new Harness("Game");
			BaseLevelController controller;
			if (shipped >= 0) controller = Object.Instantiate(LevelDatabase.Get.levels[shipped]);
			else
			{
				controller = new GameObject("TestLevel").AddComponent<BaseLevelController>();
				controller.dataStr = json.Replace('\'', '"');
			}
			LevelBuilder level = Object.FindObjectOfType<GameController>().level;
			level.LoadLevel(controller, world, replay);
			return level;
		}

		static T Named<T>(LevelBuilder level, string name) where T : Component { return level.GetNamedObject(name).GetComponent<T>(); }

		[Fact]
		public void ShippedLevelReplayBuildsOnlyItsObjectsAndTheLightWorldFlipsTintedWaves()
		{
			LevelBuilder level = Load(null, WorldType.Lightworld, replay: true, shipped: 2);
			// Replay-only objects are built; first-play-only ones are not built at all, not only left unnamed.
			Assert.True(level.HasNamedObject("replay_drip"));
			Assert.False(level.HasNamedObject("puddle"));
			Assert.Single(level.deepWaters);
			Assert.Equal(5, level.soundGenerators.Count);
			// The light world flips tinted wave colours, not white ones.
			Color drip = Named<SoundGenerator>(level, "drip").color;
			Assert.Equal(0.6f, drip.r, 3);
			Assert.Equal(0f, drip.b, 3);
			Assert.Equal(Color.white, Named<SoundGenerator>(level, "thump").color);
		}

		[Fact]
		public void SmallLevelImportsWallsObjectsNamesAndEnabledFlags()
		{
			LevelBuilder level = Load(Small);
			EdgeCollider2D wall = level.GetComponentsInChildren<EdgeCollider2D>().Single();
			Assert.Equal(new[] { 2f, -4f, 6f, -4f }, new[] { wall.points[0].x, wall.points[0].y, wall.points[1].x, wall.points[1].y }.Select(v => (float)Math.Round(v, 3)));
			Rect trap = Named<Trap>(level, "t1").rect;
			Assert.Equal(new[] { 20f, -12f, 4f, 2f }, new[] { trap.x, trap.y, trap.width, trap.height }.Select(v => (float)Math.Round(v, 3)));
			Vector3 marker = level.GetMarkerPos("mk");
			Assert.Equal((10f, -20f), ((float)Math.Round(marker.x, 3), (float)Math.Round(marker.y, 3)));

			// "enabled": false goes to ISwitchable objects, a plain collider, or the mover of a moved object.
			Assert.True(Named<Trap>(level, "t1").IsActive);
			Assert.False(Named<Trap>(level, "t2").IsActive);
			Assert.False(Named<BoxCollider2D>(level, "b1").enabled);
			Assert.True(Named<BoxCollider2D>(level, "b2").enabled);
			Assert.False(Named<ObjectMover>(level, "m2").IsActive);

			// isBig takes the big-enemy prefab; alwaysOn starts the enemy engaged.
			Enemy big = Named<Enemy>(level, "big");
			Assert.Equal(level.bigEnemyPrefab.GetComponent<Enemy>().radius, big.radius);
			Assert.True(big.alwaysOn && big.isEngaged);
			Assert.Equal(2, level.traps.Count);
			Assert.Single(level.switches);

			Assert.Null(level.GetNamedObject("nothing", true));
			Assert.Throws<Exception>(() => level.GetNamedObject("nothing"));
		}

		[Fact]
		public void BadLevelDataErrorPaths()
		{
			// Duplicate names throw; a treasure in a level whose text does not say so logs an error and builds none.
			Assert.Throws<ArgumentException>(() => Load("{'walls': [], 'objects': [{'type': 'marker', 'name': 'a'}, {'type': 'marker', 'name': 'a'}]}"));
			LevelBuilder level = Load("{'walls': [], 'objects': [{'type':'treasure','bounds': {'x': 0, 'y': 0, 'width': 5, 'height': 5}}]}");
			Assert.Empty(level.treasures);
			new Harness("Game");
			level = Object.FindObjectOfType<GameController>().level;
			BaseLevelController other = new GameObject("L").AddComponent<BaseLevelController>();
			// Data that is not a JSON object builds nothing; empty data throws.
			other.dataStr = "legacy";
			level.LoadLevel(other, WorldType.Darkworld, false);
			Assert.Empty(level.GetComponentsInChildren<EdgeCollider2D>());
			other = new GameObject("L").AddComponent<BaseLevelController>();
			other.dataStr = "";
			Assert.Throws<IndexOutOfRangeException>(() => level.LoadLevel(other, WorldType.Darkworld, false));
		}

		[Fact]
		public void ToggleObjectFlipsEachKindOnce()
		{
			LevelBuilder level = Load(Small);
			foreach (string name in new[] { "t1", "big", "snd", "sw", "b1", "m2", "mk" }) Switch.ToggleObject(level.GetNamedObject(name));
			// Trap, enemy, generator and mover are also ISwitchable: flipped once, not back again.
			Assert.False(Named<Trap>(level, "t1").IsActive);
			Assert.False(Named<Enemy>(level, "big").IsActive);
			Assert.False(Named<SoundGenerator>(level, "snd").IsActive);
			Assert.False(Named<Switch>(level, "sw").IsActive);
			Assert.True(Named<ObjectMover>(level, "m2").IsActive);
			Assert.True(Named<BoxCollider2D>(level, "b1").enabled);
		}

		[Fact]
		public void MultiSwitchFiresOnEveryChangeOfAllMatching()
		{
			LevelBuilder level = Load(Small);
			int calls = 0;
			// Unknown names are skipped; t1 on and t2 off, target off: not all match yet.
			MultiSwitch multi = new MultiSwitch(level, false, () => calls++, new[] { "t1", "t2", "missing" });
			Assert.Equal(2, multi.switches.Count);
			Assert.False(multi.isActive);
			Named<Trap>(level, "t1").IsActive = false;
			multi.Update();
			multi.Update();
			Assert.True(multi.isActive);
			Assert.Equal(1, calls);
			Named<Trap>(level, "t2").IsActive = true;
			multi.Update();
			Assert.False(multi.isActive);
			Assert.Equal(2, calls);

			// Already matching fires from the constructor; no switches never counts as active; a name without a
			// switchable component is warned about.
			int early = 0;
			Assert.True(new MultiSwitch(level, false, () => early++, new[] { "t1" }).isActive);
			Assert.Equal(1, early);
			Assert.False(new MultiSwitch(level, true, null, new[] { "mk", "missing" }).isActive);
		}

		[Fact]
		public void ShippedMultiSwitchOpensTheGateWhenBothSwitchesAreUsed()
		{
			LevelBuilder level = Load(null, shipped: 1);
			BoxCollider2D gate = Named<BoxCollider2D>(level, "gate");
			Named<Switch>(level, "sw_a").Toggle();
			Host.Game.Run(0.05f);
			Assert.True(gate.enabled);
			Named<Switch>(level, "sw_b").Toggle();
			Host.Game.Run(0.05f);
			Assert.False(gate.enabled);
			// sw_b also woke the sleeping enemy that the level starts disabled.
			Assert.True(Named<Enemy>(level, "sleeper").IsActive);
		}

		[Fact]
		public void GridStoresItemsInEveryCellTheyOverlap()
		{
			GridSpacePartitioner grid = new GridSpacePartitioner();
			uint origin = 32767u | (32767u << 16);
			Assert.Equal(origin, grid.BuildKey(0f, 0f));
			Assert.Equal(32765u | (32768u << 16), grid.BuildKey(-60f, 45f));
			Assert.Equal(32766u | (32766u << 16), grid.BuildKey(-1f, -29f));

			// x 25..35 and y -5..5 span cells x 0,1 and y -1,0.
			BucketItem item = new BucketItem { rect = new Rect(25f, -5f, 10f, 10f) };
			BucketItem small = new BucketItem { rect = new Rect(1f, 1f, 2f, 2f) };
			grid.InsertItem(item);
			grid.InsertItem(small);
			Assert.Equal(4, grid.bucketLookup.Count);
			foreach (Vector2 p in new[] { new Vector2(26f, -4f), new Vector2(34f, -4f), new Vector2(26f, 4f), new Vector2(34f, 4f) })
				Assert.Contains(item, grid.GetItems(grid.BuildKey(p.x, p.y)));
			Assert.Equal(new[] { item, small }, grid.GetItems(origin));
			Assert.Null(grid.GetItems(grid.BuildKey(70f, 0f)));
		}

		[Theory]
		[InlineData(94, "XCIV")]
		[InlineData(0, "")]
		public void RomanNumerals(int number, string roman)
		{
			Assert.Equal(roman, number.ToRoman());
		}

		[Fact]
		public void ColoursFromAndToHexAndInversion()
		{
			Color c = "FF100080".HexRGBAToColor();
			Assert.Equal(new[] { 1f, 16f / 255f, 0f, 128f / 255f }, new[] { c.r, c.g, c.b, c.a });
			Assert.Equal(1f, "ff1000".HexRGBToColor().a);
			Assert.Equal(16f / 255f, "ff1000".HexRGBToColor().g);
			Assert.Equal("FF1000", new Color32(255, 16, 0, 7).ColorToHexRGB());
			Assert.Throws<ArgumentOutOfRangeException>(() => "FF10".HexRGBAToColor());
			Assert.Throws<FormatException>(() => "GG000000".HexRGBAToColor());

			Color inverted = new Color(1f, 0.2f, 0f, 0.5f).InvertIfNotGreyscale();
			Assert.Equal(new[] { 0f, 0.8f, 1f, 0.5f }, new[] { inverted.r, inverted.g, inverted.b, inverted.a }.Select(v => (float)Math.Round(v, 3)));
			Color grey = new Color(0.3f, 0.3f, 0.3f, 0.7f);
			Assert.Equal(grey, grey.InvertIfNotGreyscale());
		}
	}
}
