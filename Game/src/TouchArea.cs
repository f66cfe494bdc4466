using UnityEngine;

/// <summary>
/// A screen area in the 800x480 GUI space that one finger latches onto. A touch must begin inside
/// BeginArea; it presses while inside LatchArea, so a joystick can follow the finger past its base.
/// </summary>
public class TouchArea
{
	public Rect BeginArea;
	public Rect LatchArea;

	/// <summary>
	/// The latched finger, -1 while the area is free.
	/// </summary>
	public int fingerId = -1;

	public System.Action<TouchInput> OnBegan;
	public System.Action<TouchInput> OnPressed;
	public System.Action<TouchInput> OnMoved;
	public System.Action<TouchInput> OnStationary;
	public System.Action<TouchInput> OnEnded;
	public System.Action<TouchInput> OnCanceled;
	public System.Action<TouchInput> OnTapped;

	public Texture normalTexture;
	public Texture pressedTexture;
	public Vector2 centerPosition;

	public TouchArea(Rect area) : this(area, area) {
	}

	public TouchArea(Rect beginArea, Rect latchArea) {
		BeginArea = beginArea;
		LatchArea = latchArea;
	}

	public bool containsPoint(Vector2 point) {
		return BeginArea.Contains(point);
	}

	/// <summary>
	/// Latches a free area onto a touch that begins inside it.
	/// </summary>
	public bool attach(TouchInput touch) {
		if (fingerId != -1 || !containsPoint(touch.position)) return false;
		fingerId = touch.fingerId;
		Fire(OnBegan, touch);
		Fire(OnPressed, touch);
		return true;
	}

	/// <summary>
	/// A later phase of the latched finger; Ended and Canceled free the area.
	/// </summary>
	public void Touched(TouchInput touch) {
		bool inside = LatchArea.Contains(touch.position);
		switch (touch.phase) {
		case TouchPhase.Moved:
			Fire(OnMoved, touch);
			if (inside) Fire(OnPressed, touch);
			break;
		case TouchPhase.Stationary:
			Fire(OnStationary, touch);
			if (inside) Fire(OnPressed, touch);
			break;
		case TouchPhase.Ended:
			fingerId = -1;
			Fire(OnEnded, touch);
			if (inside) Fire(OnTapped, touch);
			break;
		case TouchPhase.Canceled:
			fingerId = -1;
			Fire(OnCanceled, touch);
			break;
		}
	}

	private static void Fire(System.Action<TouchInput> handler, TouchInput touch) {
		if (handler != null) handler(touch);
	}
}
