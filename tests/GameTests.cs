/*
 * Plays levels end to end through the Runner, feeding it text commands through Play's helpers (tap
 * x y, down, move and up with a finger number, wait seconds, key back) and asserting on what each
 * step prints: "> sound", "> load" and "> java" events, images as name @ x,y wxh on the 800x480
 * screen, and quoted texts followed by a label in parentheses. Each test begins with Play.Start or
 * Play.StartLevel, which reset the game's statics and prefs, so the tests do not depend on each
 * other's order.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GameTests
	{
		[Fact]
		public void WavesStartAfterTheDelaySpawnUpToTheLimitAndClearTheLevel()
		{
			Runner game = Play.StartLevel();
			// The first wave waits out a start delay: no banner after 1.5 s, the banner by 2.5 s;
			// the 64x64 banner at 368,208 is centred on the screen, since 368 + 32 = 400 and 208 +
			// 32 = 240.
			Assert.DoesNotContain("wave0", game.Do("wait 1.5"));
			string banner = game.Do("wait 1");
			Assert.Contains("> sound startWaveSound", banner);
			Assert.Contains("wave0 @ 368,208 64x64", banner);
			// A wave's zombies come one at a time: one is alive 6 s after the banner and two after
			// 12.
			game.Do("wait 6");
			Assert.Single(Play.Zombies());
			game.Do("wait 6");
			Assert.Equal(2, Play.Zombies().Count);
			string fight = game.Defend(90);
			Assert.Equal(1, fight.Count("> sound startWaveSound"));
			Assert.Contains("> load LevelClear", fight);
			Assert.Equal(5, GameLogic.zombiesKilled);
			// Clearing level index 0 unlocks index 1, saved as 0 under its prefs key; the default
			// of 1 makes a missing key fail the check.
			Assert.False(LevelManager.IsLevelLocked(0, 1));
			Assert.Equal(0, PlayerPrefs.GetInt("scenario_0_level_1_locked", 1));
		}

		[Fact]
		public void ZombiesPatrolPursueSmashAndDie()
		{
			Runner game = Play.StartLevel();
			game.Do("wait 9");
			ZombieFSM first = Play.Zombies()[0];
			Assert.Equal("Zomb_Walk", first.animation.playing);
			game.Do("wait 5");
			Assert.Equal("Zomb_Run", first.animation.playing);
			string shot = game.Do("down 0 700 400", "wait 1", "up 0");
			// One second of held fire at 700,400 lands three hits and one death on the running
			// zombie.
			Assert.Equal(3, shot.Count("> sound Walker.hitSound"));
			Assert.Equal(1, shot.Count("> sound Walker.deadSound"));
			Assert.Equal(1, GameLogic.zombiesKilled);
			string smashed = game.Do("wait 14");
			Assert.Contains("> sound attackedSound", smashed);
			Assert.True(HealthManager.Health < 100);
			Assert.Equal("Zomb_Smash", Play.Zombies()[0].animation.playing);
		}

		[Fact]
		public void JoystickMovesDragLooksAndStepsBobTheWeapon()
		{
			Runner game = Play.StartLevel();
			string pushed = game.Do("down 0 93 402", "move 0 93 372");
			// Tap positions share the space of the printed image positions: the 64x64 knob's
			// corner sits 32 less than the finger on each axis, 93,372 giving 61,340, and release
			// puts it back on the press point 93,402.
			Assert.Contains("joystickImage @ 61,340 64x64", pushed);
			string walked = game.Do("wait 3");
			Assert.Contains("> sound step", walked);
			Assert.True(Play.Player.position.z > 11);
			var weapon = (WeaponBehaviour)Object.FindObjectOfType(typeof(WeaponBehaviour));
			Assert.NotEqual(0f, weapon.transform.localPosition.x);
			Assert.Contains("joystickImage @ 61,370 64x64", game.Do("up 0"));
			Transform eye = Camera.main.transform;
			// A second finger dragged 20 pixels right turns the camera until its forward points
			// mostly along +x.
			game.Do("down 1 400 200", "move 1 420 200", "up 1", "wait 1");
			Assert.True(eye.forward.x > 0.5f);
		}

		[Fact]
		public void WeaponsShootClickChangeSkippingTheUnownedAndRemember()
		{
			Runner game = Play.StartLevel();
			string shot = game.Do("tap 700 400");
			Assert.Contains("> sound Gun.fireSound", shot);
			Assert.Contains("\"0099\" (bullets)", game.Do("wait 0.5"));
			// The button at 450,430 changes to weapon index 2, skipping the unowned shotgun, shows
			// the Blade images and saves 2 as the last weapon used.
			string blade = game.Do("tap 450 430", "wait 0.7");
			Assert.Contains("> sound changeWeaponSound", blade);
			Assert.Contains("Blade.bullet", blade);
			Assert.Contains("bulletInfinity", blade);
			Assert.Equal(2, Mitato.Prefs.Get("last_weapon_used_index", 0));
			game.Do("tap 350 430", "wait 0.7");
			Mitato.Prefs.Set("ammo_gun", 0);
			Assert.Contains("> sound Gun.cantFireSound", game.Do("tap 700 400"));
			// The blade is the weapon left last: it comes back in the next game, and cuts close.
			game.Do("wait 0.5", "tap 450 430", "wait 1", "tap 760 30", "tap 400 380", "tap 600 400", "tap 208 130", "tap 400 240");
			// The taps above pause (760,30), leave (400,380), open the level list (600,400), start
			// level 1 (208,130) and close its help (400,240).
			Assert.Contains("Blade.crosshairs", game.Do("wait 14"));
			while (Play.Zombies()[0].transform.position.magnitude > 2.5f) game.Do("wait 0.5");
			Assert.Contains("> sound Walker.hitSound", game.Do("tap 700 400"));
		}

		[Fact]
		public void GrenadeIsHeldThrownAndBlastsZombiesAndThePlayer()
		{
			Runner game = Play.StartLevel();
			game.Do("wait 14");
			while (Play.Zombies()[0].transform.position.magnitude > 3f) game.Do("wait 0.5");
			string thrown = game.Do("down 0 760 300", "wait 0.7", "up 0", "wait 1");
			Assert.Contains("> sound Grenade.fireSound", thrown);
			Assert.Contains("\"2\" (grenades)", thrown);
			string blast = game.Do("wait 3");
			// The grenade's hit sound can fall in either window, so both outputs are searched
			// together; the blast kills the near zombie and hurts the player too.
			Assert.Contains("> sound grenade.hitSound", thrown + blast);
			Assert.Contains("> sound explosion.sound", blast);
			Assert.Contains("> sound Walker.deadSound", blast);
			Assert.Contains("> sound attackedSound", blast);
		}

		[Fact]
		public void KillsDropItemsThatThePlayerPicksUp()
		{
			Runner game = Play.StartLevel();
			game.Do("wait 14", "down 0 700 400", "wait 1", "up 0");
			var item = (ItemBehaviour)Object.FindObjectOfType(typeof(ItemBehaviour));
			Assert.Equal(ItemBehaviour.ItemType.Money, item.type);
			// Finger 1 walks forward for the item's z over 4 plus 1, cut to whole seconds: an item
			// at z = 10 gives 3.5, so "wait 3".
			string walked = game.Do("down 1 93 402", "move 1 93 372", "wait " + (int)(item.transform.position.z / 4 + 1), "up 1");
			Assert.Contains("> sound Money.pickupSound", walked);
			Assert.Contains("\"00010\" (cash)", walked);
			// Assert.False on the item passes once it is destroyed, through Unity's object-to-bool
			// conversion.
			Assert.False(item);
		}

		[Fact]
		public void DamageFlashesThenDeathScreenThenYouDied()
		{
			Runner game = Play.StartLevel("money_saved=50");
			MoneyManager.Pickup(30);
			Assert.Contains("damage0 @ 0,0 800x480", game.WaitFor("> sound attackedSound"));
			string dead = game.WaitFor("> sound deadSound");
			Assert.Contains("dead_texture @ 0,0 800x480", dead);
			// YouDied loads between 2.5 and 3 s after the half second that printed the death
			// sound.
			Assert.DoesNotContain("> load YouDied", game.Do("wait 2.5"));
			string died = game.Do("wait 0.5");
			Assert.Contains("> load YouDied", died);
			Assert.Contains("> java com.game.LoadLibraries.ShowBannerUnity", died);
			Assert.Contains("> java com.game.LoadLibraries.ShowInterstitialUnity", died);
			// The run's 30 is lost on death: the cash shown is the saved 50 alone.
			Assert.Contains("\"000050\" (cash)", game.Do("wait 1.2"));
			Assert.Contains("> load Game", game.Do("tap 154 415"));
			// The retry starts from the start delay and the first wave's banner.
			Assert.Contains("wave0 @", game.Do("tap 400 240", "wait 2.5"));
		}

		[Fact]
		public void PauseResumesHelpsMutesAndLeavesLosingTheRunsMoney()
		{
			Runner game = Play.StartLevel("money_saved=50");
			MoneyManager.Pickup(30);
			string paused = game.Do("tap 760 30");
			Assert.Contains("resumeButton", paused);
			Assert.Contains("> java com.game.LoadLibraries.ShowBannerUnity", paused);
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("tip0", game.Do("tap 400 300"));
			Assert.Contains("resumeButton", game.Do("tap 400 240"));
			Assert.Contains("soundButtonOff", game.Do("tap 40 30"));
			game.Do("tap 40 30");
			string resumed = game.Do("tap 400 200");
			Assert.Contains("> java com.game.LoadLibraries.HideBannerUnity", resumed);
			Assert.Equal(1, Time.timeScale);
			game.Do("tap 760 30");
			// Leaving through the pause menu at 400,380 also loses the 30 earned, so the cash
			// shown afterwards is the saved 50.
			string left = game.Do("tap 400 380");
			Assert.Contains("> load Start", left);
			Assert.Contains("\"00050\" (market-cash)", game.Do("wait 0.1"));
		}

		[Fact]
		public void HelpOpensOnTheFirstLevelCyclesTipsAndATapClosesIt()
		{
			Runner game = Play.Start(false, "scenario_0_level_1_locked=0");
			string help = game.Do("tap 600 400", "tap 208 130");
			Assert.Contains("tip0 @ 0,0 800x480", help);
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("tip1 @ 0,0 800x480", game.Do("wait 17"));
			Assert.DoesNotContain("tip1", game.Do("tap 400 240"));
			Assert.Equal(1, Time.timeScale);
			// Level 2 at 335,132, unlocked by the pref passed to Start, opens with no help and
			// time running.
			game.Do("tap 760 30", "tap 400 380", "tap 600 400");
			Assert.DoesNotContain("tip0", game.Do("tap 335 132"));
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void EndOfLevelCountsSavesTheMoneyAndLeads()
		{
			Runner game = Play.StartLevel();
			// Everything earned in the level, at least 50 here, becomes the saved money and is
			// written to money_saved.
			string won = game.Defend(90);
			Assert.Contains("> java com.game.LoadLibraries.ShowBannerUnity", won);
			Assert.Contains("> java com.game.LoadLibraries.ShowInterstitialUnity", won);
			int earned = MoneyManager.Earned;
			Assert.True(earned >= 50);
			string counted = game.Do("wait 1.2");
			Assert.Contains("\"5\" (stats-killed)", counted);
			Assert.Contains("\"" + earned + "\" (stats-earned)", counted);
			Assert.Equal(earned, MoneyManager.Saved);
			Assert.Contains("> load Market", game.Do("tap 384 420"));
			Assert.Contains("> load Levels", game.Do("tap 100 420"));
			Assert.Equal(earned, PlayerPrefs.GetInt("money_saved"));
		}

		[Fact]
		public void BackKeyOnTheEndScreenContinues()
		{
			Runner game = Play.StartLevel();
			game.Defend(90);
			game.Do("wait 1.2");
			// The back key on the end screen acts as the continue button and loads the market.
			Assert.Contains("> load Market", game.Do("key back"));
		}

		[Fact]
		public void BannerHidesInPlayAndShowsOutsideIt()
		{
			Runner game = Play.Start();
			Assert.Contains("> java com.game.LoadLibraries.HideBannerUnity", game.Do("tap 600 400", "tap 208 130"));
			game.Do("tap 400 240");
			string paused = game.Do("key back");
			Assert.Contains("> java com.game.LoadLibraries.ShowBannerUnity", paused);
			Assert.DoesNotContain("HideBannerUnity", paused);
			Assert.Contains("> java com.game.LoadLibraries.HideBannerUnity", game.Do("tap 400 200"));
		}

		[Fact]
		public void FpsOverlayCountsAndCheatFillsStocksAndStarts()
		{
			Runner game = Play.StartLevel();
			Assert.Contains("Zombies: 1", game.Do("wait 9").Replace("\t", ""));
			game = Play.Start(true, "money_saved=500");
			string cheat = game.Do("tap 600 400", "tap 208 130", "wait 0.1");
			Assert.Contains("> load Market", cheat);
			// The cheat runner passes through the market on the way in: the last load before the
			// trailing java line is Game.
			Assert.EndsWith("load Game", cheat.Substring(0, cheat.LastIndexOf("\n> java")).TrimEnd());
			Assert.Equal(0, MoneyManager.Saved);
			Assert.Equal(9, Mitato.Prefs.Get("grenades", 0));
			Assert.Equal(1, Mitato.Prefs.Get("weapon_shotgun", 0));
			Assert.Equal("Game", Application.loadedLevelName);
		}
	}
}
