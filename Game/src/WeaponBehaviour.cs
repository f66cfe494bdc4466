/*
 * Defines a weapon that either hits colliders inside a sphere in front of the camera (Blade) or
 * casts rays through the screen centre (other types), sending each target an OnHit message with a
 * HitInfo. Each Shoot widens an accuracy radius that scatters the rays. Update shrinks the radius
 * again, derives the crosshair scale from it and bobs the model from PlayerControl.StepCounter.
 * The count of weapons left lives in Prefs under a per-weapon key, separate from the Ammo
 * component that CanFire checks.
 */
using System;
using UnityEngine;
using Mitato;
using Boo.Lang;
using Boo.Lang.Runtime;

public enum WeaponType
{ Blade, Automatic }
;

[System.Serializable]
public class WeaponBehaviour : MonoBehaviour
{
	
	public WeaponType weaponType;
	public float weightedSpeed = 1;
	public GameGui cameraTouchPad;
	
	// Shoot
	public int 	concurrentShots = 10;
	public float delayHit = 0;
	public float timeBetweenShots = 1;
	public float damage = 1;
	
	// Blade
	public float bladeRadius = 5;
	public Vector3 bladeOffset;
	
	// Gun
	public Ammo 	ammo;
	
	public AudioClip fireSound;
	public AudioClip cantFireSound;
	
	// Projectile
	public GameObject proyectile;
	public float proyectileForce = 25;
	
	public string stock_pref_key;
	public int stock_start = 0;
		
	public Texture bullet;
	
	// Crosshairs / Accuracy
	public float accuracyError = 0f;
	public float accuracyRecoverSpeed = 1;
	protected float _accuracyRadius=0;
	public float maxAccuracyRadius=0;
	public Texture crosshairs;
	public float maxCrosshairsScale = 2;
	protected float _crosshairsScale;
	
	// Bob
	public float bobAmountX = 0.05f;
	public float bobAmountY = 0.025f;
	
	// Shoot Effect
	public GameObject shoot_effect;
	
	// Muzzle flash transform
	protected Transform shoot_point;

