using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the example's runner at scene 0 on a prefs file of the test's own, with the game's
	/// statics as a new process has them.
	/// </summary>
	public static class Play
	{
		public static Runner Start(bool cheat = false, string prefs = null)
		{
			PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
			Mitato.Prefs.Clear();
			foreach (var kv in new System.Collections.Generic.Dictionary<string, int>(Parse(prefs)))
				PlayerPrefs.SetInt(kv.Key, kv.Value);
			GameLogic.state = GameLogic.State.None;
			GameLogic.scenario = GameLogic.level = GameLogic.wave = 0;
			GameLogic.cheated = false;
			MoneyManager.Earned = 0;
			return new Runner(cheat);
		}

		static System.Collections.Generic.Dictionary<string, int> Parse(string prefs)
		{
			var result = new System.Collections.Generic.Dictionary<string, int>();
			if (prefs != null)
				foreach (string kv in prefs.Split(' '))
					result[kv.Split('=')[0]] = int.Parse(kv.Split('=')[1]);
			return result;
		}

		/// <summary>
		/// Runs each line; answers what the last one printed.
		/// </summary>
		public static string Do(this Runner runner, params string[] lines)
		{
			string output = "";
			foreach (string line in lines) output = runner.Run(line);
			return output;
		}
	}
}
