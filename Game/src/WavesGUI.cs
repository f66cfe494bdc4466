/*
 * Shows the current wave's banner while GameLogic.state is BeginningWave, plays a sound when it
 * starts, and switches the state to PlayingWave after duration seconds. OnGUI fades the banner in
 * over the first half and out over the second.
 */
using UnityEngine;

using Mitato;


public class WavesGUI : MonoBehaviour
{
  public float    duration = 6;

  public Texture[] textures;

  public AudioClip startWaveSound;

  protected float elapsed;

//METHODS
  public void Update()
  {
    if(GameLogic.state == GameLogic.State.BeginningWave) {
      // elapsed is 0 only on the first counted frame, so the sound plays once per wave.
      if(elapsed == 0)
        audio.PlayOneShot(startWaveSound);

      elapsed += Time.deltaTime;
      if(elapsed > duration) {
        elapsed = 0;

        GameLogic.state = GameLogic.State.PlayingWave;
      }
    }
  }

  public void OnGUI()
  {
    if(GameLogic.state != GameLogic.State.BeginningWave)   return;
    if(PauseGui.on)                                     return;

    var matrix = GUI.matrix;

    GUI.matrix = GUIHelper.ScaledMatrix;

    float t;
    float i;

    if(elapsed < duration * 0.5) {
      t = Mathf.InverseLerp(0, duration * 0.5f, elapsed); 
      i = Easing.EaseOutQuint(t);

    } else {
      // The reversed bounds make t fall from 1 to 0: with duration 6, elapsed 4.5 gives 0.5.
      t = Mathf.InverseLerp(duration, duration * 0.5f, elapsed);
      i = Easing.EaseInQuint(t);
    }

    Color color = GUI.color;
    color.a = i;
    GUI.color = color;
    GUI.depth = 0;

    DrawWave();

    GUI.matrix = matrix;
  }

//DRAW
  public void DrawWave()
  {
    // GameLogic.wave indexes textures directly, so there must be one texture per wave.
    var texture = textures[GameLogic.wave];

    GUIHelper.DrawTexture(texture, new Vector2(400, 240));
  }
}
