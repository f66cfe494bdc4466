/*
 * Runs the in-game touch HUD. Awake registers screen regions with a TouchManager. Update feeds
 * touches to it only while neither the pause nor the help screen is shown and the player is alive.
 * The callbacks record pressed flags, the joystick direction and the camera delta, or forward
 * commands to the player object through SendMessage. OnGUI then reads those flags, plus static
 * health, money and weapon state, to draw the bars, counters and button images, with pressed
 * variants while a touch holds a button. All drawing uses an 800 by 480 layout scaled by
 * GUIHelper.ScaledMatrix.
 */
using System;
using Mitato;
using UnityEngine;

[Serializable]
public class GameGui : MonoBehaviour
{
	public GUISkin skin;
	public Texture cashIcon;
	public Texture lifeIndicatorBox;
	public Texture lifeIndicatorIcon;
	public Texture lifeIndicatorA;
	public Texture lifeIndicatorB;
	public Texture pauseButton;
	public Texture pauseButtonPressed;
	public Texture weaponLeftButton;
	public Texture weaponLeftButtonPressed;
	public Texture weaponRightButton;
	public Texture weaponRightButtonPressed;
	public Texture shootButton;
	public Texture shootButtonPressed;
	public Texture grenadeButton;
	public Texture grenadeButtonPressed;
	public Texture bulletInfinity;
	public Texture joystickBackgroundImage;
	public Texture joystickImage;
	/// <summary>
	/// Distance in layout pixels the knob image travels from joystickCenter at full deflection; it
	/// is also how far a touch must be from the centre to reach full deflection.
	/// </summary>
	public int joystickOffset = 30;
	public int smoothJoystick;
	/// <summary>
	/// Cached 1 / joystickOffset, set in Awake, so joystickOffset must not be zero; with 30 it is
	/// about 0.0333.
	/// </summary>
	protected float joystickOffsetRatio;
	/// <summary>
	/// Centre of the joystick background in the 800 by 480 layout, shared by the drawing code and
	/// the touch-to-direction conversion.
	/// </summary>
	protected Vector2 joystickCenter = new Vector2(93f, 402f);
	protected Vector2 _joystickDirection;
	protected Vector2 _cameraDelta;
	/// <summary>
	/// Tint applied to the ammo icon and bullet count while WeaponManager.WeaponReady is false.
	/// </summary>
	public Color blinkColor;
	protected GameObject _player;
	protected TouchManager touchManager = new TouchManager();
	protected WeaponManager weaponManager;
	/// <summary>
	/// Each pressed flag is set when its touch begins and cleared when it ends or is cancelled;
	/// OnGUI uses it to pick the pressed image.
	/// </summary>
	protected bool previous_weapon_pressed;
	protected bool next_weapon_pressed;
	protected bool shoot_pressed;
	protected bool grenade_pressed;
	protected bool pause_pressed;

