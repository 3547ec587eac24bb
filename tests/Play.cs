using System;
using System.IO;
using System.Linq;
using MazeHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Starts the game through the host with a fresh prefs file and types commands, as a player would.</summary>
	public sealed class Play : IDisposable
	{
		readonly StringWriter _out = new StringWriter();
		readonly string _prefs = Path.GetTempFileName();
		public readonly Game Game;

		public Play(string prefs = "", params string[] args)
		{
			// Prefs are passed as space-separated key=value pairs and written one per line, so a
			// value cannot contain a space.
			File.WriteAllText(_prefs, prefs.Replace(' ', '\n'));
			// A fixed seed makes every random choice repeat from run to run, so the printed output
			// can be compared exactly.
			UnityEngine.Random._random = new System.Random(1);
			// The prefs option is appended after the caller's arguments, so every game reads this
			// test's own temporary file.
			Game = new Game(args.Concat(new[] { "--prefs", _prefs }).ToArray(), _out);
		}

		/// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
		public string Do(params string[] commands)
		{
			// The output length is taken first so that only the text printed by these commands is
			// returned.
			int start = _out.GetStringBuilder().Length;
			foreach (string command in commands) Game.Command(command);
			return _out.ToString().Substring(start);
		}

		public string Screen() { return Do("screen"); }
		public string Prefs() { return Do("prefs"); }
		public string All { get { return _out.ToString(); } }

		/// <summary>From the stage select into a stage; with StageLevel above 1 play begins 3.5 s after the maze appears.</summary>
		public string Start(string stage = "1 - 1") { return Do("wait 0.5", "click " + stage, "wait 5"); }

		public static GameObject Find(string name) { return GameObject.Find(name); }
		public static MazeAppScript App { get { return Camera.main.GetComponent<MazeAppScript>(); } }

		/// <summary>The enemies of the scene with the given script.</summary>
		public static GameObject[] Enemies<T>() where T : class
		{
			return GameObject.FindGameObjectsWithTag("sphere").Where(e => e.GetComponent<T>() != null).ToArray();
		}

		public static void ClearEnemies() { foreach (GameObject e in GameObject.FindGameObjectsWithTag("sphere")) UnityEngine.Object.Destroy(e); }

		/// <summary>Puts an object against Unity-chan, as if it had run into her.</summary>
		public static void OntoUnitychan(GameObject o) { o.transform.position = Find("unitychan").transform.position + new Vector3(0.5f, 0, 0); }

		public string PrefsFile { get { return File.ReadAllText(_prefs); } }

		/// <summary>No script may have failed meanwhile (the engine prints such errors and plays on, as Unity does).</summary>
		public void Dispose()
		{
			// The file is deleted before the assertion, so it is removed even when the assertion
			// throws.
			File.Delete(_prefs);
			Assert.DoesNotContain("error:", All);
		}
	}
}
