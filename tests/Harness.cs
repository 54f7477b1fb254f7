// Shared test helper: starts the host as its Program does, feeds input, runs frames and keeps every output line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Harness
	{
		public readonly List<string> Lines = new List<string>();
		public readonly Host.Options Options;

		/// <summary>Starts the host with a fresh temp save folder (or the given one, to keep a save between runs).</summary>
		public Harness(string scene = "Title", int level = 0, WorldType world = WorldType.Darkworld,
			SystemLanguage language = SystemLanguage.English, string save = null, params string[] joysticks)
		{
			Options = new Host.Options
			{
				Scene = scene, Level = level, World = world, Language = language,
				Save = save ?? NewSaveFolder(), Joysticks = joysticks.ToList(),
			};
			PlayerLoop.Output = Lines.Add;
			Host.Game.Start(Options);
		}

		public static string NewSaveFolder()
		{
			return Path.Combine(Path.GetTempPath(), "jobtests-" + Guid.NewGuid().ToString("N"));
		}

		/// <summary>Input script lines `TIME VERB ARGS`, TIME from the host's start.</summary>
		public Harness Input(string script) { Host.Game.Script(script); return this; }

		public Harness Run(float seconds) { Host.Game.Run(seconds); return this; }

		/// <summary>The lines containing the text (all lines when null).</summary>
		public List<string> Find(string text) { return Lines.Where(l => text == null || l.Contains(text)).ToList(); }

		public bool Has(string text) { return Lines.Any(l => l.Contains(text)); }

		/// <summary>The [status] lines.</summary>
		public List<string> Status => Find("[status]");
	}
}