	public void Awake()
	{
		joystickOffsetRatio = 1.0f / joystickOffset;
		_player = GameObject.FindGameObjectWithTag("Player");
		weaponManager = (WeaponManager)FindObjectOfType(typeof(WeaponManager));
		// The rects use the drawing layout: the shoot button image at 702,402 falls inside the
		// 633..763 by 343..473 shoot area, for example.
		TouchArea joystickArea = new TouchArea(new Rect(0f, 300f, 200f, 180f), new Rect(0f, 240f, 280f, 240f));
		joystickArea.OnPressed = delegate(TouchInput touch) { OnJoystickTouch(touch); };
		joystickArea.OnEnded = delegate(TouchInput touch) { OnJoystickTouchEnded(touch); };
		joystickArea.OnCanceled = delegate(TouchInput touch) { OnJoystickTouchEnded(touch); };
		touchManager.Add(joystickArea);
		TouchArea previousButtonArea = new TouchArea(new Rect(250f, 380f, 145f, 100f));
		previousButtonArea.OnBegan = delegate(TouchInput touch) { OnPreviousWeaponPressed(touch); };
		previousButtonArea.OnEnded = delegate(TouchInput touch) { OnPreviousWeaponEnded(touch); };
		previousButtonArea.OnCanceled = delegate(TouchInput touch) { OnPreviousWeaponEnded(touch); };
		touchManager.Add(previousButtonArea);
		TouchArea nextButtonArea = new TouchArea(new Rect(405f, 380f, 150f, 100f));
		nextButtonArea.OnBegan = delegate(TouchInput touch) { OnNextWeaponPressed(touch); };
		nextButtonArea.OnEnded = delegate(TouchInput touch) { OnNextWeaponEnded(touch); };
		nextButtonArea.OnCanceled = delegate(TouchInput touch) { OnNextWeaponEnded(touch); };
		touchManager.Add(nextButtonArea);
		TouchArea shootButtonArea = new TouchArea(new Rect(633f, 343f, 130f, 130f));
		shootButtonArea.OnBegan = delegate(TouchInput touch) { OnShootPressed(touch); };
		shootButtonArea.OnEnded = delegate(TouchInput touch) { OnShootEnded(touch); };
		shootButtonArea.OnCanceled = delegate(TouchInput touch) { OnShootEnded(touch); };
		touchManager.Add(shootButtonArea);
		TouchArea grenadeButtonArea = new TouchArea(new Rect(720f, 260f, 80f, 80f));
		grenadeButtonArea.OnBegan = delegate(TouchInput touch) { OnGrenadePressed(touch); };
		grenadeButtonArea.OnEnded = delegate(TouchInput touch) { OnGrenadeEnded(touch); };
		grenadeButtonArea.OnCanceled = delegate(TouchInput touch) { OnGrenadeEnded(touch); };
		touchManager.Add(grenadeButtonArea);
		TouchArea pauseButtonArea = new TouchArea(new Rect(730f, 0f, 70f, 70f));
		pauseButtonArea.OnBegan = delegate(TouchInput touch) { OnPausePressed(touch); };
		pauseButtonArea.OnEnded = delegate(TouchInput touch) { OnPauseEnded(touch); };
		pauseButtonArea.OnCanceled = delegate(TouchInput touch) { OnPauseEnded(touch); };
		touchManager.Add(pauseButtonArea);
		// Full-screen area that drives the camera: moving touches set CameraLook.delta, and
		// stationary or finished touches zero it so the view stops turning.
		TouchArea controlArea = new TouchArea(new Rect(0f, 0f, 800f, 480f));
		controlArea.OnMoved = delegate(TouchInput touch) { OnScreenMoved(touch); };
		controlArea.OnStationary = delegate(TouchInput touch) { OnScreenStationary(touch); };
		controlArea.OnEnded = delegate(TouchInput touch) { OnScreenEnded(touch); };
		controlArea.OnCanceled = delegate(TouchInput touch) { OnScreenEnded(touch); };
		touchManager.Add(controlArea);
		// Matched by the BxAds.ExitGame call made when the pause screen is opened.
		BxAds.EnterGame();
	}

	public void pc_inputs()
	{
	}

