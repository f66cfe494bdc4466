/*
 * Scatters decal planes on nearby surfaces around a point, such as where a hit lands. Each drop
 * casts a ray in a random direction up to scope. Each ray that hits spawns a randomly textured,
 * randomly shrunk plane that removes itself after a random delay.
 */
using Mitato;
using UnityEngine;

public class Splatter : MonoBehaviour
{
	public GameObject plane;
	public Texture[] textures;
	public int[] layers;
	public float destroy_on;
	public int min_drops;
	public int max_drops;
	public double scope;
	public double scaler;
	public double surface_separation = 0.01;

	public Splatter()
	{
		destroy_on = 3f;
		min_drops = 30;
		max_drops = 60;
		scope = 2.5;
		scaler = 0.25;
	}

	public void Splat(Vector3 spot)
	{
		// The int overload excludes the maximum, so the defaults give 30 to 59 rays, and a ray
		// that hits nothing adds no drop.
		int count = Random.Range(min_drops, max_drops);
		int layer_mask = 0;

		// Each listed layer sets one bit in the mask: layers {8, 9} give 768.
		foreach (int layer in layers) layer_mask |= 1 << layer;
		for (int i = 0; i < count; i++)
		{
			RaycastHit hit;
			if (!Physics.Raycast(spot, Random.onUnitSphere, out hit, (float)scope, layer_mask)) continue;
			// Lifting the plane by surface_separation along the normal keeps it from sitting
			// inside the surface it lies on.
			GameObject hole = (GameObject)Instantiate(plane, hit.point + hit.normal * (float)surface_separation, Quaternion.FromToRotation(Vector3.up, hit.normal));
			hole.renderer.material.mainTexture = textures[Random.Range(0, textures.Length)];
			double rnd = Random.value * scaler;
			Vector3 scale = hole.transform.localScale;
			scale.x = (float)(scale.x * rnd);
			scale.z = (float)(scale.z * rnd);
			hole.transform.localScale = scale;
			// With destroy_on at 3, each drop lasts between 0.3 and 3 seconds.
			Destroy(hole, Random.Range((float)(destroy_on * 0.1), destroy_on));
		}
	}

	public void OnHit(HitInfo hi)
	{
		Splat(hi.hit.point);
	}
}
