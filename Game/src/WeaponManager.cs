/*
 * Holds the player's weapon list and drives one state machine for switching, shooting and throwing
 * grenades. Input handlers such as OnShootPressed only move _state out of None or along a
 * press/release pair. The CoUpdate coroutine started in Start acts on that state: it plays the
 * Down, Up and Shot clips, waits out their lengths and returns the state to None. The current
 * weapon instance, grenade prefab and state are static, so the static HUD properties read
 * whichever instance was selected last. The chosen index is stored in Prefs, and Awake starts from
 * it.
 */
using System.Collections;
using System;
using Boo.Lang;
using UnityEngine;
using Boo.Lang.Runtime;
using Mitato;

[System.Serializable]
public class WeaponManager : MonoBehaviour
{
	
	public WeaponBehaviour[] weapons;
	public WeaponBehaviour grenade;
		
	public float grenadeMin = 0.5f;
	public float grenadeMax = 5;
	public float grenadeForce = 4;
	public Transform grenadeOrigin;
	
	public AudioClip changeWeaponSound;

	[System.NonSerialized]
	protected static WeaponBehaviour _weapon;
	[System.NonSerialized]
	protected static WeaponBehaviour _grenade;
	
	[System.Serializable]
	public enum State
	{
		None,
		ChangeWeapon,
		ShootPressed,
		ShootEnded,
		GrenadePressed,
		GrenadeHolded,
		GrenadeEndedSoon,
		GrenadeEnded,
	}
	
	[System.NonSerialized]
	protected static State _state = State.None;
	
	protected int _weaponIndex;
	protected float _grenade_pressed_at;
	
	protected string up_clip = "Up";
	protected string down_clip = "Down";
	protected string shot_clip = "Shot";
	
	protected float up_clip_length;
	protected float down_clip_length;
	protected float shot_clip_length;


    public static bool needBullets {
		get { return _weapon.needBullets; }
    }
	
	// 4 Digits
	public static string BulletsLeft {
		// Zero-padded to four digits, so a stock of 42 gives 0042.
		get { return _weapon.ammo.stock.ToString("D4"); }
	}
	
	public static Texture AmmoIcon {
		get { return _weapon.bullet; }
	}

	public static Texture Crosshairs {
		get { return _weapon.crosshairs; }
	}
	
	public static float CrosshairsScale {
		// The weapon's 1 to maxCrosshairsScale range is scaled by 0.3 for display, so 1.5 gives
		// 0.45.
		get { return (float)(_weapon.CrosshairsScale * 0.3);}
	}

    public static float WeightedSpeed {
        get { return _weapon.weightedSpeed; }
    }

	public static bool WeaponReady {
		get {
			// Idle always counts as ready; automatic weapons count as ready in every other state
			// too.
			var result = (_state == State.None);			
			if (!result) {
				result = _weapon.multipleShots;
			}
			return result;
		}
	}

    public static bool HasGrenades {
        get { return Grenades > 0; }
    }	

    public static int Grenades {
        get { return _grenade.ammo.stock; }
    }
	
	public int lastWeaponUsedIndex {
		get { return Mitato.Prefs.Get (
			"last_weapon_used_index", 0);}
		set { Mitato.Prefs.Set (
			"last_weapon_used_index", value); }
	}
	
	// Use this for initialization
	public void Awake ()
	{
		// Subtracting 1 makes the search start at the stored index itself. A stored 2 checks
		// weapon 2 first and moves on only if that weapon is unavailable.
		_weaponIndex = NextWeaponIndex(lastWeaponUsedIndex - 1, 1);
		SelectWeapon (weapons[_weaponIndex]);
		_grenade = grenade;
	}
	
	/// <summary>
	/// Steps once in the given direction, wrapping past either end, and repeats until it reaches an
	/// available weapon. With 3 weapons, index 2 and direction 1, it goes to 0, then to 1 if
	/// weapons[0] has no stock.
	/// </summary>
	public int NextWeaponIndex(int index, int direction) {
		index += direction;
		if (index < 0)
			index = weapons.Length - 1;
		if (index > weapons.Length - 1)
			index = 0;

		if ( ! weapons[index].available)
			return NextWeaponIndex(index, direction);
		else
			return index;
	}
	
	/// <summary>
	/// Destroys the live instance, puts a copy of the prefab on layer 9 and makes it the static
	/// _weapon. The Up and Shot clips are read unconditionally; without a Down clip the previous
	/// down_clip_length is kept.
	/// </summary>
	public void SelectWeapon(WeaponBehaviour wb) {
		if (_weapon) Destroy(_weapon.gameObject);
		
		var go = (GameObject)Instantiate(wb.gameObject);
			
		go.SetLayerRecursively(9);
		
		_weapon = go.GetComponent<WeaponBehaviour>();
		
		up_clip_length   = _weapon.anim[up_clip].clip.length;
		
		if(_weapon.anim[down_clip])
			down_clip_length = _weapon.anim[down_clip].clip.length;
		
		shot_clip_length = _weapon.anim[shot_clip].clip.length;
	}
	
