using System;
using System.Collections.Generic;

using UnityEngine;



public partial class Scenario : ScriptableObject {
	
	/// <summary>
	/// Their children are the points of path and fallback.
	/// </summary>
	public Transform waypoints;
	
	public Transform fallback_points;
	
	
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
