/*
 * Runs the level select screen: one background per scenario, twelve level buttons in a four by
 * three grid, arrows to page between scenarios, and back and market buttons. Awake restores the
 * last started scenario from Prefs and registers every button with a TouchManager. Update feeds
 * touches to it until a level starts loading. OnGUI draws the page, a lock over each level
 * LevelManager reports locked, the pressed button images, and a loading screen over everything
 * once StartLevel begins a load.
 */
using System;
using Mitato;
using UnityEngine;

[Serializable]
public class LevelsGui : MonoBehaviour
{
	public Texture[] scenarios;
	public Texture lockedIcon;
	public AudioClip tapSound;
	public AudioClip lockedSound;
	/// <summary>
	/// Set once a level load starts; it blocks further input and makes OnGUI cover the screen with
	/// loadingTexture.
	/// </summary>
	protected bool loading;
	public Texture loadingTexture;
	protected TouchManager touchManager = new TouchManager();
	/// <summary>
	/// Index into scenarios of the page being shown; the arrow handlers keep it between 0 and
	/// scenarios.Length - 1.
	/// </summary>
	protected int scenario;
	public Texture previousTexture;
	public Texture previousPressedTexture;
	public Texture nextTexture;
	public Texture nextPressedTexture;
	public Texture backTexture;
	public Texture backPressedTexture;
	public Texture marketTexture;
	public Texture marketPressedTexture;
	protected bool previousPressed;
	protected bool nextPressed;
	protected bool backPressed;
	protected bool marketPressed;

