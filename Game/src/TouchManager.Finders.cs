/*
 * Provides the same two lazy lookups over _touchAreas. One matches areas by fingerId using Boo
 * runtime equality, and the other matches areas whose BeginArea contains the touch position.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Boo.Lang.Runtime;

using UnityEngine;



public partial class TouchManager {



	private IEnumerable<TouchArea> item_found_for(object finger) {
		
		foreach (TouchArea area in _touchAreas) {
			
			if (RuntimeServices.EqualityOperator(area.fingerId, finger)) {
				
				yield return area;
			}
		}
	}



	private IEnumerable<TouchArea> item_found_at(Touch point) {
		
		foreach (TouchArea area in _touchAreas) {
			
			if (area.BeginArea.Contains(point.position)) {
				
				yield return area;
			}
		}
	}
}
