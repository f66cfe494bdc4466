/*
 * Provides two lazy lookups over touchAreas. One yields areas whose fingerId equals the given
 * finger under Boo runtime equality, and the other yields areas whose BeginArea contains the touch
 * position.
 */
using System;
using System.Collections.Generic;

using Boo.Lang.Runtime;

using UnityEngine;



[Serializable()]
public partial class TouchGui : MonoBehaviour {
	
	
	private IEnumerable<TouchArea> item_found_for(object finger) {
		
		foreach (TouchArea area in touchAreas) {

			if (RuntimeServices.EqualityOperator(area.fingerId, finger)) {
				
				yield return area;
			}
		}
	}
	
	
	private IEnumerable<TouchArea> item_found_at(Touch point) {
		
		foreach (TouchArea area in touchAreas) {
			
			if (area.BeginArea.Contains(point.position)) {
				
				yield return area;
			}
		}
	}
}
