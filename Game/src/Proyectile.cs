/*
 * A projectile with impact set explodes on its first collision. Otherwise it plays a hit sound on
 * each collision and explodes explode_on seconds after Start, four by default. Exploding spawns
 * the explosion object at the projectile's position and rotation and destroys the projectile.
 */
using System.Collections;
using UnityEngine;

public class Proyectile : MonoBehaviour
{
	public bool impact;
	public float explode_on;
	public AudioClip hitSound;
	public GameObject explosion;

	public Proyectile()
	{
		explode_on = 4f;
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (impact) Explode(); else audio.PlayOneShot(hitSound);
	}

	public void Start()
	{
		if (!impact)
			StartCoroutine(DelayExplode());
	}

	public IEnumerator DelayExplode()
	{
		yield return new WaitForSeconds(explode_on);
		Explode();
	}

	public void Explode()
	{
		Instantiate(explosion, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
