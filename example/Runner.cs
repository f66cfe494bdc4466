using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Does the engine's part for typed commands: turns them into the frames' touches and keys, runs
	/// the frames, and tells what came of them and what the screen shows.
	/// </summary>
	public class Runner
	{
		// Held fingers: where each is now and where it was on the last frame.
		readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		readonly Dictionary<int, Vector2> last = new Dictionary<int, Vector2>();
		readonly HashSet<int> began = new HashSet<int>();
		// The scene that drew the last frame's screen.
		string drawn;

		public Runner(bool cheat = false, bool debug = false)
		{
			Engine.Reset();
			Scenes.Register(cheat, debug);
			Application.LoadLevel(0);
			Frame(null);
			Frame(null);
		}

		public bool Quit { get { return Engine.quit; } }

		/// <summary>
		/// Runs one command; answers what it printed.
		/// </summary>
		public string Run(string line)
		{
			string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return "";
			Engine.events.Clear();
			switch (a[0] + "/" + a.Length)
			{
			case "tap/3":
				int f = 0;
				while (fingers.ContainsKey(f)) f++;
				Down(f, Num(a[1]), Num(a[2]));
				Up(f);
				break;
			case "down/4": Down((int)Num(a[1]), Num(a[2]), Num(a[3])); break;
			case "move/4": fingers[(int)Num(a[1])] = new Vector2(Num(a[2]), Num(a[3])); Frame(null); break;
			case "up/2": Up((int)Num(a[1])); break;
			case "key/2":
				if (a[1] != "back") return "unknown key: " + a[1] + "\n";
				Frame(KeyCode.Escape);
				Frame(null, KeyCode.Escape);
				break;
			case "wait/2":
				for (int i = (int)Math.Round(Num(a[1]) / Engine.FrameTime); i > 1; i--) Frame(null);
				break;
			default:
				return "commands: tap X Y | down F X Y | move F X Y | up F | key back | wait S\n";
			}
			if (!Quit) Frame(null);
			return Report();
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		void Down(int finger, float x, float y)
		{
			fingers[finger] = new Vector2(x, y);
			began.Add(finger);
			Frame(null);
		}

		void Up(int finger)
		{
			if (!fingers.ContainsKey(finger)) return;
			Frame(null, KeyCode.None, finger);
			fingers.Remove(finger);
			last.Remove(finger);
		}

		// One frame: GUI points (800x480, top left) become the engine's screen points (bottom left).
		void Frame(KeyCode? down, KeyCode up = KeyCode.None, int ended = -1)
		{
			var touches = new List<Touch>();
			foreach (var kv in fingers)
			{
				Vector2 was;
				if (!last.TryGetValue(kv.Key, out was)) was = kv.Value;
				TouchPhase phase = kv.Key == ended ? TouchPhase.Ended : began.Contains(kv.Key) ? TouchPhase.Began
					: (kv.Value - was).sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
				touches.Add(new Touch {
					fingerId = kv.Key, phase = phase, deltaTime = Engine.FrameTime,
					position = new Vector2(kv.Value.x, Screen.height - kv.Value.y),
					deltaPosition = new Vector2(kv.Value.x - was.x, was.y - kv.Value.y)
				});
			}
			foreach (var t in touches) last[t.fingerId] = fingers[t.fingerId];
			began.Clear();
			drawn = Application.loadedLevelName;
			Engine.Frame(touches.ToArray(), down.HasValue ? new[] { down.Value } : new KeyCode[0], new[] { up });
		}

		/// <summary>
		/// The scene loads, sounds and log lines that came, then the screen of the last frame.
		/// </summary>
		public string Report()
		{
			var sb = new StringBuilder();
			foreach (string e in Engine.events) sb.Append("> ").Append(e).Append('\n');
			if (Quit) return sb.Append("quit\n").ToString();
			sb.Append("screen ").Append(drawn).Append(":\n");
			foreach (GuiDraw d in Engine.draws)
			{
				string what = d.text ? "\"" + d.what.Replace("\n", " | ").Replace("\t", "") + "\" (" + d.style + ")" : d.what;
				sb.Append("  ").Append(what).Append(" @ ").Append(d.rect);
				if (d.alpha < 1) sb.Append(" a=").Append(d.alpha.ToString("0.00", CultureInfo.InvariantCulture));
				sb.Append('\n');
			}
			return sb.ToString();
		}
	}
}
