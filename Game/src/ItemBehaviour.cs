/*
 * Pickup that spins rotationAmount degrees per frame around Y. When a Player-tagged collider
 * enters its trigger, it plays pickupSound, adds amount to health, money or a stored ammo count,
 * and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class ItemBehaviour:MonoBehaviour{

  public enum ItemType{
    Life,
    Money,
    Ammo
  }

  public ItemType type;
  public string stock_pref_key;

  public float rotationAmount = 2.0f;
  public int amount;
  public AudioClip pickupSound;

  protected Transform tr;

  public void Awake(){
    tr = transform;
  }

  public void Update(){
    tr.Rotate(new Vector3(0f, rotationAmount, 0f));
  }

  public void OnTriggerEnter(Collider collisionInfo){

    var player = collisionInfo.gameObject;


    if(player.tag == "Player"){

      player.audio.PlayOneShot(pickupSound);

      if(type == ItemType.Life){

        HealthManager.Health += amount;

      }else if(type == ItemType.Money){

        MoneyManager.Pickup(amount);

      }else if(type == ItemType.Ammo){

        // Adds to the count under stock_pref_key, passing 0 as the default.
        Mitato.Prefs.Set(stock_pref_key, Mitato.Prefs.Get(stock_pref_key, 0) + amount);

      }

      Destroy(this.gameObject);
    }
  }
}
