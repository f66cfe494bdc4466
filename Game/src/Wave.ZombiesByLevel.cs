/*
 * Lazily yields each ZombiePreset in zombies in the list's own order, without reordering.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



public partial class Wave {



	public IEnumerable<ZombiePreset> zombies_sorted_by_level {
		get {
		
			foreach (ZombiePreset zombie in zombies) {
			
				yield return zombie;
			}
		}
	}
}
