// The host: does the engine's part for the game's scripts (options, resources, scenes, frame loop, input script,
// status line). Output goes through PlayerLoop.Output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Host
{
	public class Options
	{
		public string Scene = "Title";
		public int Level;
		public WorldType World = WorldType.Darkworld;
		public float Seconds = 60f;
		public string Input;
		public string Save = Path.Combine(Directory.GetCurrentDirectory(), "save");
		public SystemLanguage Language = SystemLanguage.English;
		public List<string> Joysticks = new List<string>();

		public static Options Parse(string[] args)
		{
			Options o = new Options();
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--scene": o.Scene = value; break;
					case "--level": o.Level = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "--world": o.World = value == "light" ? WorldType.Lightworld : value == "dark" ? WorldType.Darkworld : throw new ArgumentException("--world dark|light"); break;
					case "--seconds": o.Seconds = float.Parse(value, CultureInfo.InvariantCulture); break;
					case "--input": o.Input = value; break;
					case "--save": o.Save = value; break;
					case "--language": o.Language = Enum.Parse<SystemLanguage>(value, true); break;
					case "--joystick": o.Joysticks.Add(value); break;
					default: throw new ArgumentException("unknown option " + args[i] + "; options: --scene Title|LevelSelect|Game|Credits --level N --world dark|light --seconds S --input FILE --save DIR --language NAME --joystick NAME");
				}
				i++;
			}
			return o;
		}
	}

	/// <summary>The engine's side for the game: Start, then Script/Feed input and Run frames.</summary>
	public static class Game
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>Simulated seconds since Start (unscaled).</summary>
		public static float Now { get; private set; }

		static List<KeyValuePair<float, string>> script = new List<KeyValuePair<float, string>>();
		static List<KeyCode> releaseAfterFrame = new List<KeyCode>();
		static float nextStatus;

		public static void Start(Options options)
		{
			Now = 0f;
			nextStatus = 1f;
			script.Clear();
			releaseAfterFrame.Clear();
			PlayerLoop.Reset();
			FreshStatics();
			Directory.CreateDirectory(options.Save);
			Application.persistentDataPath = options.Save;
			Application.systemLanguage = options.Language;
			Input.SetJoystickNames(options.Joysticks.ToArray());
			Data.RegisterSounds();
			Prefabs.Build();
			Data.Register(options);
			PlayerLoop.SceneBuilder = Scenes.Build;
			PlayerLoop.LoadScene(options.Scene);
		}

		static Dictionary<FieldInfo, object> initialStatics;

		/// <summary>The game's static state as a new process has it (so Start can be called again, e.g. by tests):
		/// the first call runs every static constructor of the game's types and keeps the values, later calls put
		/// them back. Readonly statics (stateless instances) are left alone.</summary>
		static void FreshStatics()
		{
			if (initialStatics != null)
			{
				foreach (KeyValuePair<FieldInfo, object> field in initialStatics) field.Key.SetValue(null, field.Value);
				return;
			}
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameController).Assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
				}
			}
		}

		/// <summary>Adds input script lines `TIME VERB ARGS` (# comments and blank lines skipped).</summary>
		public static void Script(string text)
		{
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int space = line.IndexOf(' ');
				script.Add(new KeyValuePair<float, string>(float.Parse(line.Substring(0, space), CultureInfo.InvariantCulture), line.Substring(space + 1)));
			}
			script = script.OrderBy(s => s.Key).ToList();
		}

		public static void Run(float seconds)
		{
			float end = Now + seconds;
			while (Now < end - FrameTime * 0.5f && !PlayerLoop.QuitRequested)
			{
				Frame();
			}
		}

		/// <summary>One frame: due script lines, the engine step, one-frame key releases, the status line.</summary>
		public static void Frame()
		{
			while (script.Count > 0 && script[0].Key <= Now + FrameTime * 0.5f)
			{
				Feed(script[0].Value);
				script.RemoveAt(0);
			}
			PlayerLoop.Step(FrameTime);
			Now += FrameTime;
			foreach (KeyCode key in releaseAfterFrame) Input.SetKey(key, false);
			releaseAfterFrame.Clear();
			if (Now >= nextStatus - FrameTime * 0.5f)
			{
				PlayerLoop.Print(Status());
				nextStatus += 1f;
			}
		}

		/// <summary>Applies one input verb now: down KEY, up KEY, press KEY, axis NAME VALUE, mouse down X Y,
		/// mouse move X Y, mouse up, click NAME.</summary>
		public static void Feed(string line)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "down": Input.SetKey(Key(w[1]), true); break;
				case "up": Input.SetKey(Key(w[1]), false); break;
				case "press": Input.SetKey(Key(w[1]), true); releaseAfterFrame.Add(Key(w[1])); break;
				case "axis": Input.SetAxisRaw(w[1], Number(w[2])); break;
				case "mouse":
					if (w.Length > 3) Input.SetMouse(new Vector3(Number(w[2]), Number(w[3]), 0f));
					if (w[1] != "move") Input.SetMouseButton(0, w[1] == "down");
					break;
				case "click": Click(string.Join(" ", w.Skip(1))); break;
				default: throw new ArgumentException("unknown input verb: " + line);
			}
		}

		/// <summary>Taps the tk2dUIItem of the active object of that name, as a finger would.</summary>
		public static bool Click(string name)
		{
			tk2dUIItem item = PlayerLoop.Active<tk2dUIItem>().FirstOrDefault(i => i.name == name);
			if (item != null && item.Tap()) return true;
			PlayerLoop.Print("[host] click " + name + ": " + (item == null ? "no such button" : "takes no input now"));
			return false;
		}

		static KeyCode Key(string name) { return Enum.Parse<KeyCode>(name, true); }

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		public static string Status()
		{
			string s = string.Format(CultureInfo.InvariantCulture, "[status] t={0:0.0} scene={1} timeScale={2:0.##}", Now, Application.loadedLevelName, Time.timeScale);
			GameController game = UnityEngine.Object.FindObjectOfType<GameController>();
			LevelBuilder level = game != null ? game.level : UnityEngine.Object.FindObjectOfType<LevelBuilder>();
			if (game != null && game.player != null)
			{
				PlayerController p = game.player;
				string state = p.isDead ? "dead" : !p.gameObject.activeInHierarchy ? "inactive" : p.isPressingTap ? "tapping" : p.isMoving ? (p.isSneaking ? "sneaking" : "walking") : "idle";
				s += " player=" + Vec(p.transform.position) + " " + state;
			}
			if (level != null)
			{
				s += " waves=" + level.activeSoundWaves.Count + " lines=" + level.soundRenderManager.LineCount;
				foreach (Enemy e in level.enemies)
				{
					if (e == null) continue;
					string state = !e.IsActive ? "inactive" : e.isEngaged ? "engaged" : "idle";
					s += " " + e.name.Replace(' ', '_') + "=" + Vec(e.transform.position) + "/" + state;
				}
			}
			return s;
		}

		static string Vec(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.0},{1:0.0})", v.x, v.y); }
	}

	static class Program
	{
		static int Main(string[] args)
		{
			Options options = Options.Parse(args);
			Game.Start(options);
			if (options.Input != null) Game.Script(File.ReadAllText(options.Input));
			Game.Run(options.Seconds);
			return 0;
		}
	}
}
