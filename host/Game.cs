/*
 * Drives the game without a screen from typed commands. The constructor reads option pairs, sets
 * up the screen, language and prefs, registers placeholder art and loads the stage select. Command
 * turns each line into input and frames: wait and swipe run frames at 60 per second, and click
 * leaves a target in GUI.PendingClick until a drawn button takes it. Screen prints the last
 * frame's labels and buttons and where the maze objects stand. Every frame loop stops early once
 * the engine has quit.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace MazeHost
{
	/// <summary>Does the engine's part for the game: starts it at the stage select and runs the player's typed commands.</summary>
	public class Game
	{
		/// <summary>
		/// A button has up to this many seconds, 600 frames, to take a click.
		/// </summary>
		const float ClickTimeout = 10f;

		public Game(string[] args, TextWriter output)
		{
			string lang = "en", screen = "1080x1920", dpi = "480", prefs = "wondermaze-prefs.txt";
			// Options come as name and value pairs; a last name with no value is skipped, and an
			// unknown name throws before the engine is set up.
			for (int i = 0; i + 1 < args.Length; i += 2) {
				switch (args[i]) {
				case "--lang": lang = args[i + 1]; break;
				case "--screen": screen = args[i + 1]; break;
				case "--dpi": dpi = args[i + 1]; break;
				case "--prefs": prefs = args[i + 1]; break;
				default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			// "1080x1920" gives width 1080 and height 1920; a value without an x throws on
			// size[1].
			string[] size = screen.Split('x');
			Engine.Out = output;
			Screen.Start(int.Parse(size[0]), int.Parse(size[1]), float.Parse(dpi, CultureInfo.InvariantCulture));
			Application.systemLanguage = lang == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
			Engine.Reset(prefs);
			Scenes.RegisterArt();
			Engine.SceneBuilder = Scenes.Build;
			Engine.LoadScene("stageSelection");
		}

		public bool HasQuit { get { return Engine.HasQuit; } }

		/// <summary>Runs one typed command.</summary>
		public void Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			// This is the text after the command word, keeping inner spaces: "click  Play game "
			// gives "Play game".
			string rest = line.Trim().Substring(words[0].Length).Trim();
			switch (words[0]) {
			// "wait 1.5" runs round(1.5 * 60) = 90 frames; a bad or missing number only prints an
			// error.
			case "wait": if (HasNumbers(words, 1)) Run(Seconds(words[1])); break;
			// A typed backslash-n becomes a newline, so button texts on two lines can be matched.
			case "click": Click(rest.Replace("\\n", "\n")); break;
			case "key":
				if (rest != "escape") { Engine.Print("unknown key: " + rest); break; }
				Input.Press(KeyCode.Escape);
				Run(1);
				break;
			case "swipe": if (HasNumbers(words, 3)) Swipe(Number(words[1]), Number(words[2]), Seconds(words[3])); break;
			case "rotate":
				ScreenOrientation to = rest == "landscape" ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
				Engine.Print(Screen.Rotate(to) ? "rotated: " + rest : "rotate: not allowed");
				break;
			case "screen": PrintScreen(); break;
			case "prefs":
				foreach (var kv in PlayerPrefs.All) Engine.Print(kv.Key + "=" + kv.Value);
				break;
			case "quit": Application.Quit(); break;
			default: Engine.Print("unknown command: " + words[0]); break;
			}
		}

		/// <summary>Whether the command has this many numbers after its name; else says so.</summary>
		static bool HasNumbers(string[] words, int count)
		{
			float number;
			// The check uses the styles that float.Parse uses by default, so Number cannot fail
			// afterwards on an accepted word; extra words are ignored.
			for (int i = 1; i <= count; i++)
				if (i >= words.Length || !float.TryParse(words[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number)) {
					Engine.Print("bad arguments: " + string.Join(" ", words));
					return false;
				}
			return true;
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		/// <summary>
		/// Seconds become frames, rounded: 0.5 gives 30, and a negative count runs no frames.
		/// </summary>
		static int Seconds(string s) { return (int)Math.Round(Number(s) * 60); }

		static void Run(int frames)
		{
			for (int i = 0; i < frames && !Engine.HasQuit; i++) Engine.Frame();
		}

		/// <summary>Runs frames until a button with this style or text is drawn enabled, and clicks it.</summary>
		static void Click(string target)
		{
			GUI.PendingClick = target;
			// GUI.Draw sets PendingClick to null when a matching enabled button is drawn, and that
			// ends the loop.
			for (int i = 0; i < ClickTimeout * 60 && GUI.PendingClick != null && !Engine.HasQuit; i++) Engine.Frame();
			if (GUI.PendingClick == null) return;
			// Clearing it keeps the stale target from clicking a button drawn by a later command.
			GUI.PendingClick = null;
			Engine.Print("click: no button " + target);
		}

		/// <summary>One finger on the joystick moves by dx, dy pixels over the given frames, then lifts.</summary>
		static void Swipe(float dx, float dy, int frames)
		{
			frames = Math.Max(frames, 2);
			// The touch starts at 0.85 of the width and 0.15 of the height: (918, 288) on
			// 1080x1920.
			Vector2 start = new Vector2(Screen.width * 0.85f, Screen.height * 0.15f);
			for (int i = 0; i <= frames && !Engine.HasQuit; i++) {
				Touch touch = new Touch { fingerId = 0, deltaTime = i == 0 ? 0 : Engine.FrameTime };
				touch.phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
				// The offset reaches dx, dy at frame frames - 1 and holds there for the ending
				// touch; with frames 3 and dx 90 the x offsets are 0, 45, 90, 90.
				touch.position = start + new Vector2(dx, dy) * ((float)Math.Min(i, frames - 1) / (frames - 1));
				Input.touches = new[] { touch };
				Engine.Frame();
			}
			Input.touches = new Touch[0];
		}

		static string Quote(string s) { return "\"" + (s ?? "").Replace("\n", "\\n") + "\""; }

		static void PrintScreen()
		{
			Engine.Print("scene: " + Application.loadedLevelName);
			foreach (GUI.Drawn d in GUI.LastFrame) Engine.Print(string.Format("{0} {1} {2}{3}", d.Kind, d.Style, Quote(d.Text), d.Enabled ? "" : " disabled"));
			foreach (GUIText text in Engine.Active<GUIText>())
				if (text.enabled && text.text != "" && text.color.a > 0) Engine.Print("text " + Quote(text.text));
			GameObject plane = GameObject.Find("Plane");
			Skybox sky = Camera.main != null ? Camera.main.GetComponent<Skybox>() : null;
			if (plane != null && sky != null)
				Engine.Print(string.Format("art: ground {0}, sky {1}", Name(plane.GetComponent<Renderer>().material.mainTexture), Name(sky.material)));
			GameObject unitychan = GameObject.Find("unitychan"), goal = GameObject.Find("goal");
			if (unitychan == null) return;
			Engine.Print(string.Format("unitychan {0} facing {1:0}, goal {2}", unitychan.transform.position, unitychan.transform.eulerAngles.y, goal != null ? goal.transform.position.ToString() : "none"));
			Engine.Print(string.Format("walls {0}, enemies {1}, items {2}", GameObject.FindGameObjectsWithTag("ob_wall").Length,
				GameObject.FindGameObjectsWithTag("sphere").Length, GameObject.FindGameObjectsWithTag("item").Length));
		}

		static string Name(UnityEngine.Object o) { return o != null ? o.name : "none"; }
	}
}
