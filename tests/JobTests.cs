// One test for each job that the game sets out to do, played through the host as a player would.
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using InControl;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each check in a test falls between two inputs: the Run calls before it add up to a time in
	/// the script, and that time decides which inputs have already been played.
	/// </summary>
	public class JobTests
	{
		const string SkipIntro = "0.2 press Tab\n";

		/// <summary>
		/// These look the object up on each use, so after a level reload or a new harness they find
		/// the current scene's objects.
		/// </summary>
		static GameController G => Object.FindObjectOfType<GameController>();
		static LevelSelectController Select => Object.FindObjectOfType<LevelSelectController>();
		static Vector3 PlayerAt => G.player.transform.position;

		/// <summary>A save folder holding the JSON wrapped as the game wraps it, under the given file name.</summary>
		static string SaveWith(string json, string file = GameModel.PROFILE_FILENAME)
		{
			string folder = Harness.NewSaveFolder();
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(Path.Combine(folder, file), UserProfileWrapper.Wrap(json));
			return folder;
		}

		static string Saved(Harness h)
		{
			// Spaces are stripped so that checks like "unlocked_level":1 hold however the JSON is
			// spaced.
			return UserProfileWrapper.Unwrap(File.ReadAllBytes(Path.Combine(h.Options.Save, GameModel.PROFILE_FILENAME))).Replace(" ", "");
		}

		/// <summary>The playing (or paused) audio sources of a clip that can be heard (volume above 0; SoundKit drops a
		/// sound's source when it stops).</summary>
		static AudioSource[] Sources(string clip)
		{
			return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.clip != null && s.clip.name == clip && s.volume > 0f).ToArray();
		}

		static int Count(Harness h, string text) { return h.Find(text).Count; }

		static GameObject Named(string name) { return G.level.GetNamedObject(name, true); }

		[Fact]
		public void TitleSkipsSplashesDrawsLettersAndPlayGoesToLevelOneOrLevelSelect()
		{
			// The same script drives both runs. Only one "[host] click" line may appear, so one of
			// the two Play clicks must find its button.
			const string input = "0.8 click Play\n1 press Return\n2 click SkipSplashScreen\n6.5 click Play";
			Harness h = new Harness("Title").Input(input).Run(6.4f);
			Assert.True(h.Has("[log] GPGS authenticating"));
			Assert.True(Count(h, "[sound] start title_letter") >= 4);
			Assert.Contains(h.Status, l => l.Contains("scene=Title") && !l.Contains("lines=0"));
			Assert.True(Object.FindObjectOfType<TitleController>().versionText.color.a > 0f);
			h.Run(3.1f);
			Assert.Equal("[host] click Play: no such button", Assert.Single(h.Find("[host] click")));
			Assert.True(h.Has("[text] IntroText: - I -\nThe Dark"));

			// With level 7 unlocked, Play goes to Level Select in the light world, aimed at
			// unlocked light level 2.
			h = new Harness("Title", save: SaveWith("{\"unlocked_level\": 7, \"unlocked_light_level\": 2}")).Input(input).Run(9.5f);
			Assert.True(h.Has("[scene] LevelSelect"));
			Assert.Equal(WorldType.Lightworld, GameModel.instance.CurrentWorldType);
			Assert.Equal(2, Select.SceneModel.toLevel);
		}

		[Fact]
		public void PlayLevelShowsIntroStartsMusicBuildsFilteredLevelAndCameraFollows()
		{
			Harness h = new Harness("Game", 2).Input(SkipIntro + "1.5 down D").Run(0.5f);
			Assert.True(h.Has("[text] IntroText: - III -\nEchoes"));
			// The pause button is hidden during the intro at 0.5 s and is shown by 4 s.
			Assert.False(G.pauseButton.activeSelf);
			h.Run(1);
			float walkerY = Named("walker").transform.position.y;
			h.Run(2.5f);
			Assert.True(h.Has("[sound] start music_game"));
			Assert.True(h.Has("[sound] start moving_object"));
			Assert.True(G.pauseButton.activeSelf);
			Assert.NotNull(Named("pillar"));
			Assert.NotNull(Named("dark_block"));
			Assert.NotNull(Named("puddle"));
			// The dark world drops replay_drip and light_nme. The light-world test checks the
			// reverse: light_nme is kept and dark_block is dropped.
			Assert.Null(Named("replay_drip"));
			Assert.Null(Named("light_nme"));
			Assert.NotEqual(walkerY, Named("walker").transform.position.y);
			Assert.True(PlayerAt.x > 30f);
			// The camera keeps the player within 2 units horizontally.
			Assert.InRange(G.gameCamera.transform.position.x, PlayerAt.x - 2f, PlayerAt.x + 2f);
		}

		[Fact]
		public void PlayerWalksSneaksTapsThrowsAndFollowsTouch()
		{
			Harness h = new Harness("Game", 2).Input(SkipIntro + "1.5 down D\n3.5 down LeftShift\n4.4 up LeftShift\n4.5 up D\n5 down Space\n6.2 up Space\n7 press Space\n8 press Z\n10 mouse down 1000 360\n11 mouse up").Run(3.5f);
			Vector3 walked = PlayerAt;
			Assert.InRange(walked.x, 36f, 44f);
			Assert.Equal(2, G.player.rockCount);
			Assert.NotEmpty(Object.FindObjectsOfType(typeof(FootprintController)));
			Assert.NotEmpty(G.level.activeSoundWaves);
			Assert.Contains(Sources("step_left").Concat(Sources("step_right")), s => s.volume > 0.9f);
			// From 3.5 s to 4.4 s, with LeftShift held, the player covers only 3 to 6 units and
			// the steps are quieter.
			h.Run(0.9f);
			Assert.InRange(PlayerAt.x - walked.x, 3f, 6f);
			Assert.Contains("sneaking", h.Status.Last());
			Assert.Contains(Sources("step_left").Concat(Sources("step_right")), s => s.volume < 0.5f);
			// At 6.25 s. Space was held from 5 s to 6.2 s, and this long hold gives a loud tap.
			h.Run(1.85f);
			Assert.True(Sources("tap").Max(s => s.volume) > 0.9f);
			// At 7.1 s. The short press at 7 s gives a quieter tap than the long hold.
			h.Run(0.85f);
			Assert.True(Sources("tap").Max(s => s.volume) < 0.6f);
			// At 9 s. Z at 8 s has thrown one of the two rocks.
			h.Run(1.9f);
			Assert.Equal(1, G.player.rockCount);
			Assert.True(h.Has("[sound] start rock_land"));
			// The mouse is held at x 1000 from 10 s to 11 s. That is right of centre on the
			// default 1280-wide screen, so the player follows to the right.
			float x = PlayerAt.x;
			h.Run(2);
			Assert.True(PlayerAt.x > x + 5f);
		}

		[Fact]
		public void SoundWavesTravelBounceFadeAndTakeTheExitsLook()
		{
			Harness h = new Harness("Game", 0).Input(SkipIntro + "2 press Return").Run(2.8f);
			LevelBuilder level = G.level;
			Assert.NotEmpty(level.activeSoundWaves);
			Assert.All(level.activeSoundWaves, w =>
			{
				// Every wave moves at soundSpeed, to two decimal places, whichever way it points.
				Assert.Equal(level.renderOptions.soundSpeed, w.velocity.magnitude, 2);
				Assert.InRange(w.position.x, 0f, 100f);
				Assert.InRange(w.position.y, -60f, 0f);
			});
			// A negative dot product means the wave is heading back toward the player, so it has
			// bounced.
			Assert.Contains(level.activeSoundWaves, w => Vector2.Dot(w.velocity, w.position - (Vector2)PlayerAt) < 0f);
			Assert.True(level.soundRenderManager.LineCount > 0);
			// At 3.9 s the waves have reached the exit. Its lines take the exit colour, faded
			// below 160 of 255 alpha.
			h.Run(1.1f);
			Color32 exit = level.renderOptions.exitLineColor;
			Rect rect = level.exitPoints[0].rect;
			var inExit = Object.FindObjectsOfType(typeof(LineBatchRenderer)).Cast<LineBatchRenderer>().SelectMany(b =>
			{
				Mesh mesh = b.GetComponent<MeshFilter>().sharedMesh;
				return mesh.vertices.Zip(mesh.colors32, (v, c) => (v, c));
			}).Where(p => !p.v.Equals(Vector3.zero) && rect.Contains(p.v)).ToList();
			Assert.Contains(inExit, p => p.c.r == exit.r && p.c.g == exit.g && p.c.b == exit.b);
			Assert.All(inExit, p => Assert.True(p.c.a < 160));
			// By 5.9 s every wave has faded out.
			h.Run(2);
			Assert.Empty(level.activeSoundWaves);
		}

		[Fact]
		public void EnemyHearsATapComesAndKills()
		{
			Harness h = new Harness("Game", 1).Input(SkipIntro + "1.5 down Space\n2.7 up Space").Run(9);
			Enemy hunter = Named("nme1").GetComponent<Enemy>(), sleeper = Named("sleeper").GetComponent<Enemy>();
			Assert.True(hunter.isEngaged);
			// The tap (Space held from 1.5 s to 2.7 s) has drawn nme1 to the left of x 145 by 9 s.
			Assert.True(hunter.transform.position.x < 145f);
			h.Run(10);
			Assert.True(G.player.isDead);
			Assert.True(Vector2.Distance(hunter.transform.position, PlayerAt) < 4f);
			// The sleeper never leaves (150, -64). Only nme1 answers the tap.
			Assert.Equal(new Vector3(150f, -64f, 0f), sleeper.transform.position);
			Assert.True(h.Has("[sound] start monster"));
			Assert.True(h.Has("[sound] start death"));
		}

		[Fact]
		public void TrapKillsAndTheLevelReloadsAsARetry()
		{
			Harness h = new Harness("Game", 1).Input(SkipIntro + "1.5 down D").Run(6);
			Assert.True(G.player.isDead);
			Assert.InRange(PlayerAt.x, 59f, 62f);
			Assert.True(h.Has("[sound] start death"));
			// At 9 s the level has loaded a second time, but the intro was shown only once, so a
			// retry skips it.
			h.Run(3);
			Assert.Equal(2, Count(h, "[scene] Game"));
			Assert.Equal(1, Count(h, "[text] IntroText"));
			GameSceneModel model = (GameSceneModel)GameModel.instance.sceneModel;
			Assert.True(model.isRetry);
			Assert.Equal(1, model.retryAttempt);
			Color flash = G.screenFlasher.sprite.color;
			// The flash is red: strong red, little green, and still visible.
			Assert.True(flash.a > 0.2f && flash.r > 0.5f && flash.g < 0.2f);
			Assert.False(G.player.isDead);
		}

		[Fact]
		public void ExitWinsSavesProgressAndLoadsTheNextLevel()
		{
			Harness h = new Harness("Game", 0).Input(SkipIntro + "1.5 down D").Run(8);
			Assert.True(G.hasWon);
			Assert.True(h.Has("[sound] start level_end"));
			h.Run(6);
			Assert.Contains("\"unlocked_level\":1", Saved(h));
			// One of the seven dark levels is beaten, so 100 / 7 ≈ 14.286 percent, compared to
			// three decimals.
			Assert.Equal(100.0 / 7, Social.ReportedProgress["beat_all_darkworld_levels"], 3);
			Assert.True(h.Has("[text] IntroText: - II -\nSwitches"));
		}

		[Fact]
		public void TreasureIsStarredSavedHintedAndReported()
		{
			Harness h = new Harness("Game", 1).Input(SkipIntro + "1.5 down S\n3 up S\n3 down D\n12 up D\n12 down S\n13 up S").Run(13.5f);
			Assert.True(G.player.collectedTreasure);
			Assert.True(h.Has("[sound] start treasure"));
			Assert.True(h.Has("[text] TutorialText: Treasure found: 1 of 1"));
			Assert.Contains("\"starred_levels\":{\"1\":true}", Saved(h));
			Assert.True(GameModel.instance.HasStarredLevel(1));
			// One of five treasures gives 20 percent.
			Assert.Equal(20.0, Social.ReportedProgress["collect_5_treasures"], 3);
		}

		[Fact]
		public void LevelObjectsRespondOnTheWayThroughEchoes()
		{
			Harness h = new Harness("Game", 2).Input(SkipIntro + "1.5 down D\n16.8 up D\n16.8 down S\n17.6 up S\n17.8 down Space\n19 up Space\n20 down D").Run(14.3f);
			// Sampled every 0.05 s from 14.3 s to 15.3 s. The largest gap between camera height
			// and player height shows the shake.
			float shake = 0f;
			for (int i = 0; i < 20; i++)
			{
				h.Run(0.05f);
				shake = Mathf.Max(shake, Mathf.Abs(G.gameCamera.transform.position.y - PlayerAt.y));
			}
			Assert.True(shake > 0.2f);
			h.Run(1.5f);
			Assert.True(h.Has("[sound] start step_gravel"));
			Assert.True(h.Has("[sound] start switch_metal"));
			Assert.True(h.Has("[sound] start thump"));
			Assert.True(h.Has("[sound] start click"));
			Assert.False(Named("door3").GetComponent<Collider2D>().enabled);
			// There is no alarm at 16.8 s. By 19.8 s, after Space was held from 17.8 s to 19 s,
			// there is one.
			Assert.False(h.Has("[sound] start alarm"));
			h.Run(3);
			Assert.True(h.Has("[sound] start alarm"));
			// At 23.8 s the level has been finished.
			h.Run(4);
			Assert.True(h.Has("[sound] start level_end"));
		}

		[Fact]
		public void ScriptedLevelsRunTheirControllers()
		{
			// GridMaze: the trigger wakes a big enemy that then walks to its end marker.
			Harness h = new Harness("Game", 3).Input(SkipIntro + "1.5 down D\n8 up D").Run(8);
			Enemy big = ((GridMazeLevelController)G.levelController).nme;
			Assert.True(big.IsActive);
			Vector3 start = big.transform.position;
			h.Run(6);
			Assert.True(Vector2.Distance(big.transform.position, start) > 5f);

			// Follower: the follower keeps up with the player.
			h = new Harness("Game", 4).Input(SkipIntro + "1.5 down D").Run(1.5f);
			float followerX = Named("follower").transform.position.x;
			h.Run(4);
			// Four seconds of D take the follower more than 20 units.
			Assert.True(Named("follower").transform.position.x > followerX + 20f);

			// Big guy encounter: its own music; the trigger wakes the big enemy, which walks its waypoints.
			// Stepping out and back in wakes it only once: it does not fade out again.
			h = new Harness("Game", 5).Input(SkipIntro + "1.5 down D\n5 up D\n5.5 down A\n6 up A\n6 down D\n6.5 up D").Run(5);
			Enemy nme = ((BigGuyEncounterLevelController)G.levelController).nme;
			Assert.True(h.Has("[sound] start music_tension"));
			Assert.True(nme.IsActive);
			h.Run(1);
			// The lowest alpha from 6 s to 7 s, just after the player steps back in at 6 s.
			float alpha = 1f;
			for (int i = 0; i < 20; i++)
			{
				h.Run(0.05f);
				alpha = Mathf.Min(alpha, nme.gameObject.GetRenderables()[0].Alpha);
			}
			Assert.True(alpha > 0.5f);
			h.Run(2);
			Assert.True(nme.transform.position.y < -20f);

			// Finale: the light opens (once, though the player steps back into it), time slows down, and the
			// game ends in the credits.
			h = new Harness("Game", 6).Input(SkipIntro + "1.5 down D\n26 up D\n26 down A\n27 up A\n27 down D").Run(38);
			// At 38 s there has been one nature sound, though A and D took the player out and back
			// in between 26 s and 27 s.
			Assert.Equal(1, Count(h, "[sound] start nature"));
			Assert.True(Time.timeScale < 1f);
			// At 60 s the slowed finale has ended in the credits.
			h.Run(22);
			Assert.True(h.Has("[scene] Credits"));
		}

		[Fact]
		public void PauseStopsTimeAndSoundsThenResumeRestartAndExit()
		{
			Harness h = new Harness("Game", 2).Input(SkipIntro + "2 press Escape\n2.5 down D\n3.3 click OnPressResume\n4.5 up D\n5 click OnPressPause\n5.6 click OnPressRestart\n9 press Escape\n9.6 press Escape").Run(3.2f);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(G.pauseMenu.activeSelf);
			// D has been held since 2.5 s, but with time scale 0 the player stays at x 16, to one
			// decimal place.
			Assert.Equal(16f, PlayerAt.x, 1);
			Assert.NotEmpty(Sources("moving_object"));
			Assert.All(Sources("moving_object"), s => Assert.False(s.isPlaying));
			Assert.True(SoundKit.instance.backgroundSound.audioSource.volume < 0.5f);
			h.Run(1);
			Assert.Equal(1f, Time.timeScale);
			// After Resume at 3.3 s, the D still held from 2.5 s walks the player.
			Assert.True(PlayerAt.x > 20f);
			Assert.Contains(Sources("moving_object"), s => s.isPlaying);
			h.Run(4);
			// Restart at 5.6 s reloads the level without a second intro.
			Assert.Equal(2, Count(h, "[scene] Game"));
			Assert.Equal(1, Count(h, "[text] IntroText"));
			// The Escapes at 9 s and 9.6 s end in Level Select.
			h.Run(4);
			Assert.True(h.Has("[scene] LevelSelect"));
			Assert.Equal(LevelSelectMode.ExitFromLevel, Select.SceneModel.mode);
		}

		[Fact]
		public void LevelSelectShowsBoxesSlidesScrollsSelectsAndStartsALevel()
		{
			Harness h = new Harness("LevelSelect", save: SaveWith("{\"unlocked_level\": 2, \"starred_levels\": {\"0\": true}}"))
				.Input("3 mouse down 640 360\n3.1 mouse move 340 360\n3.2 mouse move 40 360\n3.3 mouse up\n6 press RightArrow\n6.5 press RightArrow\n7 press RightArrow\n8 press Return").Run(0.1f);
			// At 0.1 s the camera is still far left and slides in.
			Assert.True(Select.mainCamera.transform.position.x < -100f);
			h.Run(2.8f);
			Assert.InRange(Select.mainCamera.transform.position.x, -1f, 1f);
			LevelBox[] boxes = Select.levelBoxes.ToArray();
			Assert.Equal(5, boxes.Length);
			Assert.True(boxes[0].starredObject.activeSelf);
			// With unlocked_level 2, boxes 0 to 2 are open. Box 3 is locked with its name hidden,
			// and box 4 is not shown at all.
			Assert.False(boxes[1].starredObject.activeSelf || boxes[1].lockedObject.activeSelf || boxes[2].lockedObject.activeSelf);
			Assert.True(boxes[3].lockedObject.activeSelf);
			Assert.False(boxes[3].nameText.gameObject.activeSelf);
			Assert.False(boxes[4].gameObject.activeSelf);
			h.Run(2);
			// After the swipe from x 640 to x 40. The upper bound leaves room for a float error
			// just above 300.
			Assert.InRange(Select.mainCamera.transform.position.x, 100f, 300.01f);
			h.Run(2.5f);
			// After three RightArrow presses the selection is 2, the last box that is not locked.
			Assert.Equal(2, Select.inputHelper.selectedLevelIndex);
			h.Run(3);
			// Level index 2 is shown as III, as in the level-2 game tests.
			Assert.True(h.Has("[text] IntroText: - III -\nEchoes"));

			h = new Harness("LevelSelect").Input("3 click OnClickQuit").Run(4);
			Assert.True(h.Has("[quit]"));
		}

		[Fact]
		public void OptionsPanelLinksSignInAchievementsAndCredits()
		{
			Harness h = new Harness("LevelSelect").Input("2.5 click OnClickOptions\n3.2 click OnClickMoreGames\n3.3 click OnClickGameURL\n3.4 click OnClickDRAVELIO\n3.5 click OnClickAchievements\n3.7 click ClickSignIn\n3.8 click OnClickAchievements\n3.9 click OptionsBack\n4.7 click OnClickOptions\n5.4 click OnClickCredits").Run(3.6f);
			Assert.True(h.Has("[text] SignInText: Sign in"));
			Assert.True(h.Has("[url] " + OptionsController.moreGamesLinkApple));
			Assert.True(h.Has("[url] " + OptionsController.gameLink));
			Assert.True(h.Has("[url] " + OptionsController.rac7Link));
			// The 3.5 s click came while signed out, so no achievements UI has been shown yet.
			Assert.Equal(0, Social.AchievementsUIShown);
			// This is set after the run stops at 3.6 s, so only the sign-in click at 3.7 s
			// succeeds.
			Social.SetSignInSucceeds(true);
			h.Run(0.3f);
			Assert.True(h.Has("[text] SignInText: Sign out"));
			Assert.False(GameModel.instance.SignedOut);
			Assert.Equal(1, Social.AchievementsUIShown);
			h.Run(0.7f);
			Assert.False(Select.options.gameObject.activeSelf);
			h.Run(2.5f);
			Assert.True(h.Has("[scene] Credits"));
		}

		[Fact]
		public void CreditsSpeedUpGoBackAndOpenTheLightWorldAfterTheLastLevel()
		{
			Harness h = new Harness("Credits").Input("1 mouse down 640 360\n2.5 mouse up\n3.5 click OnClickAudioCredits\n4 press Escape").Run(2);
			// Holding the mouse from 1 s to 2.5 s doubles the speed, and releasing it brings the
			// speed back to 1.
			Assert.Equal(2f, Time.timeScale);
			Assert.True(Object.FindObjectOfType<CreditsController>().backButton.activeSelf);
			h.Run(1);
			Assert.Equal(1f, Time.timeScale);
			h.Run(1.5f);
			Assert.True(h.Has("[url] http://www.audio.example"));
			Assert.True(h.Has("[scene] LevelSelect"));

			// Going back while the mouse is held leaves Level Select at normal speed.
			h = new Harness("Credits").Input("1 mouse down 640 360\n2 click OnClickBack").Run(2.5f);
			Assert.True(h.Has("[scene] LevelSelect"));
			Assert.Equal(1f, Time.timeScale);

			h = new Harness("Credits", save: SaveWith("{\"unlocked_level\": 7}"));
			// Called before any frame has run. With true, credits show no back button and end in
			// the light-world unlock.
			GameModel.instance.GotoCredits(true);
			h.Run(1);
			Assert.False(Object.FindObjectOfType<CreditsController>().backButton.activeSelf);
			h.Run(21);
			Assert.Equal(LevelSelectMode.LightWorldUnlock, Select.SceneModel.mode);
			// The world switches only later: still dark at 22 s and light by 31 s.
			Assert.Equal(WorldType.Darkworld, GameModel.instance.CurrentWorldType);
			h.Run(9);
			Assert.Equal(WorldType.Lightworld, GameModel.instance.CurrentWorldType);
		}

		[Fact]
		public void SaveFileFallsBackToTheOldNameIsStampedAndMergesTheCloud()
		{
			Harness h = new Harness("Title", save: SaveWith("{\"unlocked_level\": 2}", GameModel.PROFILE_OLD_FILENAME)).Run(0.1f);
			Assert.True(h.Has("[warning] Using old save file"));
			byte[] file = File.ReadAllBytes(Path.Combine(h.Options.Save, GameModel.PROFILE_FILENAME));
			// The wrapped file starts with the PNG signature bytes.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, file.Take(4));
			Assert.Contains("\"unlocked_level\":2", Saved(h));
			Assert.Contains("\"VERSION\":1", Saved(h));

			h = new Harness("LevelSelect", save: SaveWith("{\"unlocked_level\": 1, \"starred_levels\": {}}"));
			InMemorySavedGameClient cloud = (InMemorySavedGameClient)PlayGamesPlatform.Instance.SavedGame;
			// Locally level 1 is unlocked with no stars. The cloud has level 3 with level 1
			// starred. The merged save keeps both the 3 and the star.
			cloud.metadata = new SavedGameMetadata { Filename = "darkecho_save.png" };
			cloud.data = UserProfileWrapper.Wrap("{\"unlocked_level\": 3, \"starred_levels\": {\"1\": true}}");
			// This must be set before the first sign-in click at 3.2 s. The clicks go in at 3.2 s,
			// out at 3.6 s, and in again at 3.8 s.
			Social.SetSignInSucceeds(true);
			h.Input("2.5 click OnClickOptions\n3.2 click ClickSignIn\n3.6 click ClickSignIn\n3.8 click ClickSignIn").Run(3.5f);
			Assert.Contains("\"unlocked_level\":3", Saved(h));
			Assert.Contains("\"starred_levels\":{\"1\":true}", Saved(h));
			// The merged result is written back to the cloud as well.
			Assert.Contains("\"unlocked_level\":3", UserProfileWrapper.Unwrap(cloud.data).Replace(" ", ""));
			// Signing out and in again reads the same numbers back: nothing to merge.
			h.Run(0.5f);
			Assert.Equal(2, Count(h, "GPGS read success"));
			Assert.Equal(1, Count(h, "Successfully merged progress"));
		}

		[Fact]
		public void TextsFollowTheSystemLanguage()
		{
			Harness h = new Harness("Game", 0, language: SystemLanguage.French).Run(0.1f);
			Assert.True(h.Has("[text] IntroText: - I -\nLe Noir"));
		}

		[Fact]
		public void MenusFollowGamepadAndKeyboardAndTheGamepadMovesThePlayer()
		{
			Harness h = new Harness("LevelSelect", save: SaveWith("{\"unlocked_level\": 5}"), joysticks: "Cyborg Force Rumble Pad")
				.Input("3 down Joystick1Button7\n3.9 up Joystick1Button7\n4.5 press UpArrow\n5 press Return").Run(1);
			// The device is found under a fuller name than the joystick name given to the host.
			Assert.Contains(InputManager.Devices, d => d.Name == "Saitek PLC Cyborg Force Rumble Pad");
			Assert.Equal(UISelectionManager.ControlType.Gamepad, UISelectionManager.Instance.CurrentControlType);
			h.Run(3);
			Assert.Equal(3, Select.inputHelper.selectedLevelIndex);
			h.Run(0.8f);
			// UpArrow at 4.5 s switches back to keyboard control and moves the selection up to the
			// Back button.
			Assert.Equal(UISelectionManager.ControlType.Keyboard, UISelectionManager.Instance.CurrentControlType);
			UISelection back = UISelectionManager.Instance.CurrentSelection;
			Assert.Equal("OnClickBack", back.name);
			Assert.True(back.GetComponent<FlashIfSelected>().enabled);
			// Return on Back at 5 s leads to the title.
			h.Run(2.5f);
			Assert.True(h.Has("[scene] Title"));

			h = new Harness("Game", 0, joysticks: "SideWinder Game Pad Pro USB version 1.0").Input(SkipIntro + "1.5 axis Joystick1Analog0 1").Run(3);
			// Analog axis 0 held at 1 from 1.5 s walks the player right, as D does.
			Assert.True(PlayerAt.x > 25f);
		}

		[Fact]
		public void LightWorldInvertsColoursSwapsObjectsAndKeepsItsOwnProgress()
		{
			string save = SaveWith("{\"unlocked_level\": 7}");
			Harness h = new Harness("Game", 2, WorldType.Lightworld, save: save).Input(SkipIntro).Run(1.5f);
			// A fresh SoundRenderOptions serves as the dark colours. In the light world each
			// channel is 1 minus the dark one, so 0.2 becomes 0.8.
			Color dark = new GameObject("Dark").AddComponent<SoundRenderOptions>().exitLineColor, light = G.renderOptions.exitLineColor;
			Assert.Equal(new[] { 1f - dark.r, 1f - dark.g, 1f - dark.b }, new[] { light.r, light.g, light.b });
			Assert.NotNull(Named("light_nme"));
			Assert.Null(Named("dark_block"));
			Assert.Equal(Color.cyan, Named("light_nme").GetComponent<Enemy>().waveColor);

			h = new Harness("Game", 0, WorldType.Lightworld, save: save).Input(SkipIntro + "1.5 down D").Run(14);
			// Light-world progress has its own key, and the dark unlock of 7 is left as it was.
			Assert.Contains("\"unlocked_light_level\":1", Saved(h));
			Assert.Contains("\"unlocked_level\":7", Saved(h));
			Assert.True(h.Has("[text] IntroText: - II -"));
			Assert.Equal(WorldType.Lightworld, ((GameSceneModel)GameModel.instance.sceneModel).worldType);
		}
	}
}
