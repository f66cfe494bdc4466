/*
 * Runs the wave loop of a level. Awake copies the inspector flags into statics, finds the
 * Player-tagged object and starts the selected scenario, level and wave. Update drives a single
 * countdown, speed_timer, that serves in turn as the level start delay, the spawn interval and the
 * end delay. It moves state from None to BeginningWave, and from PlayingWave through EndingWave to
 * the next wave or to LevelManager.LevelCleared. The static state, indices and counters are shared
 * with Level and LevelManager.
 */
using UnityEngine;

[System.Serializable]
public class GameLogic:MonoBehaviour{

  public enum State{
    None,
    BeginningWave,
    PlayingWave,
    EndingWave,
    LevelWon,
    PreInterstitial,
    PostInterstitial,
    VideoReward,
    PostVideoReward
  }

  [System.NonSerialized]
  static public State state = State.None;

  [System.NonSerialized]
  static public int zombiesKilled = 0;

  [System.NonSerialized]
  static public  int scenario, level, wave;

  [System.NonSerialized]
  static public bool debug = false, cheat = false, cheated = false;

  /// <summary>
  /// Seconds spent in the current ad state.
  /// </summary>
  [System.NonSerialized]
  static public float elapsed;

  public ZombieFSM     zombiePrefab;
  public Scenario[]    scenarios;

  public bool debugOn, cheatOn;

  protected GameObject player;
  protected float speed_timer;

  /// <summary>
  /// Throws if the static scenario, level or wave index is outside its array.
  /// </summary>
  public Scenario CurrentScenario{ get{ return scenarios[scenario]; } }
  public Level    CurrentLevel   { get{ return CurrentScenario.levels[level]; } }
  public Wave     CurrentWave    { get{ return CurrentLevel.waves[wave]; } }
  public bool     OnLastWave     { get{ return wave == (CurrentLevel.waves.Length - 1); } }

  static public bool LevelWon{
    get{
      return state == State.LevelWon && !HealthManager.isDead;
    }
  }

  public void Awake(){
    debug = debugOn;
    cheat = cheatOn;
    // Index of the last scenario, which LevelManager uses to decide whether clearing a final level
    // unlocks another scenario.
    LevelManager.last_scenario = scenarios.Length - 1;

    // LoadLevel does not stop this method, so the player lookup and StartScenario still run.
    if(cheat && !cheated){
      Application.LoadLevel("Market");
    }

    player = GameObject.FindGameObjectWithTag("Player");
    StartScenario();
  }

  public void StartScenario(){
    // A level begins in None, whatever state the last one was left in.
    state = State.None;
    CurrentScenario.Start();
    CurrentLevel.Start();
    CurrentWave.Start();

    // The first countdown is the level's start delay, and Update flips None to BeginningWave once
    // it passes zero.
    speed_timer = CurrentLevel.start_delay;
  }

  public void StartNextWave(){
    wave += 1;
    CurrentWave.Start();
  }

  public Vector3 RandomWayPoint{ 
    get{
      return CurrentScenario.WayPoints[Random.Range(0, CurrentScenario.WayPoints.Length)];
    }
  }
  
  public Vector3 RandomStartPoint{ 
    get{
      return CurrentScenario.StartPoints[Random.Range(0, CurrentScenario.StartPoints.Length)];
    }
  }

  public void Update(){
    speed_timer -= Time.deltaTime;

    if(state == State.None && speed_timer < 0){
      state = State.BeginningWave;
    }

    if(state == State.PlayingWave && speed_timer < 0){

      // Each expiry restarts the timer with the wave's interval, so at most one zombie spawns per
      // speed seconds; with speed 5 and limit 3, the third arrives ten seconds after the first.
      speed_timer = CurrentWave.speed;

      if(CurrentWave.zombiesOnStage < CurrentWave.limit && CurrentWave.zombiePresets.Count > 0){
        CreateZombie((ZombiePreset)CurrentWave.zombiePresets.Pop(), RandomStartPoint);
      }

      // Checked after the spawn, so a wave ends only once every queued preset has spawned and
      // every spawned zombie has been destroyed.
      if(CurrentWave.zombiesLeft == 0){
        speed_timer = CurrentLevel.end_delay;
        state = State.EndingWave;
      }

    }

    if(state == State.EndingWave && speed_timer < 0){
      if(OnLastWave){
        state = State.None;
        LevelManager.LevelCleared();
      }else{
        state = State.BeginningWave;
        StartNextWave();
      }
    }
  }

  public void CreateZombie(ZombiePreset zombiePreset, object spot){

    // spot is unboxed, so anything but a boxed Vector3 throws InvalidCastException.
    var new_zombie = (ZombieFSM)Instantiate(zombiePrefab, (Vector3)spot, Quaternion.identity);

    new_zombie.life = zombiePreset.life;
    new_zombie.damage = zombiePreset.damage;
    new_zombie.transform.localScale *= zombiePreset.scale;
    new_zombie.target = player.transform;

    new_zombie.battleStanceSpeed = zombiePreset.battleStanceSpeed;
    new_zombie.patrollingSpeed   = zombiePreset.patrollingSpeed;
    new_zombie.pursuingSpeed     = zombiePreset.pursuingSpeed;

    new_zombie.battleStanceDelay = zombiePreset.battleStanceDelay;

    new_zombie.smashClipSpeed = zombiePreset.smashClipSpeed;
    new_zombie.hitSound = zombiePreset.hitSound;
    new_zombie.deadSound = zombiePreset.deadSound;

    var root = new_zombie.gameObject.transform.Find("ControlArmature/root");

    if(zombiePreset.material){
      root.renderer.material = zombiePreset.material;
    }

    if(zombiePreset.mesh){
      // Instantiated so the zombie gets its own mesh copy rather than the preset's asset.
      var mesh = (Mesh)Instantiate(zombiePreset.mesh);
      var sk_mr = root.GetComponent<SkinnedMeshRenderer>();
      sk_mr.sharedMesh = mesh;
    }
    // Init runs after every field and renderer change above.
    new_zombie.Init();

    CurrentWave.zombiesOnStage += 1;
  }

  public void DestroyZombie(ZombieFSM zombie){
    // The object lingers for dead_destroy_after seconds, but it stops counting as on stage at
    // once.
    Destroy(zombie.gameObject, zombie.dead_destroy_after);
    CurrentWave.zombiesOnStage -= 1;
    zombiesKilled += 1;

    // The kill that empties the last wave drops the level prizes, and every other kill may drop a
    // regular item.
    if(OnLastWave && CurrentWave.zombiesLeft == 0){
      CurrentLevel.DropPrize(zombie.transform.position);
    }else{
      CurrentLevel.DropItem(zombie.transform.position);
    }
  }

}