	public void OnChangeWeapon(int direction) {
		if (_state == State.None) {
			// Acts only from idle, and only if another available weapon exists. The index is saved
			// to Prefs at once, while CoUpdate plays the swap.
			var newWeaponIndex = NextWeaponIndex(_weaponIndex, direction);
			if (newWeaponIndex != _weaponIndex) {
				_weaponIndex = newWeaponIndex;
				lastWeaponUsedIndex = _weaponIndex;
				_state = State.ChangeWeapon;
			}
		}
	}
	
	public void OnShootPressed() {
		if (_state == State.None) {
			_state = State.ShootPressed;
		}
	}
	
	public void OnShootEnded() {
		if (_state == State.ShootPressed) {
		    _state = State.ShootEnded;
			}
	}
	
	public void OnGrenadePressed() {
		if (_state == State.None) {
			_state = State.GrenadePressed;
		}
	}

	public void OnGrenadeEnded() {
		// A release before the grenade is raised becomes GrenadeEndedSoon, which CoUpdate turns
		// into GrenadeEnded once the raise finishes.
		if (_state == State.GrenadePressed) {
			_state = State.GrenadeEndedSoon;
		}
		if (_state == State.GrenadeHolded) {
			_state = State.GrenadeEnded;
		}
	}
	
	public void Start() {
		StartCoroutine(CoUpdate());
	}
	
	
	
	public IEnumerator CoUpdate() {
		for (;;) {
			if (_state == State.ChangeWeapon) {
				
				_weapon.anim.Play(down_clip);
				yield return new WaitForSeconds(down_clip_length);
			
				SelectWeapon (weapons[_weaponIndex]);

				audio.PlayOneShot(changeWeaponSound);

				_weapon.anim.Play(up_clip);
				yield return new WaitForSeconds(up_clip_length);
				
				_state = State.None;
			}
			
			if (_state == State.ShootPressed) {
				// Ammo is spent before the delay and the hit. An automatic weapon stays in
				// ShootPressed and fires again on the next loop until OnShootEnded sets
				// ShootEnded, which is cleared below. Without ammo, the empty sound repeats every
				// timeBetweenShots while the state stays ShootPressed.
				if (_weapon.CanFire) {
					
					// Gastar munición
					if (_weapon.ammo)
						_weapon.ammo.stock -= 1;
					
					_weapon.anim.Stop();
					_weapon.anim.Play(shot_clip);
					
					yield return new WaitForSeconds(_weapon.delayHit);
					
					audio.PlayOneShot(_weapon.fireSound);
					_weapon.Shoot(gameObject);
					
					yield return new WaitForSeconds(_weapon.timeBetweenShots);
					
					if ( ! _weapon.multipleShots || _state != State.ShootPressed)
						_state = State.None;
				}
				else {
					audio.PlayOneShot(_weapon.cantFireSound);
					yield return new WaitForSeconds(_weapon.timeBetweenShots);
				}
			}
			
			if (_state == State.ShootEnded) {
				_state = State.None;
			}
			
			
			if (_state == State.GrenadePressed) {
				// The press time is taken before the swap animations, so their length counts
				// toward the throw strength.
				_grenade_pressed_at = Time.time;
				
				
				// Start the animation
				_weapon.anim.Play(down_clip);
				yield return new WaitForSeconds(down_clip_length);
				
				SelectWeapon (grenade);

				// Start the animation
				_weapon.anim.Play(up_clip);
				yield return new WaitForSeconds(up_clip_length);
					
				_weapon.ammo.stock -= 1;
				
				if (_state == State.GrenadeEndedSoon)
					_state = State.GrenadeEnded;
				else
					_state = State.GrenadeHolded;
			}
			
			if (_state == State.GrenadeEnded) {
				var ellapsed = Time.time - _grenade_pressed_at;
				// The time since the press is clamped to [grenadeMin, grenadeMax] and multiplied
				// by grenadeForce. With the defaults, 2 s gives 8 and 0.2 s gives 0.5 × 4 = 2.
				var shootForce = Mathf.Clamp(ellapsed, grenadeMin, grenadeMax) * grenadeForce;
				
				_weapon.anim.Play(shot_clip);
				// _weapon is the grenade instance here, so its proyectile is thrown; the
				// projectile ignores this object's collider.
				var go = (GameObject)Instantiate(_weapon.proyectile, grenadeOrigin.position, grenadeOrigin.rotation);
				Physics.IgnoreCollision(go.collider, collider);
				go.rigidbody.velocity = grenadeOrigin.forward * shootForce;
				
				audio.PlayOneShot(_weapon.fireSound);
				// After the throw clip and one more second, the weapon at _weaponIndex is
				// re-created and raised.
				yield return new WaitForSeconds(shot_clip_length);
				yield return new WaitForSeconds(1);
				
				SelectWeapon (weapons[_weaponIndex]);

				_weapon.anim.Play(up_clip);
				yield return new WaitForSeconds(up_clip_length);
				
				_state = State.None;
					
			}
			
			// Waits one frame before the state is checked again.
			yield return null;
		}
	}	
}