	public void Update()
	{
		// While a pause or help screen is up, or the player is dead, touches are not processed, so
		// no button or joystick callback fires.
		if (PauseGui.on)
		{
			return;
		}
		if (HelpGui.on)
		{
			return;
		}
		if (HealthManager.isDead)
		{
			return;
		}
		touchManager.Update();
		pc_inputs();
		// On Android the Escape key drives the same press and release path as the pause button,
		// passing an empty TouchInput because those handlers ignore it.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnPausePressed(new TouchInput());
			}
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				OnPauseEnded(new TouchInput());
			}
		}
	}

	public void OnGUI()
	{
		if (PauseGui.on)
		{
			return;
		}
		GUI.skin = skin;
		// The previous matrix is saved here and restored at the end, so later GUI code is not
		// drawn with the layout scaling.
		Matrix4x4 oldMatrix = GUI.matrix;
		GUI.matrix = GUIHelper.ScaledMatrix;
		// Life indicator
		GUIHelper.DrawTexture(lifeIndicatorIcon, new Vector2(445f, 30f));
		GUI.BeginGroup(new Rect(440f, 0f, 288f, 64f));
		if (!HealthManager.isDead)
		{
			GUI.DrawTexture(new Rect(0f, 0f, 32f, 64f), lifeIndicatorA);
			GUI.BeginGroup(new Rect(32f, 0f, 256f, 64f));
			// Health is read as 0..100 and Mathf.Lerp clamps its factor, so 100 gives x = 0 (full
			// bar), 50 gives -75 and 0 gives -150; the 256 wide group clips whatever is pushed
			// past its left edge, so the bar's right end moves left.
			float x = Mathf.Lerp(-150f, 0f, HealthManager.Health * 0.01f);
			GUI.DrawTexture(new Rect(x, 0f, 256f, 64f), lifeIndicatorB);
			GUI.EndGroup();
		}
		GUI.DrawTexture(new Rect(25f, 24f, 256f, 16f), lifeIndicatorBox);
		GUI.EndGroup();
		// Cash
		GUIHelper.DrawTexture(cashIcon, new Vector2(655f, 33f));
		// D5 pads the total to five digits, so 42 becomes 00042.
		GUI.Label(new Rect(675f, 38f, 0f, 0f), MoneyManager.Total.ToString("D5"), "cash");
		// Buttons
		if (pause_pressed)
		{
			GUIHelper.DrawTexture(pauseButtonPressed, new Vector2(770f, 33f));
		}
		else
		{
			GUIHelper.DrawTexture(pauseButton, new Vector2(770f, 33f));
		}
		if (previous_weapon_pressed)
		{
			GUIHelper.DrawTexture(weaponLeftButtonPressed, new Vector2(348f, 438f));
		}
		else
		{
			GUIHelper.DrawTexture(weaponLeftButton, new Vector2(348f, 438f));
		}
		// Ammo indicator
		if (!WeaponManager.WeaponReady)
		{
			// The tint covers the ammo icon and the bullet count or infinity image, and is reset
			// to white before the remaining buttons are drawn.
			GUI.color = blinkColor;
		}
		GUIHelper.DrawTexture(WeaponManager.AmmoIcon, new Vector2(402f, 401f));
		if (WeaponManager.needBullets)
		{
			GUI.Label(new Rect(350f, 443f, 100f, 0f), WeaponManager.BulletsLeft, "bullets");
		}
		else
		{
			GUIHelper.DrawTexture(bulletInfinity, new Vector2(402f, 439f));
		}
		GUI.color = Color.white;
		if (next_weapon_pressed)
		{
			GUIHelper.DrawTexture(weaponRightButtonPressed, new Vector2(458f, 438f));
		}
		else
		{
			GUIHelper.DrawTexture(weaponRightButton, new Vector2(458f, 438f));
		}
		if (shoot_pressed)
		{
			GUIHelper.DrawTexture(shootButtonPressed, new Vector2(702f, 402f));
		}
		else
		{
			GUIHelper.DrawTexture(shootButton, new Vector2(702f, 402f));
		}
		// The grenade button and count are drawn only when grenades are available; the grenade
		// touch area stays registered either way.
		if (WeaponManager.HasGrenades)
		{
			if (grenade_pressed)
			{
				GUIHelper.DrawTexture(grenadeButtonPressed, new Vector2(765f, 303f));
			}
			else
			{
				GUIHelper.DrawTexture(grenadeButton, new Vector2(765f, 303f));
			}
			GUI.Label(new Rect(761f, 318f, 0f, 0f), string.Empty + WeaponManager.Grenades, "grenades");
		}
		GUI.depth = 1;
		DrawCrosshairs();
		GUIHelper.DrawTexture(joystickBackgroundImage, joystickCenter);
		GUIHelper.DrawTexture(joystickImage, joystickImagePosition());
		GUI.matrix = oldMatrix;
	}

	public void DrawCrosshairs()
	{
		GUIHelper.DrawTexture(WeaponManager.Crosshairs, new Vector2(400f, 240f), WeaponManager.CrosshairsScale);
	}

	/// <summary>
	/// Maps the direction back to screen space: OnJoystickTouch flipped y so up is positive, and
	/// subtracting with x negated undoes that. With the default offset, direction (1,0) puts the
	/// knob at (123,402) and (0,1) puts it at (93,372).
	/// </summary>
	public Vector2 joystickImagePosition()
	{
		Vector2 pos = joystickDirection;
		pos.x = pos.x * -1;
		return joystickCenter - (pos * joystickOffset);
	}

	/// <summary>
	/// Converts a touch into a direction with y pointing up and length at most 1, treating
	/// touch.position as being in joystickCenter's coordinates. A touch at (123,372) gives
	/// (30,-30), which is flipped to (30,30) and scaled to (1,1); its squared length of 2 exceeds
	/// 1, so it is normalised to about (0.707,0.707).
	/// </summary>
	public void OnJoystickTouch(TouchInput touch)
	{
		Vector2 pos = touch.position - joystickCenter;
		pos.y = pos.y * -1;
		pos = pos * joystickOffsetRatio;
		if (pos.sqrMagnitude > 1)
		{
			pos = pos.normalized;
		}
		joystickDirection = pos;
	}

	/// <summary>
	/// Releasing or cancelling the touch recentres the knob and zeroes the direction.
	/// </summary>
	public void OnJoystickTouchEnded(TouchInput touch)
	{
		joystickDirection = new Vector2(0f, 0f);
	}

	public void OnPreviousWeaponPressed(TouchInput touch)
	{
		previous_weapon_pressed = true;
	}

	/// <summary>
	/// The weapon switch is sent on release, not on press: this one sends -1 and OnNextWeaponEnded
	/// sends 1.
	/// </summary>
	public void OnPreviousWeaponEnded(TouchInput touch)
	{
		previous_weapon_pressed = false;
		_player.SendMessage("OnChangeWeapon", -1);
	}

	public void OnNextWeaponPressed(TouchInput touch)
	{
		next_weapon_pressed = true;
	}

	public void OnNextWeaponEnded(TouchInput touch)
	{
		next_weapon_pressed = false;
		_player.SendMessage("OnChangeWeapon", 1);
	}

	/// <summary>
	/// Shooting is forwarded on both press and release, unlike the weapon buttons, which act only
	/// on release.
	/// </summary>
	public void OnShootPressed(TouchInput touch)
	{
		shoot_pressed = true;
		_player.SendMessage("OnShootPressed");
	}

	public void OnShootEnded(TouchInput touch)
	{
		shoot_pressed = false;
		_player.SendMessage("OnShootEnded");
	}

	/// <summary>
	/// The pressed flag is set even without grenades so the image follows the touch, but the player
	/// is told only when WeaponManager.HasGrenades is true.
	/// </summary>
	public void OnGrenadePressed(TouchInput touch)
	{
		grenade_pressed = true;
		if (WeaponManager.HasGrenades)
		{
			_player.SendMessage("OnGrenadePressed");
		}
	}

	public void OnGrenadeEnded(TouchInput touch)
	{
		grenade_pressed = false;
		if (WeaponManager.HasGrenades)
		{
			_player.SendMessage("OnGrenadeEnded");
		}
	}

	public void OnPausePressed(TouchInput touch)
	{
		pause_pressed = true;
	}

	/// <summary>
	/// Pausing happens on release: it pauses the game, sets PauseGui.on (which makes Update and
	/// OnGUI here return early) and calls BxAds.ExitGame.
	/// </summary>
	public void OnPauseEnded(TouchInput touch)
	{
		pause_pressed = false;
		PauseManager.Pause();
		PauseGui.on = true;
		BxAds.ExitGame();
	}

	public void OnScreenMoved(TouchInput touch)
	{
		CameraLook.delta = touch.deltaPosition;
	}

	public void OnScreenStationary(TouchInput touch)
	{
		CameraLook.delta = new Vector2(0f, 0f);
	}

	public void OnScreenEnded(TouchInput touch)
	{
		CameraLook.delta = new Vector2(0f, 0f);
	}

	public Vector2 joystickDirection
	{
		get
		{
			return _joystickDirection;
		}
		set
		{
			_joystickDirection = value;
		}
	}

	public Vector2 cameraDelta
	{
		get
		{
			return _cameraDelta;
		}
		set
		{
			_cameraDelta = value;
		}
	}
}
