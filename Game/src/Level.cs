/*
 * Per-level data: Start resets the kill count, money and wave index, and the drop methods spawn
 * pickups where zombies die.
 */
using UnityEngine;

[System.Serializable]
public class Level{

  public int   wavesCount = 1;
  public Wave[]waves;

  public int       drop_items_count = 1;
  public ItemBehaviour[] drop_items;
  public float     drop_items_probability = 1f;

  public int prize_items_count = 1;
  public ItemBehaviour[] prize_items;

  public float start_delay;
  public float end_delay;

  public void Start(){
    GameLogic.zombiesKilled = 0;
    MoneyManager.Start();
    GameLogic.wave = 0;
  }

  public void DropItem(Vector3 position){
    // Random.value can reach 1, so a probability of 1 always drops one random item.
    if(Random.value <= drop_items_probability){
      var item = drop_items[Random.Range(0, drop_items.Length)];
      Object.Instantiate(item, position + Vector3.up * 0.3f, Quaternion.identity);
    }
  }

  public void DropPrize(Vector3 position){

    int layerMask = 1 << 12;

    foreach(var prize in prize_items){
      var pos = position;
      // Integer Random.Range excludes its max, so offsets run from -2 to 1; a prize is placed only
      // if a 5-unit ray cast down from 1 above hits layer 12.
      pos.x += Random.Range(-2, 2);
      pos.z += Random.Range(-2, 2);

      var hit = new RaycastHit();
      if(Physics.Raycast(pos + Vector3.up, Vector3.down, out hit, 5, layerMask)){
        Object.Instantiate(prize, hit.point + Vector3.up * 0.3f, Quaternion.identity);
      }
    }

  }
}
