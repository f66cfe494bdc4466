/*
 * Routes touches to on-screen touch areas and draws those areas. Each frame the touches are
 * converted into 800x480 GUI coordinates. A touch that begins is attached to the first area
 * containing it, and later phases of that finger go to the area whose fingerId matches. OnGUI
 * draws every area under the scaled GUI matrix and then restores the previous matrix.
 */
using Mitato;
using UnityEngine;

public partial class TouchGui : MonoBehaviour
{
	public string years;
	public TouchArea[] touchAreas;

	TouchArea LatchedArea(object fingerId)
	{
		foreach (TouchArea area in touchAreas)
		{
			if (object.Equals(area.fingerId, fingerId))
				return area;
		}
		return null;
	}

	void TryLatch(TouchInput touch)
	{
		foreach (TouchArea area in touchAreas)
		{
			if (area.containsPoint(touch.position))
			{
				area.attach(touch);
				return;
			}
		}
	}

	public Boo.Lang.List<TouchInput> Touches
	{
		get
		{
			Boo.Lang.List<TouchInput> touches = new Boo.Lang.List<TouchInput>();
			foreach (Touch touch in Input.touches)
			{
				TouchInput newTouch = new TouchInput();
				// Screen touches have their origin at the bottom left and GUI coordinates at the
				// top left, so y is flipped before the inverse scale maps pixels back to base
				// units.
				newTouch.position = GUIHelper.ScaledMatrix.inverse.MultiplyVector(new Vector2(touch.position.x, GUIHelper.ScreenHeight - touch.position.y));
				// Deltas are only scaled, not flipped, so their y keeps the screen's upward
				// direction.
				newTouch.deltaPosition = GUIHelper.ScaledMatrix.inverse.MultiplyVector(new Vector2(touch.deltaPosition.x, touch.deltaPosition.y));
				newTouch.deltaTime = touch.deltaTime;
				newTouch.fingerId = touch.fingerId;
				newTouch.phase = touch.phase;
				touches.Add(newTouch);
			}
			return touches;
		}
	}

	public void Update()
	{
		foreach (TouchInput touch in Touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				TryLatch(touch);
			}
			else
			{
				TouchArea area = LatchedArea(touch.fingerId);
				if (area != null) area.Touched(touch);
			}
		}
	}

	public void OnGUI()
	{
		Matrix4x4 oldMatrix = GUI.matrix;
		GUI.matrix = GUIHelper.ScaledMatrix;

		foreach (TouchArea area in touchAreas)
		{
			GUIHelper.DrawTexture(area.normalTexture, area.centerPosition);
			// A fingerId other than -1 draws the pressed texture over the normal one.
			if (area.fingerId != -1) GUIHelper.DrawTexture(area.pressedTexture, area.centerPosition);
			GUI.Box(area.BeginArea, "WW");
		}

		GUI.matrix = oldMatrix;
	}
}
