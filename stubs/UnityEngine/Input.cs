// Stand-in for the UnityEngine scripting API (engine not available): Input, read by the game as in Unity and set by
// the host (keys, joystick buttons, mouse, raw axes, joystick names). Down/up edges are taken once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// This stub defines no phases, while Unity's TouchPhase has Began, Moved, Stationary, Ended
	/// and Canceled.
	/// </summary>
	public enum TouchPhase { }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressedSinceFrame = new HashSet<KeyCode>();
		static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joystickNames = new string[0];

		public static Vector3 mousePosition { get; private set; }

		// ---- host setters ----

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) { held.Add(key); pressedSinceFrame.Add(key); }
			else held.Remove(key);
		}

		public static void SetAxisRaw(string name, float value) { axes[name] = value; }
		public static void SetMouse(Vector3 position) { mousePosition = position; }
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetJoystickNames(string[] names) { joystickNames = names ?? new string[0]; }

		// A key pressed and released between two frames still counts as held for one frame.
		internal static void BeginFrame()
		{
			previousKeys = frameKeys;
			frameKeys = new HashSet<KeyCode>(held);
			frameKeys.UnionWith(pressedSinceFrame);
			pressedSinceFrame.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			pressedSinceFrame.Clear();
			frameKeys = new HashSet<KeyCode>();
			previousKeys = new HashSet<KeyCode>();
			axes.Clear();
			joystickNames = new string[0];
			mousePosition = Vector3.zero;
		}

		// ---- keys ----

		static bool Held(HashSet<KeyCode> keys, KeyCode key)
		{
			if (keys.Contains(key)) return true;
			// JoystickButtonN is button N of any joystick.
			if (key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19)
				for (KeyCode k = KeyCode.Joystick1Button0 + (key - KeyCode.JoystickButton0); k <= KeyCode.Joystick8Button19; k += 20)
					if (keys.Contains(k)) return true;
			return false;
		}

		internal static bool GetKey(KeyCode key) { return Held(frameKeys, key); }
		public static bool GetKeyDown(KeyCode key) { return Held(frameKeys, key) && !Held(previousKeys, key); }
		internal static bool GetKeyUp(KeyCode key) { return !Held(frameKeys, key) && Held(previousKeys, key); }

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode key in frameKeys)
					if (!previousKeys.Contains(key)) return true;
				return false;
			}
		}

		// ---- mouse ----

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// ---- axes ----

		internal static float GetAxisRaw(string axisName)
		{
			float value;
			if (axes.TryGetValue(axisName, out value)) return value;
			if (axisName == "Horizontal") return Direction(KeyCode.A, KeyCode.D, KeyCode.LeftArrow, KeyCode.RightArrow);
			if (axisName == "Vertical") return Direction(KeyCode.S, KeyCode.W, KeyCode.DownArrow, KeyCode.UpArrow);
			// An axis name that the host never set, other than Horizontal or Vertical, gives 0
			// here, while Unity throws because that axis is not set up in the Input Manager.
			return 0f;
		}

		static float Direction(KeyCode negative, KeyCode positive, KeyCode negative2, KeyCode positive2)
		{
			return (GetKey(positive) || GetKey(positive2) ? 1f : 0f) - (GetKey(negative) || GetKey(negative2) ? 1f : 0f);
		}

		internal static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }
	}
}
