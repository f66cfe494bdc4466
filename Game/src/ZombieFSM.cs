using UnityEngine;

/// <summary>
/// A zombie's state machine: it patrols between way points, pursues the target once it sees it,
/// smashes it from the battle stance and dies once its life runs out. GameLogic.CreateZombie sets
/// the preset's values, then calls Init.
/// </summary>
public class ZombieFSM:MonoBehaviour{

  public enum State{
    Patrolling,
    Pursuing,
    BattleStance,
    Dead
  }

  public int   life;
  public int   damage;
  public Transform target;

  public float patrollingSpeed;
  public float pursuingSpeed;
  public float battleStanceSpeed;
  public float battleStanceDelay;
  public float smashClipSpeed;

  public AudioClip hitSound;
  public AudioClip deadSound;

  public float sightDistance = 20f;
  public float attackDistance = 2f;
  public float dead_destroy_after = 3f;

  public string walkClip  = "Zomb_Walk";
  public string runClip   = "Zomb_Run";
  public string smashClip = "Zomb_Smash";

  protected State state = State.Patrolling;
  protected Vector3 wayPoint;
  protected float smash_timer;

  protected Transform tr;
  protected CharacterController controller;
  protected GameLogic gameLogic;


  public void Init(){
    tr = transform;
    controller = GetComponent<CharacterController>();
    gameLogic = (GameLogic)FindObjectOfType(typeof(GameLogic));
    wayPoint = gameLogic.RandomWayPoint;
    state = State.Patrolling;
  }

  public void Update(){
    if(state == State.Dead || tr == null) return;

    float distance = FlatDistance(target.position);

    if(state == State.Patrolling){
      animation.CrossFade(walkClip);
      // A new way point once the current one is reached.
      if(FlatDistance(wayPoint) < 1f){
        wayPoint = gameLogic.RandomWayPoint;
      }
      MoveTo(wayPoint, patrollingSpeed);

      if(distance < sightDistance){
        state = State.Pursuing;
      }
    }else if(state == State.Pursuing){
      animation.CrossFade(runClip);
      MoveTo(target.position, pursuingSpeed);

      if(distance < attackDistance){
        smash_timer = battleStanceDelay;
        state = State.BattleStance;
      }
    }else if(state == State.BattleStance){
      if(distance > attackDistance){
        state = State.Pursuing;
        return;
      }
      // Closes in up to half the attack distance.
      if(distance > attackDistance * 0.5f){
        MoveTo(target.position, battleStanceSpeed);
      }

      smash_timer -= Time.deltaTime;
      if(smash_timer <= 0){
        smash_timer = battleStanceDelay;
        animation[smashClip].speed = smashClipSpeed;
        animation.Play(smashClip);
        target.SendMessage("ApplyDamage", damage);
      }
    }
  }

  public void OnHit(HitInfo hi){
    if(state == State.Dead) return;

    audio.PlayOneShot(hitSound);
    TakeDamage((int)hi.weapon.damage);
  }

  /// <summary>
  /// Damage falls with distance, as in HealthManager.OnExplosion.
  /// </summary>
  public void OnExplosion(Explosion explosion){
    if(state == State.Dead) return;

    float distance = (Vector3.up * 1.5f + transform.position - explosion.position).magnitude;
    TakeDamage((int)(explosion.damage / distance));
  }

  protected void TakeDamage(int amount){
    life -= amount;
    if(life <= 0){
      Die();
    }
  }

  /// <summary>
  /// Runs once: the zombie stops, can no longer be hit, and GameLogic counts it.
  /// </summary>
  protected void Die(){
    state = State.Dead;
    audio.PlayOneShot(deadSound);
    animation.Stop();
    collider.enabled = false;
    gameLogic.DestroyZombie(this);
  }

  protected float FlatDistance(Vector3 point){
    Vector3 d = point - tr.position;
    d.y = 0;
    return d.magnitude;
  }

  protected void MoveTo(Vector3 point, float speed){
    Vector3 d = point - tr.position;
    d.y = 0;
    if(d.sqrMagnitude < 0.0001f) return;

    tr.rotation = Quaternion.LookRotation(d);
    controller.SimpleMove(d.normalized * speed);
  }
}
