/*
 * Drives the title, exit prompt, level list and market through the in-process Runner and checks
 * the printed lines; one test instead runs the built example.dll twice as a separate dotnet
 * process over a prefs file in a temp folder, to show that money and the mute setting survive a
 * restart.
 */
using System.Diagnostics;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		[Fact]
		public void TitleOpensLevelsMarketHelpAndTogglesSound()
		{
			Runner game = Play.Start();
			string help = game.Do("tap 475 34");
			Assert.Contains("tip0 @ 0,0 800x480", help);
			Assert.DoesNotContain("startButton", help);
			Assert.Contains("startButton", game.Do("tap 400 240"));
			// 530,34 mutes, and the second tap, which unmutes, prints no sound line.
			Assert.Contains("soundButtonOff", game.Do("tap 530 34"));
			Assert.DoesNotContain("> sound", game.Do("tap 530 34"));
			Assert.Contains("> load Market", game.Do("tap 160 430"));
			Assert.Contains("> load Start", game.Do("tap 100 420"));
			Assert.Contains("> load Levels", game.Do("tap 600 400"));
		}

		[Fact]
		public void ExitPromptCancelsOrFlushesAndQuits()
		{
			Runner game = Play.Start();
			string prompt = game.Do("key back");
			Assert.Contains("exitPrompt", prompt);
			Assert.Contains("> java com.game.LoadLibraries.ShowInterstitialUnity", prompt);
			Assert.DoesNotContain("> load", game.Do("tap 600 400"));
			Assert.DoesNotContain("exitPrompt", game.Do("tap 331 276"));
			// Muting is kept out of the prefs file until the confirm at 450,275 quits, prints quit
			// last and stores sound_muted as 1.
			game.Do("tap 530 34", "tap 760 34");
			Assert.False(PlayerPrefs.HasKey("sound_muted"));
			Assert.EndsWith("quit\n", game.Do("tap 450 275"));
			Assert.True(game.Quit);
			Assert.Equal(1, PlayerPrefs.GetInt("sound_muted"));
		}

		[Fact]
		public void LevelSelectLocksPagesAndStarts()
		{
			Runner game = Play.Start();
			// Eleven level buttons show a lock; the second level and both page arrows at 30,240
			// and 760,240 answer with the locked sound.
			Assert.Equal(11, game.Do("tap 600 400").Count("lockedIcon"));
			Assert.Contains("> sound lockedSound", game.Do("tap 335 132"));
			Assert.Contains("> sound lockedSound", game.Do("tap 30 240"));
			Assert.Contains("> sound lockedSound", game.Do("tap 760 240"));
			Assert.Contains("> load Start", game.Do("key back"));
			game.Do("tap 600 400", "tap 720 420");
			Assert.Contains("> load Levels", game.Do("tap 100 420"));
			string start = game.Do("tap 208 130");
			Assert.Contains("> sound tapSound", start);
			Assert.Contains("> load Game", start);
			Assert.Equal(0, Mitato.Prefs.Get("last_scenario", -1));
		}

		[Fact]
		public void MarketBuysByPackCountsDownAndBlinks()
		{
			Runner game = Play.Start(false, "money_saved=520", "grenades=9");
			game.Do("tap 600 400", "tap 720 420");
			// The first buy costs 300: cash 520 shows as 000220 only after the 1.2 s count-down.
			string buy = game.Do("tap 600 410");
			Assert.Contains("> sound buySound", buy);
			Assert.Contains("\"1 / 1\" (market-stock)", buy);
			Assert.DoesNotContain("\"000220\"", buy);
			Assert.Contains("\"000220\" (market-cash)", game.Do("wait 1.2"));
			// Too little money for another: the cash blinks, and taps wait for the blink.
			string poor = game.Do("tap 600 410");
			Assert.Contains("> sound cantBuySound", poor);
			Assert.DoesNotContain("(market-cash)", poor);
			Assert.Contains("(market-cash)", game.Do("wait 0.6"));
			game.Do("wait 3");
			// 750,240 steps to the next item, an ammo stock of 10 / 100 that one buy raises by 20
			// for 50.
			Assert.Contains("\"10 / 100\"", game.Do("tap 750 240"));
			Assert.Contains("\"30 / 100\"", game.Do("tap 600 410", "wait 1.2"));
			// A full shelf blinks the stock.
			Assert.Contains("\"9 / 9\"", game.Do("tap 750 240"));
			string full = game.Do("tap 600 410");
			Assert.Contains("> sound cantBuySound", full);
			Assert.DoesNotContain("(market-stock)", full);
			Assert.Contains("(market-cash)", full);
			Assert.Contains("shotgun.texture", game.Do("wait 3", "tap 750 240"));
			Assert.Contains("> load Levels", game.Do("tap 100 420"));
			// Saved money ends at 520 - 300 - 50 = 170.
			Assert.Equal(170, PlayerPrefs.GetInt("money_saved"));
			Assert.Equal(30, PlayerPrefs.GetInt("ammo_shotgun"));
		}

		[Fact]
		public void ProgressIsKeptAcrossRuns()
		{
			string prefs = Path.Combine(Path.GetTempPath(), "game-tests-runs");
			Directory.CreateDirectory(prefs);
			File.WriteAllText(Path.Combine(prefs, "playerprefs.txt"), "money_saved=400\n");
			Run(prefs, "tap 160 430", "tap 600 410", "wait 1", "tap 100 420", "tap 530 34", "key back", "tap 450 275");
			string second = Run(prefs, "tap 600 400");
			Assert.Contains("\"00100\" (market-cash)", second);
			Assert.Contains("soundButtonOff", second);
			Assert.DoesNotContain("> sound", second);
		}

		static string Run(string folder, params string[] lines)
		{
			// Standard input is written whole and closed so the program sees its end, and all
			// output is read before WaitForExit so a full pipe cannot stall the child.
			var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "example.dll")) {
				WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
			using (Process p = Process.Start(start))
			{
				p.StandardInput.Write(string.Join("\n", lines) + "\n");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}
	}
}
