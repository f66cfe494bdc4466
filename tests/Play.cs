using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the example's runner at scene 0 on a prefs file of the tests' own, with the game's
	/// statics as a new process has them, and plays through it.
	/// </summary>
	public static class Play
	{
		public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

		/// <summary>
		/// prefs: saved ints such as "money_saved=500".
		/// </summary>
		public static Runner Start(bool cheat = false, params string[] prefs)
		{
			PlayerPrefs.path = PrefsFile;
			Mitato.Prefs.Clear();
			foreach (string kv in prefs) PlayerPrefs.SetInt(kv.Split('=')[0], int.Parse(kv.Split('=')[1]));
			GameLogic.state = GameLogic.State.None;
			GameLogic.scenario = GameLogic.level = GameLogic.wave = 0;
			GameLogic.cheated = false;
			LevelManager.last_scenario = 0;
			MoneyManager.Earned = 0;
			CameraLook.delta = new Vector2(0, 0);
			Reset(typeof(WeaponManager), "_state", WeaponManager.State.None);
			Reset(typeof(PlayerControl), "stepCounter", 0f);
			Random.seed = 0;
			return new Runner(cheat);
		}

		static void Reset(System.Type type, string field, object value)
		{
			type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		}

		/// <summary>
		/// Runs each line; answers all that they printed.
		/// </summary>
		public static string Do(this Runner runner, params string[] lines)
		{
			string output = "";
			foreach (string line in lines) output += runner.Run(line);
			return output;
		}

		/// <summary>
		/// From the title into level 1, its help closed by a tap.
		/// </summary>
		public static Runner StartLevel(params string[] prefs)
		{
			Runner game = Start(false, prefs);
			game.Do("tap 600 400", "tap 208 130", "tap 400 240");
			Assert.Equal("Game", Application.loadedLevelName);
			return game;
		}

		public static List<ZombieFSM> Zombies()
		{
			var result = new List<ZombieFSM>();
			foreach (ZombieFSM z in Object.FindObjectsOfType(typeof(ZombieFSM)))
				if (z.life > 0) result.Add(z);
			return result;
		}

		public static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }

		/// <summary>
		/// Holds the fire button for a second whenever a zombie is near, else waits a second; answers
		/// what came.
		/// </summary>
		public static string Defend(this Runner game, int seconds)
		{
			string output = "";
			for (int s = 0; s < seconds && Application.loadedLevelName == "Game"; s++)
			{
				bool near = Zombies().Exists(z => (z.transform.position - Player.position).magnitude < 8);
				output += near ? game.Do("down 0 700 400", "wait 1", "up 0") : game.Do("wait 1");
			}
			return output;
		}

		/// <summary>
		/// Waits half a second at a time, a minute at most, until the text is printed; answers that
		/// half second's output.
		/// </summary>
		public static string WaitFor(this Runner game, string text)
		{
			for (int i = 0; i < 120; i++)
			{
				string output = game.Run("wait 0.5");
				if (output.Contains(text)) return output;
			}
			return "";
		}

		/// <summary>
		/// How many printed lines hold the text.
		/// </summary>
		public static int Count(this string output, string text)
		{
			return System.Array.FindAll(output.Split('\n'), l => l.Contains(text)).Length;
		}
	}
}
