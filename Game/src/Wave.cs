/*
 * Wave data plus runtime counters: Start resets the on-stage count and rebuilds the queue of
 * presets that GameLogic pops to spawn.
 */
using UnityEngine;

[System.Serializable]
public partial class Wave{

  public int    zombiesCount = 1;
  public ZombiePreset[] zombies;

  public float  speed = 5f;
  // Max amount of zombies that can be on stage
  public int limit;

  protected Boo.Lang.List _zombiePresets;
  protected int _zombiesOnStage;

  public int zombiesLeft{
    get{
      // Counts spawned and still-queued zombies, so 2 on stage and 3 queued give 5, and 0 ends the
      // wave.
      return zombiesOnStage + zombiePresets.Count;
    }
  }

  public void Start(){
    zombiesOnStage = 0;
    zombiePresets = new Boo.Lang.List(zombies_sorted_by_level);
  }

  public Boo.Lang.List zombiePresets{
    get{ return _zombiePresets; }
    set{ _zombiePresets = value; }
  }

  public int zombiesOnStage{
    get{ return _zombiesOnStage; }
    set{ _zombiesOnStage = value; }
  }
}
