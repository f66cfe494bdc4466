using UnityEngine;

/// <summary>
/// A touch in the 800x480 GUI space, as TouchManager builds it from the engine's touches; a new one
/// is a blank touch.
/// </summary>
public class TouchInput
{
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public int fingerId;
	public TouchPhase phase;
}
