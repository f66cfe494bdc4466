/*
 * Checks single rules outside full play: TouchArea callbacks and latching, TouchManager routing of
 * engine touches, the Mitato.Prefs cache, MoneyManager sums, level locks, weapon cycling, zombie
 * damage and pickups. Tests reset through Play.Start or Play.StartLevel, then call the game's
 * classes directly, sending messages or editing scene builders where needed.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RuleTests
	{
		/// <summary>
		/// Builds a raw touch for one finger; the phase defaults to Began.
		/// </summary>
		static TouchInput Touch(int finger, float x, float y, TouchPhase phase = TouchPhase.Began)
		{
			return new TouchInput { fingerId = finger, position = new Vector2(x, y), phase = phase };
		}

		/// <summary>
		/// Wires every callback of the area to append its name and the event, so a test can compare
		/// the whole call order.
		/// </summary>
		static TouchArea Logged(List<string> log, string name, Rect begin, Rect latch)
		{
			var area = new TouchArea(begin, latch);
			area.OnBegan = t => log.Add(name + " began");
			area.OnPressed = t => log.Add(name + " pressed");
			area.OnMoved = t => log.Add(name + " moved");
			area.OnStationary = t => log.Add(name + " stationary");
			area.OnEnded = t => log.Add(name + " ended");
			area.OnTapped = t => log.Add(name + " tapped");
			area.OnCanceled = t => log.Add(name + " canceled");
			return area;
		}

		[Fact]
		public void TouchAreaLatchesOneFingerAndPressesOnlyInsideItsLatchArea()
		{
			var log = new List<string>();
			TouchArea stick = Logged(log, "stick", new Rect(0, 0, 100, 100), new Rect(0, 0, 200, 200));
			// The begin rect is 100 square and the latch rect 200: 150,50 lies only in the latch
			// rect, so it cannot start a touch; 50,50 latches finger 1, and finger 2 is refused
			// while it holds.
			Assert.False(stick.attach(Touch(1, 150, 50)));
			Assert.True(stick.attach(Touch(1, 50, 50)));
			Assert.False(stick.attach(Touch(2, 60, 60)));
			// While latched, 150,150 is still inside the latch rect and logs pressed again; 250,50
			// is outside, so stationary comes without pressed.
			stick.Touched(Touch(1, 150, 150, TouchPhase.Moved));
			stick.Touched(Touch(1, 250, 50, TouchPhase.Stationary));
			stick.Touched(Touch(1, 250, 50, TouchPhase.Ended));
			Assert.Equal(-1, stick.fingerId);
			Assert.Equal(new[] { "stick began", "stick pressed", "stick moved", "stick pressed", "stick stationary", "stick ended" }, log);
			log.Clear();
			stick.attach(Touch(3, 10, 10));
			// Ending inside adds tapped after ended; a canceled touch gives no tapped.
			stick.Touched(Touch(3, 10, 10, TouchPhase.Ended));
			stick.attach(Touch(4, 10, 10));
			stick.Touched(Touch(4, 10, 10, TouchPhase.Canceled));
			Assert.Equal(new[] { "stick began", "stick pressed", "stick ended", "stick tapped", "stick began", "stick pressed", "stick canceled" }, log);
			Assert.True(new TouchArea(new Rect(0, 0, 10, 10)).attach(Touch(5, 5, 5)));
		}

		[Fact]
		public void TouchManagerSendsAFingerToTheAreaItBeganOn()
		{
			var log = new List<string>();
			var buttons = new TouchManager();
			buttons.Add(Logged(log, "a", new Rect(0, 0, 100, 100), new Rect(0, 0, 100, 100)));
			buttons.Add(Logged(log, "b", new Rect(100, 0, 100, 100), new Rect(100, 0, 100, 100)));
			Engine.Reset();
			// Screen points: y grows upward from the bottom of the 480 high screen.
			Engine.Frame(new[] { new UnityEngine.Touch { fingerId = 7, position = new Vector2(50, 430), phase = TouchPhase.Began } }, new KeyCode[0], new KeyCode[0]);
			buttons.Update();
			Engine.Frame(new[] { new UnityEngine.Touch { fingerId = 7, position = new Vector2(150, 430), phase = TouchPhase.Ended } }, new KeyCode[0], new KeyCode[0]);
			buttons.Update();
			Assert.Equal(new[] { "a began", "a pressed", "a ended" }, log);
		}

		[Fact]
		public void PrefsCacheReadsAndHoldWritesUntilFlush()
		{
			Play.Start();
			PlayerPrefs.SetInt("cached", 1);
			// The first Get caches 1, so a later direct write of 2 is not seen; Set stays in the
			// cache until Flush, which stores false as 0.
			Assert.Equal(1, Mitato.Prefs.Get("cached", 0));
			PlayerPrefs.SetInt("cached", 2);
			Assert.Equal(1, Mitato.Prefs.Get("cached", 0));
			Assert.True(Mitato.Prefs.Get("flag", true));
			Mitato.Prefs.Set("flag", false);
			Mitato.Prefs.Set("count", 5);
			Assert.False(PlayerPrefs.HasKey("count"));
			Mitato.Prefs.Flush();
			Assert.Equal(5, PlayerPrefs.GetInt("count"));
			Assert.Equal(0, PlayerPrefs.GetInt("flag", 1));
		}

		[Fact]
		public void MoneyIsEarnedThenSavedOrLostAndSpentFromTheSaved()
		{
			Play.Start(false, "money_saved=100");
			// Worked: 100 saved + 30 earned = 130; Loose drops the 30; 20 more earned then Save
			// makes 120 saved and 0 earned; Spend 50 leaves 70.
			MoneyManager.Pickup(30);
			Assert.Equal(130, MoneyManager.Total);
			MoneyManager.Loose();
			Assert.Equal(100, MoneyManager.Total);
			MoneyManager.Pickup(20);
			MoneyManager.Save();
			Assert.Equal(0, MoneyManager.Earned);
			MoneyManager.Spend(50);
			Assert.Equal(70, MoneyManager.Saved);
		}

		[Fact]
		public void LevelsStayLockedUntilTheLevelBeforeIsCleared()
		{
			Play.Start();
			Assert.False(LevelManager.IsLevelLocked(0, 0));
			Assert.True(LevelManager.IsLevelLocked(0, 1));
			GameLogic.level = 3;
			// Clearing level 3 unlocks level 4 only, writing 0 under its key.
			LevelManager.LevelCleared();
			Assert.False(LevelManager.IsLevelLocked(0, 4));
			Assert.True(LevelManager.IsLevelLocked(0, 5));
			Assert.Equal(0, PlayerPrefs.GetInt("scenario_0_level_4_locked"));
			// The last level of the only scenario opens nothing more.
			GameLogic.level = 11;
			LevelManager.LevelCleared();
			Assert.True(LevelManager.IsLevelLocked(1, 0));
			GameLogic.debug = true;
			Assert.False(LevelManager.IsLevelLocked(0, 5));
			GameLogic.debug = false;
			// With a second scenario in the game, the first's last level opens the second's first.
			Runner game = Play.Start();
			int index = Engine.scenes.FindIndex(scene => scene.Key == "Game");
			System.Action build = Engine.scenes[index].Value;
			// The Game scene builder is wrapped so the loaded GameLogic has two scenarios, both
			// the first one; Engine.scenes holds name and builder pairs.
			Engine.scenes[index] = new KeyValuePair<string, System.Action>("Game", () => {
				build();
				var logic = (GameLogic)Object.FindObjectOfType(typeof(GameLogic));
				logic.scenarios = new[] { logic.scenarios[0], logic.scenarios[0] };
			});
			game.Do("tap 600 400", "tap 208 130");
			GameLogic.level = 11;
			LevelManager.LevelCleared();
			Assert.False(LevelManager.IsLevelLocked(1, 0));
		}

		[Fact]
		public void NextWeaponSkipsTheUnownedBothWaysAndWraps()
		{
			Play.StartLevel();
			var weapons = (WeaponManager)Object.FindObjectOfType(typeof(WeaponManager));
			// With the shotgun at index 1 unowned, stepping from 0 or 2 either way skips it and
			// wraps between 0 and 2; owning it makes 1 follow 0.
			Assert.Equal(2, weapons.NextWeaponIndex(0, 1));
			Assert.Equal(0, weapons.NextWeaponIndex(2, 1));
			Assert.Equal(2, weapons.NextWeaponIndex(0, -1));
			Assert.Equal(0, weapons.NextWeaponIndex(2, -1));
			Mitato.Prefs.Set("weapon_shotgun", 1);
			Assert.Equal(1, weapons.NextWeaponIndex(0, 1));
		}

		[Fact]
		public void AZombieTakesHitsAndBlastsAndDiesOnce()
		{
			Runner game = Play.StartLevel();
			game.Do("wait 9");
			ZombieFSM zombie = Play.Zombies()[0];
			var gun = (WeaponBehaviour)Object.FindObjectOfType(typeof(WeaponBehaviour));
			var logic = (GameLogic)Object.FindObjectOfType(typeof(GameLogic));
			zombie.SendMessage("OnHit", new HitInfo { weapon = gun });
			// One hit leaves life at 2; more hits and a 100 damage blast leave 0 with a single
			// kill, death sound and wave count drop, and the collider off.
			Assert.Equal(2, zombie.life);
			for (int i = 0; i < 3; i++) zombie.SendMessage("OnHit", new HitInfo { weapon = gun });
			zombie.OnExplosion(new Explosion { damage = 100, position = zombie.transform.position });
			Assert.Equal(0, zombie.life);
			Assert.Equal(1, GameLogic.zombiesKilled);
			Assert.Equal(0, logic.CurrentWave.zombiesOnStage);
			Assert.False(zombie.collider.enabled);
			Assert.Single(Engine.events.FindAll(e => e == "sound Walker.deadSound"));
			game.Do("wait 3.1");
			Assert.False(zombie);
		}

		[Fact]
		public void PickupsAddLifeMoneyOrAmmoAndTheLastKillDropsPrizes()
		{
			Runner game = Play.StartLevel();
			var logic = (GameLogic)Object.FindObjectOfType(typeof(GameLogic));
			HealthManager.Health = 50;
			foreach (ItemBehaviour item in logic.CurrentLevel.drop_items)
				Object.Instantiate(item, Play.Player.position, Quaternion.identity);
			string picked = game.Do("wait 0.1");
			Assert.Equal(3, picked.Count("pickupSound"));
			// Dropping the level's items on the player picks all three up: health 50 to 75, 10
			// earned and 115 gun ammo.
			Assert.Equal(75, HealthManager.Health);
			Assert.Equal(10, MoneyManager.Earned);
			Assert.Equal(115, Mitato.Prefs.Get("ammo_gun", 0));
			// The last zombie of the last wave drops the level's prizes on the ground.
			logic.StartNextWave();
			// With the wave's presets cleared, the zombie made here is its last, so its death
			// drops three money prizes.
			logic.CurrentWave.zombiePresets.Clear();
			logic.CreateZombie(logic.CurrentLevel.waves[0].zombies[0], new Vector3(0, 0, 10));
			logic.DestroyZombie(Play.Zombies()[0]);
			Assert.Equal(3, Object.FindObjectsOfType(typeof(ItemBehaviour)).Length);
			foreach (ItemBehaviour prize in Object.FindObjectsOfType(typeof(ItemBehaviour)))
				Assert.Equal(ItemBehaviour.ItemType.Money, prize.type);
		}
	}
}
