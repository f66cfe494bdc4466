/*
 * Plays a sound, waits 0.1 seconds, then sends OnExplosion with itself to each collider within
 * radius on layers 11 and 14. It destroys its object destroy_after seconds later.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Explosion : MonoBehaviour {
	public float destroy_after = 3f;
	public AudioClip sound;
	public float damage = 10;
	public float force = 10;
	public float radius = 5;
	
	public Vector3 position;
	
	public void Start() {
	StartCoroutine(Explode());
	}
	
	public IEnumerator Explode() {
		audio.PlayOneShot(sound);
		yield return new WaitForSeconds(0.1f);

		// Taken after the wait and kept public, so receivers can read where the blast was.
		position = transform.position;
		
		int layer1 = 11;
		int layer2 = 14;
		int layerMask = (1 << layer1) | (1 << layer2);

		Collider[] colliders = Physics.OverlapSphere (position, radius, layerMask);
		foreach (Collider collider in colliders)
			collider.gameObject.SendMessage("OnExplosion", this);
		
		yield return new WaitForSeconds(destroy_after);
		Destroy(gameObject);
	}
}
