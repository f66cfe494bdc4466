/*
 * Per-type zombie settings; GameLogic.CreateZombie copies them onto each spawned zombie,
 * multiplies the prefab's scale by scale, and swaps mesh and material only when they are set.
 */
using UnityEngine;

[System.Serializable]
public class ZombiePreset:ScriptableObject{

  public int         damage;
  public int         life;
  public float       speed;

  public float battleStanceSpeed;
  public float patrollingSpeed;
  public float pursuingSpeed;

  public Mesh        mesh;
  public Material    material;

  public float       scale;

  public AudioClip   hitSound;
  public AudioClip   deadSound;

  public float smashClipSpeed;
  public float battleStanceDelay;
}
