/*
 * Holds the player's health in one static value shared by every instance, plays hit and death
 * sounds, and shows a fading damage overlay. ApplyDamage lowers health and starts or deepens the
 * overlay. Update fades it and steps back through the textures, and once health is zero it counts
 * down dieAfter before loading "YouDied".
 */
using UnityEngine;

using Mitato;

public class HealthManager : MonoBehaviour
{
  public bool       inmortal;

  public AudioClip   attackedSound;
  public AudioClip   deadSound;
  public float      dieAfter;

  public Texture[]  textures;
  public Texture    dead_texture;

  protected float   fadeSpeed = 0.3f;
  protected float   alpha;
  protected int     fadeDir = 10;
  protected bool    fadeOut;

  protected int     texture_index;

  [System.NonSerialized]
  protected static int _health;

  public static int Health {
    get { return _health; }
    set { _health = Mathf.Clamp(value, 0, 100); }
  }

  public static bool isDead {
    get { return Health == 0; }
  }


//METHODS
  public void Awake()
  {
    Health = 100;
  }

  public void Update()
  {
    if(fadeOut) {
      // Only the Clamp below makes alpha exactly 1 or 0, which flips the direction: from 0,
      // fadeDir 10 raises alpha 3 per second, and from 1 it drops 0.3 per second.
      if(alpha == 1)
        fadeDir = -1;

      if(alpha == 0)
        fadeDir = 10;

      alpha += fadeDir * fadeSpeed * Time.deltaTime;
      alpha = Mathf.Clamp(alpha, 0, 1);

      // Each texture above the first is held until alpha falls below 0.6, then alpha jumps back to
      // 0.8 one texture lower; only the first fades fully out.
      if(alpha < 0.6f && fadeDir == -1 && texture_index > 0) {
        texture_index--;
        alpha = 0.8f;
      }

      if(alpha == 0 && fadeDir == -1) {
        fadeOut = false;
      }
    }

    if(isDead) {
      dieAfter -= Time.deltaTime;

      if(dieAfter < 0)
		Application.LoadLevel("YouDied");
    }
  }

  public void ApplyDamage(int damage)
  {
  //not appliying damage to the player, for testing
    if(inmortal)                                    return;

    if(isDead)                                      return;

    Health -= damage;

  //play sounds
    if(Health > 0) {
      audio.PlayOneShot(attackedSound);

    } else {
      Health = 0;
      audio.PlayOneShot(deadSound);
    }

  //fade in GUI
    if(fadeOut) {
      if(texture_index < textures.Length - 1)
        texture_index++;

    } else {
      texture_index = 0;
      fadeOut = true;
    }

    fadeDir = 5;
  }

  public void OnExplosion(Explosion explosion)
  {
    // Measured from 1.5 units above this object: damage 100 at distance 4 applies 25, truncated to
    // int.
    float distance = (Vector3.up * 1.5f + transform.position - explosion.position).magnitude;

    ApplyDamage((int)(explosion.damage / distance));
  }
  
  
//GUI
  public void OnGUI()
  {
    var matrix = GUI.matrix;
    GUI.matrix = GUIHelper.ScaledMatrix;

	if (isDead) {
      GUIHelper.DrawBackground(dead_texture);

    } else if(fadeOut) {
      Color color = GUI.color;
      color.a = alpha;
      GUI.color = color;

      GUIHelper.DrawBackground(textures[texture_index]);
    }

    GUI.matrix = matrix;
  }
}
