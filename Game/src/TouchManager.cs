/*
 * Converts Unity touches into TouchInput values in GUI coordinates and routes them to registered
 * touch areas. Each Update offers a touch that has just begun to the areas in registration order
 * until one attaches it. Every later phase of that finger goes only to the area whose fingerId
 * matches, and is dropped if none matches.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public partial class TouchManager
{
	private List<TouchArea> _touchAreas;

	public TouchManager () {
		_touchAreas = new List<TouchArea>();
	}

	/// <summary>
	/// The cast throws InvalidCastException for a non-null argument that is not a TouchArea.
	/// </summary>
	public void Add(object touchArea) {
		_touchAreas.Add((TouchArea)touchArea);
	}
	
	public void AddButton(Rect rect, System.Action<TouchInput> OnTapped) {
		var touchArea = new TouchArea(rect);
		touchArea.OnTapped = OnTapped;
		Add(touchArea);
	}
	
	public void AddButton(Rect rect, System.Action<TouchInput> OnPressed, System.Action<TouchInput> OnEnded) {
		var touchArea = new TouchArea(rect);
		touchArea.OnPressed = OnPressed;
		touchArea.OnEnded   = OnEnded;
		Add(touchArea);
	}
	
	/// <summary>
	/// object.Equals compares the boxed ids by value, and the first matching area in list order
	/// wins.
	/// </summary>
	private TouchArea LatchedArea(object fingerId) {
		foreach(TouchArea area in _touchAreas) {
			if (object.Equals(area.fingerId, fingerId)) {
				return area;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Stops at the first area whose attach returns true, so earlier-registered areas take
	/// precedence where areas overlap.
	/// </summary>
	private void TryLatch(TouchInput touch) {
		foreach(TouchArea area in _touchAreas) {
			if (area.attach(touch)) break;
		}
	}
	
	
	/// <summary>
	/// Builds a fresh list on every read. Unity measures touch y from the bottom, so y is flipped
	/// against the GUI screen height before the inverse GUI scale matrix maps the point into GUI
	/// space. deltaPosition only goes through the matrix.
	/// </summary>
	public List<TouchInput> Touches {
		get {
			var result = new List<TouchInput>();
			foreach (Touch item in Input.touches) {
				var touch = new TouchInput();
				touch.position = Mitato.GUIHelper.ScaledMatrix.inverse.MultiplyVector(
					new Vector2(item.position.x, Mitato.GUIHelper.ScreenHeight - item.position.y)
				);
				touch.deltaPosition = Mitato.GUIHelper.ScaledMatrix.inverse.MultiplyVector(
				    new Vector2(item.deltaPosition.x, item.deltaPosition.y)
				);
				touch.deltaTime = item.deltaTime;
				touch.fingerId = item.fingerId;
				touch.phase = item.phase;
				result.Add(touch);
			}
			return result;
		}
	}
	
	
	public void Update() {
		foreach (TouchInput item in Touches) {
			
			if (item.phase == TouchPhase.Began) {
				TryLatch(item);
			} else {			
				var area = LatchedArea(item.fingerId);
				if (area != null)
					area.Touched(item);
			}
		}
	}
	
	public void DebugGUI() {
		var dark_red                = new Color(.5f, 0, 0, .7f);
		var transparent_dark_green  = new Color(0, 0.5f, 0, .2f);
		var transparent_red         = new Color(1, 0, 0, .2f);
		var transparent_green       = new Color(0, 1, 0, .2f);
		
		var transparent_blue        = new Color(0, 0, 1, .2f);
		
		foreach (var area in _touchAreas) {
			// An area whose fingerId is not -1 is drawn in bright green and red, otherwise in
			// darker tones.
			if (area.fingerId != -1) {
				GUI.DrawTexture(area.LatchArea, Mitato.GUIHelper.ColoredTexture(transparent_green));
				GUI.DrawTexture(area.BeginArea, Mitato.GUIHelper.ColoredTexture(transparent_red));
			}
			else {
				GUI.DrawTexture(area.LatchArea, Mitato.GUIHelper.ColoredTexture(transparent_dark_green));
				GUI.DrawTexture(area.BeginArea, Mitato.GUIHelper.ColoredTexture(dark_red));
			}
		}
		
		foreach (var touch in Touches) {
			// Each live touch is marked with a 20×20 square centred on its position.
			var touchRect = new Rect(touch.position.x - 10, touch.position.y - 10, 20, 20);
			GUI.DrawTexture(touchRect, Mitato.GUIHelper.ColoredTexture(transparent_blue));
		}
	}
}