	protected Transform tr;
	
	
	// Use this for initialization
	public void Awake ()
	{
		tr = transform;
		_anim = gameObject.GetComponentInChildren<Animation> ();
		
		CrosshairsScale = 1;
		
		// If several children are named ShootPoint, the last one returned by
		// GetComponentsInChildren wins; the search includes this object itself.
		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>())
			if (t.name == "ShootPoint")
				shoot_point = t;
	}
	
	protected Animation _anim;

	public Animation anim {
		get { return _anim; }
	}
	
	public bool multipleShots {
		get { return (weaponType == WeaponType.Automatic); }
	}

	// A blade doesnt need bullets?
	public bool needBullets {
		get { return weaponType != WeaponType.Blade; }
	}

	// Se guardan en las Prefferences y representan la cantidad de armas de cada tipo que nos quedan disponibles
	public int stock {
		get { return Prefs.Get (this.stock_pref_key, this.stock_start); }
		set { Prefs.Set (this.stock_pref_key, value); }
	}

	// Si nos queda stock de este tipo...
	public bool available {
		// Any nonzero stock counts, so a negative value also reads as available.
		get { return this.stock != 0; }
	}

	// Me queda municion?
	public bool CanFire {
		get {
			// Blades can always fire; every other type needs ammo with a positive stock.
			return !needBullets || ammo.stock > 0;
		}
	}
	
	
	public void Shoot (GameObject player)
	{
		RaycastHit hitInfo;
		
		// Each shot adds accuracyError, capped at maxAccuracyRadius. With a maximum of 0 the
		// radius stays 0, and every ray goes through the exact centre.
		AccuracyRadius = Mathf.Clamp (AccuracyRadius + accuracyError, 0, maxAccuracyRadius);
		
		if (shoot_effect) {
			var shoot_effect_obj = (GameObject)Instantiate (shoot_effect);
			
			shoot_effect_obj.transform.parent = shoot_point;
			shoot_effect_obj.transform.localRotation = Quaternion.identity;
			shoot_effect_obj.transform.localPosition = Vector3.zero;
			
			// The effect is parented to the muzzle with zero local offset and rotation, and it is
			// moved with its children onto layer 9, the same layer WeaponManager gives the weapon
			// instance.
			shoot_effect_obj.SetLayerRecursively (9);
		}

		
		if (weaponType == WeaponType.Blade) {
				Vector3 sphereCenter = Camera.main.transform.TransformPoint (bladeOffset);

				var layer = 11;
				// Only colliders on layer 11 are found, since 1 << 11 is 2048.
				var layerMask = 1 << layer;

				foreach (var obj in Physics.OverlapSphere(sphereCenter, bladeRadius, layerMask)) {
					var origin = Camera.main.transform.position;
					
					var target = obj.bounds.center;
					var ray = new Ray(origin, target - origin);
					
					// The ray toward each overlapped collider reports the first thing it hits; OnHit
					// goes to the overlapped object only when nothing else blocks the line.
					if (Physics.Raycast(ray.origin, ray.direction, out hitInfo) && hitInfo.collider == obj) {
						var hit  = new HitInfo {hit = hitInfo, weapon = this};
						obj.gameObject.SendMessage("OnHit", hit, SendMessageOptions.DontRequireReceiver);
					}
				}
		} else {
			// Each call builds concurrentShots rays. Each ray adds a random offset inside a circle
			// of AccuracyRadius pixels to the screen centre, so with radius 10 on an 800×600
			// screen every ray passes within 10 pixels of (400, 300).
			Ray[] rays = new Ray[concurrentShots];
			for (int i = 0; i < concurrentShots; i++) {
				var accuracyXY = UnityEngine.Random.insideUnitCircle * AccuracyRadius;
				rays[i] = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f + accuracyXY.x,
					Screen.height * 0.5f + accuracyXY.y));
			}
			
			foreach (Ray ray in rays) {
				if (proyectile) {
					// The projectile starts one unit along the ray instead of at the camera. It
					// ignores the player's collider and is given its velocity directly.
					var proj = (GameObject)Instantiate(
						proyectile, 
						ray.origin + ray.direction,
						Quaternion.LookRotation(ray.direction));
						
					Physics.IgnoreCollision(proj.collider, player.collider);
					proj.rigidbody.velocity = ray.direction * proyectileForce;
				}
				else if (Physics.Raycast(ray.origin, ray.direction, out hitInfo)) {
					var go =hitInfo.collider.gameObject;		
					var hit  = new HitInfo {hit = hitInfo, weapon = this};
					go.SendMessage("OnHit", hit, SendMessageOptions.DontRequireReceiver);
				}				
			}
		}
	}

	public void Update ()
	{
		if (AccuracyRadius > 0) {
			// Recovery runs only while the radius is positive, losing accuracyRecoverSpeed per
			// second. The crosshair scale follows linearly: with max radius 20, radius 10 and
			// maxCrosshairsScale 2, t is 0.5 and the scale is 1.5.
			AccuracyRadius -= Time.deltaTime * accuracyRecoverSpeed;
			AccuracyRadius = Mathf.Clamp (AccuracyRadius, 0, maxAccuracyRadius);
			var t = Mathf.InverseLerp (0, maxAccuracyRadius, AccuracyRadius);
			CrosshairsScale = Mathf.Lerp (1, maxCrosshairsScale, t);
		}
		
			
		// Cos at twice the step rate gives y two cycles per x cycle, tracing a figure-eight. Only
		// local x and y are overwritten; z is kept.
		var x = bobAmountX * Mathf.Sin (PlayerControl.StepCounter);
		var y = bobAmountY * Mathf.Cos (PlayerControl.StepCounter * 2);
		
		var position = tr.localPosition;
		position.x = x;
		position.y = y;
		tr.localPosition = position;
		
	}
	
	public void OnDrawGizmos_old() {
		// Draws the blade query of Shoot: the yellow sphere, a blue sphere of the same radius on
		// each overlapped collider's centre, and a red ray from the camera to that centre.
		if (weaponType == WeaponType.Blade) {
			Vector3 sphereCenter = Camera.main.transform.TransformPoint (bladeOffset);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(sphereCenter, bladeRadius);
			
			var layer = 11;
			var layerMask = 1 << layer;
			
			foreach (var obj in Physics.OverlapSphere(sphereCenter, bladeRadius, layerMask)) {
				var origin = Camera.main.transform.position;
				
				var target = obj.bounds.center;
				
				
				Gizmos.color = Color.blue;
				Gizmos.DrawWireSphere(target, bladeRadius);
				
				Gizmos.color = Color.red;
				Gizmos.DrawRay(origin, target - origin);

			}
		}
	}
	
	public float AccuracyRadius {
		get { return _accuracyRadius; }
		set { _accuracyRadius = value; }
	}
	
	public float CrosshairsScale {
		get { return _crosshairsScale; }
		set { _crosshairsScale = value; }
	}
}
