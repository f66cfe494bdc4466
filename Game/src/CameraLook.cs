/*
 * Turns mouse or touch input from the static delta into a smoothed, clamped local yaw and pitch,
 * frozen while the pause menu is on.
 */
using UnityEngine;
using System;

[Serializable]
public class CameraLook : MonoBehaviour
{
	[NonSerialized]
	static public Vector2 delta;
	public Vector2 clamp = new Vector2(360, 160);
	public Vector2 sensitivity = new Vector2(2, 2);
	public Vector2 smoothing = new Vector2(3, 3);
	
	protected Transform tr;
	protected Vector2 saved;
	protected Vector2 smooth;
	
	public void Awake() { tr = transform; }
	public void Update() {
		if(PauseGui.on) return;
		
		Vector2 d = delta;
		d.Scale(sensitivity);
				
		// With smoothing 3, smooth moves a third of the way toward the new input each frame.
		smooth.x = Mathf.Lerp(smooth.x, d.x, 1 / smoothing.x);
		smooth.y = Mathf.Lerp(smooth.y, d.y, 1 / smoothing.y);
		
		saved += smooth;
		
		// A clamp of 160 limits the angle to ±80 degrees; 360 or more leaves that axis free.
		if(clamp.x < 360) saved.x = Mathf.Clamp(saved.x, -clamp.x * 0.5f, clamp.x * 0.5f);
		if(clamp.y < 360) saved.y = Mathf.Clamp(saved.y, -clamp.y * 0.5f, clamp.y * 0.5f);

		tr.localRotation = Quaternion.Euler(-saved.y, saved.x, 0);
	}
}
