using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The game's scenes, built in code with plain values, since scene files are not written. Missing
	/// art is a blank placeholder texture or clip named after the field it fills.
	/// </summary>
	public static class Scenes
	{
		// The stock keys that the Market and the Game share.
		const string ShotgunKey = "weapon_shotgun", ShotgunAmmoKey = "ammo_shotgun", GunAmmoKey = "ammo_gun", GrenadesKey = "grenades";
		const int ShotgunAmmoStart = 10, GrenadesStart = 3;

		static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

		/// <summary>
		/// The scenes in build order: Start is 0 and Levels is 3, where EndLevelGUI sends the Market
		/// back.
		/// </summary>
		public static void Register(bool cheat, bool debug)
		{
			Engine.scenes.Clear();
			Engine.scenes.Add(new KeyValuePair<string, Action>("Start", BuildStart));
			Engine.scenes.Add(new KeyValuePair<string, Action>("Market", BuildMarket));
			Engine.scenes.Add(new KeyValuePair<string, Action>("Game", () => BuildGame(cheat, debug)));
			Engine.scenes.Add(new KeyValuePair<string, Action>("Levels", BuildLevels));
			Engine.scenes.Add(new KeyValuePair<string, Action>("LevelClear", () => BuildEndLevel(false)));
			Engine.scenes.Add(new KeyValuePair<string, Action>("YouDied", () => BuildEndLevel(true)));
		}

		static T Art<T>(string name) where T : Object, new()
		{
			Object o;
			if (!art.TryGetValue(name, out o) || !o) art[name] = o = new T { name = name };
			return (T)o;
		}

		static Texture[] Textures(string name, int count)
		{
			var result = new Texture[count];
			for (int i = 0; i < count; i++) result[i] = Art<Texture>(name + i);
			return result;
		}

		// Fills the empty texture and clip fields with placeholders named after them.
		static T Fill<T>(T target, string prefix = "")
		{
			foreach (FieldInfo f in target.GetType().GetFields())
			{
				if (f.GetValue(target) != null) continue;
				if (f.FieldType == typeof(Texture)) f.SetValue(target, Art<Texture>(prefix + f.Name));
				if (f.FieldType == typeof(AudioClip)) f.SetValue(target, Art<AudioClip>(prefix + f.Name));
			}
			return target;
		}

		// A scene object with its script, the script's art, and a speaker.
		static T Script<T>() where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.AddComponent<AudioSource>();
			return Fill(go.AddComponent<T>());
		}

		static GameObject Child(GameObject parent, string name, Vector3 localPosition)
		{
			var go = new GameObject(name) { layer = parent.layer };
			go.transform.parent = parent.transform;
			go.transform.localPosition = localPosition;
			return go;
		}

		static void BuildStart()
		{
			Script<StartGui>();
			Script<HelpGui>().tips = Textures("tip", 3);
		}

		static void BuildLevels()
		{
			Script<LevelsGui>().scenarios = Textures("scenario", 1);
		}

		static MarketItem Item(string name, int price, string key, int start, int limit, int pack)
		{
			var item = Fill(ScriptableObject.CreateInstance<MarketItem>(), name + ".");
			item.price = price;
			item.stock_pref_key = key;
			item.stock_start = start;
			item.stock_limit = limit;
			item.stock_pack = pack;
			item.display_stock_pack = pack > 1;
			item.stock_text_color = Color.white;
			return item;
		}

		static void BuildMarket()
		{
			var market = Script<MarketGui>();
			MarketItem shotgun = Item("shotgun", 300, ShotgunKey, 0, 1, 1);
			shotgun.show_properties = true;
			shotgun.power = 4; shotgun.speed = 2; shotgun.accuracy = 1;
			MarketItem ammo = Item("shotgunAmmo", 50, ShotgunAmmoKey, ShotgunAmmoStart, 100, 20);
			ammo.bullets = true;
			market.items = new[] { shotgun, ammo, Item("grenades", 100, GrenadesKey, GrenadesStart, 9, 3) };
			market.skulls = Textures("skull", 5);
			market.blink_color = Color.red;
		}

		static void BuildEndLevel(bool dead)
		{
			var end = Script<EndLevelGUI>();
			end.dead = dead;
			end.moneyPerZombieKilled = 10;
			end.killedColor = Color.red;
		}

		static GameObject Prefab(string name, int layer = 0)
		{
			return Engine.Prefab(new GameObject(name) { layer = layer });
		}

		static Ammo Ammo(string key, int start)
		{
			var ammo = ScriptableObject.CreateInstance<Ammo>();
			ammo.name = key;
			ammo.stock_pref_key = key;
			ammo.stock_start = start;
			return ammo;
		}

		static WeaponBehaviour Weapon(string name, WeaponType type, string key, int owned, float damage, float between)
		{
			GameObject go = Prefab(name);
			var anim = go.AddComponent<Animation>();
			anim.AddClip(new AnimationClip { name = "Up", length = 0.3f }, "Up");
			anim.AddClip(new AnimationClip { name = "Down", length = 0.3f }, "Down");
			anim.AddClip(new AnimationClip { name = "Shot", length = 0.2f }, "Shot");
			Child(go, "ShootPoint", new Vector3(0, 0, 0.5f));
			var weapon = Fill(go.AddComponent<WeaponBehaviour>(), name + ".");
			weapon.weaponType = type;
			weapon.stock_pref_key = key;
			weapon.stock_start = owned;
			weapon.damage = damage;
			weapon.timeBetweenShots = between;
			weapon.concurrentShots = 1;
			return weapon;
		}

		static ItemBehaviour Pickup(ItemBehaviour.ItemType type, int amount, string key = null)
		{
			GameObject go = Prefab(type + "Item");
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			var item = Fill(go.AddComponent<ItemBehaviour>(), type + ".");
			item.type = type;
			item.amount = amount;
			item.stock_pref_key = key;
			return item;
		}

		static ZombiePreset Preset(string name, int life, int damage, float pursuing)
		{
			var preset = Fill(ScriptableObject.CreateInstance<ZombiePreset>(), name + ".");
			preset.name = name;
			preset.life = life;
			preset.damage = damage;
			preset.scale = 1;
			preset.patrollingSpeed = 1;
			preset.pursuingSpeed = pursuing;
			preset.battleStanceSpeed = 0.5f;
			preset.battleStanceDelay = 1;
			preset.smashClipSpeed = 1.5f;
			return preset;
		}

		static ZombieFSM Zombie()
		{
			GameObject go = Prefab("Zombie", 11);
			go.AddComponent<CharacterController>();
			go.AddComponent<AudioSource>();
			var anim = go.AddComponent<Animation>();
			foreach (string clip in new[] { "Zomb_Walk", "Zomb_Run", "Zomb_Smash" })
				anim.AddClip(new AnimationClip { name = clip, length = 1 }, clip);
			var zombie = go.AddComponent<ZombieFSM>();
			go.AddComponent<HitReceiver>().particle = Prefab("Blood");
			var splatter = go.AddComponent<Splatter>();
			GameObject plane = Prefab("SplatterPlane");
			plane.AddComponent<Renderer>().sharedMaterial = new Material { name = "splatter" };
			splatter.plane = plane;
			splatter.textures = Textures("splatter", 3);
			splatter.layers = new[] { 12 };
			Child(Child(go, "ControlArmature", Vector3.zero), "root", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
			return zombie;
		}

		static GameObject Points(GameObject parent, string name, params Vector3[] points)
		{
			GameObject group = Child(parent, name, Vector3.zero);
			for (int i = 0; i < points.Length; i++) Child(group, name + i, points[i]);
			return group;
		}

		static Scenario Scenario()
		{
			var scenario = ScriptableObject.CreateInstance<Scenario>();
			scenario.name = "Scenario0";
			// Zombies come from ahead of the player, who looks along +z: one within sight, one
			// beyond it that patrols first.
			GameObject prefab = Prefab("Scenario0");
			Points(prefab, "StartPoints", new Vector3(0, 0, 12), new Vector3(3, 0, 25));
			Points(prefab, "WayPoints", new Vector3(-4, 0, 16), new Vector3(4, 0, 16), new Vector3(0, 0, 19));
			scenario.scenarioPrefab = prefab;
			scenario.graphData = new TextAsset { name = "graphData", bytes = new byte[] { 1, 2, 3, 4 } };
			ZombiePreset walker = Preset("Walker", 3, 10, 1.5f);
			ZombiePreset brute = Preset("Brute", 5, 20, 1.2f);
			brute.scale = 1.2f;
			brute.mesh = new Mesh { name = "bruteMesh" };
			brute.material = new Material { name = "bruteMaterial" };
			var drops = new[] {
				Pickup(ItemBehaviour.ItemType.Life, 25), Pickup(ItemBehaviour.ItemType.Money, 10),
				Pickup(ItemBehaviour.ItemType.Ammo, 15, GunAmmoKey) };
			scenario.levels = new Level[12];
			for (int i = 0; i < 12; i++)
			{
				scenario.levels[i] = new Level {
					waves = new[] {
						new Wave { zombies = new[] { walker, walker, walker }, limit = 2, speed = 2 },
						new Wave { zombies = new[] { walker, brute }, limit = 2, speed = 2 } },
					drop_items = drops,
					prize_items = new[] { drops[1], drops[1], drops[1] },
					start_delay = 2,
					end_delay = 2
				};
			}
			return scenario;
		}

		static void BuildGame(bool cheat, bool debug)
		{
			new GameObject("A*").AddComponent<AstarPath>();

			var ground = new GameObject("Ground") { layer = 12 };
			var floor = ground.AddComponent<BoxCollider>();
			floor.center = new Vector3(0, -0.5f, 0);
			floor.size = new Vector3(200, 1, 200);

			var player = new GameObject("Player") { tag = "Player", layer = 14 };
			player.AddComponent<CharacterController>();
			player.AddComponent<AudioSource>();
			var health = Fill(player.AddComponent<HealthManager>());
			health.dieAfter = 3;
			health.textures = Textures("damage", 3);
			GameObject eye = Child(player, "Main Camera", new Vector3(0, 1.7f, 0));
			eye.tag = "MainCamera";
			eye.AddComponent<Camera>();
			eye.AddComponent<CameraLook>();

			var weapons = Fill(player.AddComponent<WeaponManager>());
			weapons.grenadeOrigin = Child(eye, "GrenadeOrigin", new Vector3(0.3f, -0.2f, 0.5f)).transform;
			WeaponBehaviour gun = Weapon("Gun", WeaponType.Automatic, "weapon_gun", 1, 1, 0.25f);
			gun.ammo = Ammo(GunAmmoKey, 100);
			gun.accuracyError = 2;
			gun.maxAccuracyRadius = 10;
			WeaponBehaviour shotgun = Weapon("Shotgun", WeaponType.Automatic, ShotgunKey, 0, 1, 0.8f);
			shotgun.ammo = Ammo(ShotgunAmmoKey, ShotgunAmmoStart);
			shotgun.concurrentShots = 6;
			shotgun.maxAccuracyRadius = shotgun.accuracyError = 30;
			WeaponBehaviour blade = Weapon("Blade", WeaponType.Blade, "weapon_blade", 1, 2, 0.5f);
			blade.bladeRadius = 1.5f;
			blade.bladeOffset = new Vector3(0, 0, 1.5f);
			weapons.weapons = new[] { gun, shotgun, blade };

			WeaponBehaviour grenade = Weapon("Grenade", WeaponType.Automatic, "weapon_grenade", 1, 0, 0.5f);
			grenade.ammo = Ammo(GrenadesKey, GrenadesStart);
			GameObject projectile = Prefab("GrenadeProjectile");
			projectile.AddComponent<Rigidbody>();
			projectile.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
			projectile.AddComponent<AudioSource>();
			var proyectile = Fill(projectile.AddComponent<Proyectile>(), "grenade.");
			proyectile.explode_on = 2;
			GameObject explosion = Prefab("Explosion");
			explosion.AddComponent<AudioSource>();
			var blast = Fill(explosion.AddComponent<Explosion>(), "explosion.");
			blast.damage = 60;
			blast.destroy_after = 1;
			proyectile.explosion = explosion;
			grenade.proyectile = projectile;
			weapons.grenade = grenade;

			var logic = new GameObject("GameLogic").AddComponent<GameLogic>();
			logic.zombiePrefab = Zombie();
			logic.scenarios = new[] { Scenario() };
			logic.cheatOn = cheat;
			logic.debugOn = debug;

			// The order of the scripts' Updates: the pause menu, the controls, then the help over both,
			// so that one back key reaches only the topmost of them.
			Script<PauseGui>();
			var gui = Script<GameGui>();
			gui.blinkColor = new Color(1, 0, 0, 0.5f);
			player.AddComponent<PlayerControl>().moveTouchPad = gui;
			Fill(player.AddComponent<StepSound>()).sounds = new[] { Art<AudioClip>("step0"), Art<AudioClip>("step1") };
			Script<WavesGUI>().textures = Textures("wave", 2);
			Script<HelpGui>().tips = Textures("tip", 3);
			Script<FPS_Display>();
		}
	}
}
