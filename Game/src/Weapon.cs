/*
 * Weapon settings asset holding firing, accuracy, crosshair and bob parameters plus an ammo asset.
 * The weapon's own stock is kept in preferences under stock_pref_key, with stock_start passed as
 * the default.
 */
using UnityEngine;

[System.Serializable]
public class Weapon:ScriptableObject{

  public GameObject weaponPrefab;

  public float weightedSpeed = 1f;

  public int concurrentShots = 10;
  public float delayHit = 0f;
  public float  timeBetweenShots = 1f;
  public int   damage;

  public float scope = 5f;

  public Ammo  ammo;

  public AudioClip fireSound;
  public AudioClip cantFireSound;

  public GameObject proyectile;
  public float proyectileForce = 25f;

  public string weaponName;

  public string  stock_pref_key;
  public int    stock_start;

  public float   accuracyError;
  public float   accuracyRecoverSpeed = 1f;
  public float   maxAccuracyRadius;

  public Texture crosshairs;
  public float   maxCrosshairsScale = 2f;

  public float   bobAmountX = 0.050f;
  public float   bobAmountY = 0.025f;

  public GameObject shoot_effect;

  /// <summary>
  /// Not serialized by Unity, since it is neither public nor marked SerializeField.
  /// </summary>
  protected Animation _animation;

  public int stock{
    get{
      return Mitato.Prefs.Get(stock_pref_key, stock_start);
    }
    set{
      Mitato.Prefs.Set(stock_pref_key, value);
    }
  }

  public bool available{
    get{
      // Any nonzero stock, including negative values, makes the weapon available.
      return stock != 0;
    }
  }

  public Animation animation{
    get{ return _animation; }
    set{ _animation = value; }
  }
}
