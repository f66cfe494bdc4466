/*
 * Shows a full-screen help overlay that cycles through tip images with a fading alpha while the
 * static on flag is set. Start opens it and pauses the game only in the Game scene's first
 * scenario and level, outside debug mode. A tap anywhere, or Android Escape, closes it, unpausing
 * only if Start paused. GameGui ignores input while on is true.
 */
using System;
using Mitato;
using UnityEngine;

[Serializable]
public class HelpGui : MonoBehaviour
{
	public Texture background;
	public AudioClip tapSound;
	public Texture[] tips;
	/// <summary>
	/// Added to time_fiction every frame; at 0.002 each tip lasts 500 frames before the next one.
	/// </summary>
	public float time_fiction_step = 0.002f;
	protected int tip_index;
	protected double tip_alpha;
	[NonSerialized]
	public static bool on;
	protected TouchManager touchManager = new TouchManager();
	protected bool show_at_start;
	protected double time_fiction;

	public void Awake()
	{
		// The flag is static, so it is reset here to keep a value left from an earlier scene from
		// opening the overlay.
		on = false;
		touchManager.AddButton(GUIHelper.PointsRect(0, 0, 800f, 480), delegate(TouchInput touch) { OnBackgroundTapped(touch); });
	}

	public void Start()
	{
		if (Application.loadedLevelName == "Game" && GameLogic.level == 0 && GameLogic.scenario == 0 && !GameLogic.debug)
		{
			show_at_start = true;
			on = true;
			PauseManager.Pause();
		}
	}

	public void pc_inputs()
	{
	}

	public void Update()
	{
		if (!on)
		{
			return;
		}
		time_fiction += time_fiction_step;
		if (time_fiction > 1)
		{
			time_fiction = 0;
			tip_index++;
			if (tip_index >= tips.Length)
			{
				tip_index = 0;
			}
		}
		// PingPong over 0..1 returns time_fiction unchanged, so the alpha eases from 0.7 up to 1
		// over each tip and drops back to 0.7 when the next tip starts.
		tip_alpha = Mathf.SmoothStep(0.7f, 1f, Mathf.PingPong((float)time_fiction, 1));
		touchManager.Update();
		pc_inputs();
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				OnBackgroundTapped(new TouchInput());
			}
		}
	}

	public void OnGUI()
	{
		if (!on)
		{
			return;
		}
		Matrix4x4 oldMatrix = GUI.matrix;
		GUI.matrix = GUIHelper.ScaledMatrix;
		// Background
		GUIHelper.DrawBackground(background);
		// Tip
		Color color = GUI.color;
		color.a = (float)tip_alpha;
		GUI.color = color;
		GUIHelper.DrawBackground(tips[tip_index]);
		color = GUI.color;
		color.a = 1;
		GUI.color = color;
		GUI.matrix = oldMatrix;
	}

	public void OnBackgroundTapped(TouchInput touch)
	{
		audio.PlayOneShot(tapSound);
		on = false;
		time_fiction = 0;
		tip_index = 0;
		// Unpauses only if Start paused the game for this overlay.
		if (show_at_start)
		{
			show_at_start = false;
			PauseManager.Unpause();
		}
	}
}
