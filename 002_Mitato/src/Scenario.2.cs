using System;
using System.Collections.Generic;

using UnityEngine;



[Serializable()]
public partial class Scenario : ScriptableObject {
	
	
	/// <summary>
	/// Lazily yields waypoint positions in list order; positions are read at enumeration time.
	/// </summary>
	public IEnumerable<Vector3> path {
		get {
			
			foreach (Transform wp in waypoints) {
				
				yield return wp.position;
			}
		}
	}
	
	
	public IEnumerable<Vector3> fallback {
		get {
			
			foreach (Transform wp in fallback_points) {
				
				yield return wp.position;
			}
		}
	}
}
