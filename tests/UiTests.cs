// Rules of localization, menu selection and key repeat, in the host's Credits and LevelSelect scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiTests
	{
		[Fact]
		public void SystemLanguageWithEnglishFallback()
		{
			new Harness("Credits", language: SystemLanguage.German);
			// A known key without this language is empty; an unknown key shows itself.
			Assert.Equal("", "play_button".Localize());
			Assert.Equal("no_such_key", "no_such_key".Localize());
			Assert.Null(((string)null).Localize());
			// An unsupported language falls back to English, not to the language before.
			LocalizationManager.CurrentLanguage = SystemLanguage.Swedish;
			Assert.Equal("Play", "play_button".Localize());
		}

		[Fact]
		public void CustomFontsFollowTheLanguage()
		{
			Harness h = new Harness("Credits");
			LocalizationManager.CurrentLanguage = SystemLanguage.Russian;
			tk2dFontData russian = LocalizationManager.CustomFont;
			Assert.NotNull(russian);
			Assert.Equal(1f, LocalizationManager.CustomFontScale);
			LocalizationManager.CurrentLanguage = SystemLanguage.Japanese;
			Assert.NotSame(russian, LocalizationManager.CustomFont);
			Assert.Equal(1.15f, LocalizationManager.CustomFontScale);
			// A language without a custom font clears the one loaded before.
			LocalizationManager.CurrentLanguage = SystemLanguage.English;
			Assert.Null(LocalizationManager.CustomFont);
			Assert.Equal(1f, LocalizationManager.CustomFontScale);
			// A font that fails to load leaves none and is logged.
			Resources.Register("KoreanFont data", null);
			LocalizationManager.CurrentLanguage = SystemLanguage.Korean;
			Assert.Null(LocalizationManager.CustomFont);
			Assert.True(h.Has("Failed to load custom font"));
		}

		static UISelection Item(string name)
		{
			return PlayerLoop.Active<UISelection>().First(s => s.name == name);
		}

		[Fact]
		public void NavigationPrefersReturnThenPrimaryThenAlternates()
		{
			Harness h = new Harness("LevelSelect");
			h.Run(0.05f);
			UISelectionManager manager = UISelectionManager.Instance;
			UISelection play = Item("PlayCurrentLevel"), back = Item("OnClickBack"), options = Item("OnClickOptions"), quit = Item("OnClickQuit");

			// Down: the world toggle is hidden until the light world opens, so the alternate is taken.
			manager.Select(play);
			play.Down();
			Assert.Same(quit, manager.CurrentSelection);
			Assert.True(quit.IsSelected && !play.IsSelected);
			// Up: back to where focus came from when that is an alternate, else the primary.
			manager.Select(options);
			options.Down();
			Assert.Same(play, manager.CurrentSelection);
			play.Up();
			Assert.Same(options, manager.CurrentSelection);
			manager.Select(back);
			back.Down();
			play.Up();
			Assert.Same(back, manager.CurrentSelection);
			back.gameObject.SetActive(false);
			manager.Select(play);
			play.Up();
			Assert.Same(options, manager.CurrentSelection);

			// Left has no target but still sends its message to the level selection.
			LevelSelectInputHelper helper = play.GetComponent<LevelSelectInputHelper>();
			helper.selectedLevelIndex = 2;
			play.Left();
			Assert.Equal(1, helper.selectedLevelIndex);

			// Action clicks only while the button's collider takes input.
			quit.collider.enabled = false;
			quit.Action();
			Assert.False(PlayerLoop.QuitRequested);
			quit.collider.enabled = true;
			quit.Action();
			Assert.True(PlayerLoop.QuitRequested);
		}

		[Fact]
		public void ControlTypeFollowsTheDeviceInUse()
		{
			// A gamepad used after the keyboard takes the control back.
			Harness h = new Harness("LevelSelect", joysticks: "Cyborg Force Rumble Pad");
			h.Input("0.1 press Joystick1Button1\n0.3 press Z\n0.5 press Joystick1Button1").Run(0.6f);
			UISelectionManager manager = UISelectionManager.Instance;
			Assert.Equal(UISelectionManager.ControlType.Gamepad, manager.CurrentControlType);
			UISelection play = Item("PlayCurrentLevel"), back = Item("OnClickBack");

			// Touch turns navigation and the highlight off: the stick moves nothing.
			manager.CurrentControlType = UISelectionManager.ControlType.Touch;
			Assert.False(play.IsSelected);
			h.Input("0.7 axis Joystick1Analog1 -1\n0.8 axis Joystick1Analog1 0").Run(0.3f);
			Assert.Same(play, manager.CurrentSelection);
			manager.CurrentControlType = UISelectionManager.ControlType.Gamepad;
			Assert.True(play.IsSelected);
			h.Input("1.1 axis Joystick1Analog1 -1\n1.2 axis Joystick1Analog1 0").Run(0.4f);
			Assert.Same(back, manager.CurrentSelection);
		}

		[Fact]
		public void KeyRepeatFiresAtOnceThenFaster()
		{
			Harness h = new Harness("Credits");
			InputKeyRepeater repeater = new InputKeyRepeater();
			List<float> fired = new List<float>();
			void Frames(float seconds)
			{
				for (int i = 0; i < Math.Round(seconds * 60); i++)
				{
					Host.Game.Frame();
					InputDevice device = InputManager.ActiveDevice;
					repeater.Update(device.DPadLeft, device.LeftStick.Left, device.LeftStick.Y);
					if (repeater.WasPressed) fired.Add(Time.realtimeSinceStartup);
				}
			}
			Frames(0.1f);
			Host.Game.Feed("down A");
			Frames(1.65f);
			float[] expected = { 0f, 0.5f, 0.85f, 1.095f, 1.2665f, 1.38655f, 1.48655f, 1.58655f };
			Assert.Equal(expected.Length, fired.Count);
			for (int i = 0; i < expected.Length; i++) Assert.InRange(fired[i] - fired[0] - expected[i], -0.018f, 0.018f);

			// A new press fires at once at the slow rate again; a diagonal does not count.
			Host.Game.Feed("up A");
			Frames(0.1f);
			fired.Clear();
			Host.Game.Feed("down A");
			Frames(0.6f);
			Assert.Equal(2, fired.Count);
			Host.Game.Feed("down W");
			fired.Clear();
			Frames(1f);
			Assert.Empty(fired);
		}
	}
}