	public void Awake()
	{
		// The saved scenario is written only in StartLevel, so paging without starting a level is
		// not remembered.
		scenario = Prefs.Get("last_scenario", 0);
		// These button centres match the lock icon positions in OnGUI, so changing one means
		// changing the other.
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(208f, 130f), 56), delegate { StartLevel(0); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(335f, 132f), 56), delegate { StartLevel(1); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(457f, 128f), 56), delegate { StartLevel(2); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(586f, 136f), 56), delegate { StartLevel(3); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(210f, 244f), 52), delegate { StartLevel(4); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(337f, 248f), 52), delegate { StartLevel(5); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(458f, 242f), 56), delegate { StartLevel(6); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(590f, 251f), 56), delegate { StartLevel(7); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(210f, 355f), 56), delegate { StartLevel(8); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(336f, 360f), 56), delegate { StartLevel(9); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(459f, 357f), 56), delegate { StartLevel(10); });
		touchManager.AddButton(GUIHelper.RadiusRect(new Vector2(590f, 365f), 56), delegate { StartLevel(11); });
		// The arrow, back and market buttons take separate press and end handlers, so they can
		// show pressed images and act on release.
		touchManager.AddButton(GUIHelper.PointsRect(0, 167, 68, 318), delegate(TouchInput touch) { OnPreviousPressed(touch); }, delegate(TouchInput touch) { OnPreviousEnded(touch); });
		touchManager.AddButton(GUIHelper.PointsRect(727, 167, 800, 318), delegate(TouchInput touch) { OnNextPressed(touch); }, delegate(TouchInput touch) { OnNextEnded(touch); });
		touchManager.AddButton(GUIHelper.PointsRect(38, 384, 150, 455), delegate(TouchInput touch) { OnBackPressed(touch); }, delegate(TouchInput touch) { OnBackEnded(touch); });
		touchManager.AddButton(GUIHelper.PointsRect(660, 385, 782, 452), delegate(TouchInput touch) { OnMarketPressed(touch); }, delegate(TouchInput touch) { OnMarketEnded(touch); });
	}

	private void pc_inputs()
	{
	}

	public void Update()
	{
		if (loading)
		{
			return;
		}
		touchManager.Update();
		pc_inputs();
		// On Android the Escape key runs the same press and release path as the back button.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnBackPressed(new TouchInput());
			}
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				OnBackEnded(new TouchInput());
			}
		}
	}

	public void OnGUI()
	{
		Matrix4x4 oldMatrix = GUI.matrix;
		GUI.matrix = GUIHelper.ScaledMatrix;
		GUIHelper.DrawBackground(scenarios[scenario]);
		// Lock icons are tilted -2.5, -2.5, 1 and 0 degrees by column, repeated for each row.
		DrawLockedIcon(0, new Vector2(208f, 130f), -2.5f);
		DrawLockedIcon(1, new Vector2(335f, 132f), -2.5f);
		DrawLockedIcon(2, new Vector2(457f, 128f), 1);
		DrawLockedIcon(3, new Vector2(586f, 136f), 0);
		DrawLockedIcon(4, new Vector2(210f, 244f), -2.5f);
		DrawLockedIcon(5, new Vector2(337f, 248f), -2.5f);
		DrawLockedIcon(6, new Vector2(458f, 242f), 1);
		DrawLockedIcon(7, new Vector2(590f, 251f), 0);
		DrawLockedIcon(8, new Vector2(210f, 355f), -2.5f);
		DrawLockedIcon(9, new Vector2(336f, 360f), -2.5f);
		DrawLockedIcon(10, new Vector2(459f, 357f), 1);
		DrawLockedIcon(11, new Vector2(590f, 365f), 0);
		if (previousPressed)
		{
			GUIHelper.DrawTexture(previousPressedTexture, new Vector2(36f, 240f));
		}
		else
		{
			GUIHelper.DrawTexture(previousTexture, new Vector2(36f, 240f));
		}
		if (nextPressed)
		{
			GUIHelper.DrawTexture(nextPressedTexture, new Vector2(763f, 240f));
		}
		else
		{
			GUIHelper.DrawTexture(nextTexture, new Vector2(763f, 240f));
		}
		if (backPressed)
		{
			GUIHelper.DrawTexture(backPressedTexture, new Vector2(99f, 422f));
		}
		else
		{
			GUIHelper.DrawTexture(backTexture, new Vector2(99f, 422f));
		}
		if (marketPressed)
		{
			GUIHelper.DrawTexture(marketPressedTexture, new Vector2(720f, 422f));
		}
		else
		{
			GUIHelper.DrawTexture(marketTexture, new Vector2(720f, 422f));
		}
		// Drawn last so the loading image covers the whole page.
		if (loading)
		{
			GUIHelper.DrawBackground(loadingTexture);
		}
		GUI.matrix = oldMatrix;
	}

	/// <summary>
	/// RotateAroundPivot changes GUI.matrix, so it is set back to the plain scaled matrix after
	/// each icon; otherwise the tilts would build up across icons.
	/// </summary>
	public void DrawLockedIcon(int level, Vector2 pos, float rotation)
	{
		if (LevelManager.IsLevelLocked(scenario, level))
		{
			GUIHelper.RotateAroundPivot(rotation, pos);
			GUIHelper.DrawTexture(lockedIcon, pos);
			GUI.matrix = GUIHelper.ScaledMatrix;
		}
	}

	/// <summary>
	/// A locked level only plays lockedSound. An open one records the scenario and level in
	/// GameLogic, saves the scenario and loads the Game scene, with loading set to stop input
	/// meanwhile.
	/// </summary>
	public void StartLevel(int level)
	{
		if (LevelManager.IsLevelLocked(scenario, level))
		{
			audio.PlayOneShot(lockedSound);
		}
		else
		{
			audio.PlayOneShot(tapSound);
			GameLogic.scenario = scenario;
			Prefs.Set("last_scenario", scenario);
			GameLogic.level = level;
			Application.LoadLevel("Game");
			loading = true;
		}
	}

	public void OnPreviousPressed(TouchInput touch)
	{
		previousPressed = true;
	}

	/// <summary>
	/// On the first page the press only plays lockedSound; the next arrow does the same on the last
	/// page.
	/// </summary>
	public void OnPreviousEnded(TouchInput touch)
	{
		previousPressed = false;
		if (scenario == 0)
		{
			audio.PlayOneShot(lockedSound);
		}
		else
		{
			audio.PlayOneShot(tapSound);
			scenario--;
		}
	}

	public void OnNextPressed(TouchInput touch)
	{
		nextPressed = true;
	}

	public void OnNextEnded(TouchInput touch)
	{
		nextPressed = false;
		if (scenario == (scenarios.Length - 1))
		{
			audio.PlayOneShot(lockedSound);
		}
		else
		{
			audio.PlayOneShot(tapSound);
			scenario++;
		}
	}

	public void OnBackPressed(TouchInput touch)
	{
		backPressed = true;
	}

	public void OnBackEnded(TouchInput touch)
	{
		backPressed = false;
		audio.PlayOneShot(tapSound);
		Application.LoadLevel("Start");
	}

	public void OnMarketPressed(TouchInput touch)
	{
		marketPressed = true;
	}

	/// <summary>
	/// Records this scene's build index in MarketGui.previousLevel before the Market scene is
	/// loaded.
	/// </summary>
	public void OnMarketEnded(TouchInput touch)
	{
		marketPressed = false;
		audio.PlayOneShot(tapSound);
		MarketGui.previousLevel = Application.loadedLevel;
		Application.LoadLevel("Market");
	}
}
