/*
 * Spawns particle at each hit, 0.1 out along the normal and optionally aligned to it, then
 * destroys it after destroy_on seconds; particles named Blood are throttled to one per
 * blood_frecuency seconds.
 */
using UnityEngine;

[System.Serializable]
public class HitReceiver:MonoBehaviour{

  public GameObject particle;
  public float destroy_on = 2.0f;
  public bool normalRotation = true;

  protected float last_blood = 0;
  protected double blood_frecuency = 0.1;

  public void OnHit(HitInfo hi){

    if(particle.name == "Blood"){
      if(Time.time - last_blood >= blood_frecuency){
        last_blood = Time.time;
      }else{
        return;
      }
    }

    Vector3    point = hi.hit.point + hi.hit.normal * 0.1f;
    Quaternion rotation = normalRotation ? Quaternion.FromToRotation(Vector3.up, hi.hit.normal) : Quaternion.identity;

    var bit = (GameObject)Instantiate(particle, point, rotation);

    Destroy(bit, destroy_on);

  }

}
