/*
 * Moves a CharacterController from a touch joystick each frame, unless the player is dead or the
 * pause GUI is on. While grounded it also builds up a step counter that other scripts read through
 * StepCounter.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
	public GameGui moveTouchPad;

	public float forwardSpeed = 4f;
	public float backwardSpeed = 1f;
	public float sidestepSpeed = 1f;
	public float stepSpeed = 1f;

	[System.NonSerialized]
	protected static float stepCounter = 0;
	public static float StepCounter
	{
		get
		{
			return stepCounter;
		}
	}

	protected Transform tr;
	protected CharacterController character;

	void Awake()
	{
		tr = GetComponent<Transform>();
		character = GetComponent<CharacterController>();
	}

	void Update()
	{
		if (HealthManager.isDead) return;
		if (PauseGui.on) return;
		Vector2 d = moveTouchPad.joystickDirection;
		Vector3 v = tr.TransformDirection(new Vector3(d.x, 0, d.y));
		// Choose target speed
		Vector2 v2 = new Vector2(Mathf.Abs(d.x), Mathf.Abs(d.y));

		// The dominant stick axis picks the speed: a mostly vertical stick uses the forward or
		// backward speed, and a mostly sideways or exactly diagonal stick uses the sidestep speed.
		if (v2.y > v2.x)
		{
			if (d.y <= 0)
				v *= backwardSpeed;
			else
				v *= forwardSpeed;
		}
		else
		{
			v *= sidestepSpeed;
		}

		// Scaling by the squared stick length makes speed ramp up with deflection: a stick at (0,
		// 0.5) with forwardSpeed 4 gives 0.5 units per second before gravity.
		v *= d.sqrMagnitude;

		v += Physics.gravity;

		FPS_Display.debugInfo = " " + v.x + " -  " + v.z;

		v *= Time.deltaTime;
		v *= WeaponManager.WeightedSpeed;

		character.Move(v);

		// Only grounded movement counts, and each frame adds its squared horizontal displacement,
		// so faster movement advances the counter more than proportionally.
		if (character.isGrounded)
			stepCounter += new Vector2(v.x, v.z).sqrMagnitude * stepSpeed;
	}
}
