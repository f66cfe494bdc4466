/*
 * When OnDropItem arrives, with chance frecuency, spawns one random entry of items 0.3 units above
 * this object.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class DropItem : MonoBehaviour {
	public ItemBehaviour[] items;
	public float frecuency;
	
	public DropItem() {
		this.frecuency = 0.3f;
	}
	
	public void OnDropItem() {
		if(UnityEngine.Random.value <= frecuency)
			Instantiate(items[UnityEngine.Random.Range(0, items.Length)], transform.position + Vector3.up * 0.3f, transform.rotation);
	}
}
