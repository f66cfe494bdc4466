/*
 * Drives the end-of-level screen. Awake registers three touch buttons, reports the outcome to
 * BxAds and, on a win, adds a per-kill bonus to the earned money. Update first animates the kill
 * count, the earned money and the total over time; only after that does it save the money once and
 * accept input. OnGUI draws the counts and the buttons in scaled coordinates. Each button needs a
 * press followed by a release before it plays a sound and loads the next scene.
 */
using UnityEngine;
using Mitato;
using System;
using Boo.Lang;

[Serializable]
public class EndLevelGUI : MonoBehaviour {
	public Texture background;
	public AudioClip tapSound;
	public GUISkin skin;
	
	public float step_speed = 1;
	public Color killedColor;

	public Texture menuButton, menuButtonPressed;
	public Texture marketButton, marketButtonPressed, marketButtonLight, marketButtonIcon;
	public float marketButtonLightFrecuency = 1;
	
	public Texture continueButton, continueButtonPressed;
	
	public Boolean dead = true;
	public int moneyPerZombieKilled = 0;
	
	protected TouchManager touchManager;
	protected int earned;
	protected int total;
	protected int killed;
	protected float t;
	protected double market_light_alpha;
	protected bool money_saved = false;
	protected bool menu_pressed = false;
	protected bool market_pressed = false;
	protected bool continue_pressed = false;
	
	/// <summary>
	/// The touch manager has to exist before Awake adds buttons to it.
	/// </summary>
	public EndLevelGUI() {
		touchManager = new TouchManager();
	}
	
	public void Awake() {
		// Rectangles are given as corners in the scaled 800-by-480 layout used by GUIHelper.
		touchManager.AddButton(
			GUIHelper.PointsRect(42, 360, 250, 470),
			(TouchInput t) => OnMenuPressed(t),
			(TouchInput t) => OnMenuEnded(t)
		);
		
		touchManager.AddButton(
			GUIHelper.PointsRect(302, 365, 474, 464),
			(TouchInput t) => OnMarketPressed(t),
			(TouchInput t) => OnMarketEnded(t)
		);
		
		touchManager.AddButton(
			GUIHelper.PointsRect(520, 355, 760, 470),
			(TouchInput t) => OnContinuePressed(t),
			(TouchInput t) => OnContinueEnded(t)
		);
		
		BxAds.ExitGame();
		if(dead) BxAds.OnLose();
		else {
			// The bonus is added before Update starts animating, so it shows in the earned count.
			MoneyManager.Earned = MoneyManager.Earned + (GameLogic.zombiesKilled * moneyPerZombieKilled);
			BxAds.OnWin();
		}
	}
	
	public void pc_inputs() {
	}
	
	public void Update() {
		// PingPong keeps the alpha between 0.5 and 1.0.
		market_light_alpha = 0.5d + Mathf.PingPong(Time.time * marketButtonLightFrecuency, 0.5f);
		
		// t runs from 0 to 1 at step_speed per second, so the default of 1 takes one second.
		if(t < 1) { // SCORES ANIMATION
			t += Time.deltaTime * step_speed;
			killed = (int) Mathf.Lerp(0, GameLogic.zombiesKilled, t);
				
			if(dead) {
				// On a death the earned money counts down to 0 while the total falls from Total to
				// Saved; a win runs the other way.
				earned = (int) Mathf.Lerp(MoneyManager.Earned, 0, t);
				total = (int) Mathf.Lerp(MoneyManager.Total, MoneyManager.Saved, t);
			}
			else {
				earned = (int) Mathf.Lerp(0, MoneyManager.Earned, t);
				total = (int) Mathf.Lerp(MoneyManager.Saved, MoneyManager.Total, t);
			}
		}
		else { // INTERACTION
			// Runs once, right after the animation ends; a death calls Loose before the save.
			if(!money_saved)
			{
				money_saved = true;
				if(dead) MoneyManager.Loose();
				MoneyManager.Save();
			}
			
			// Buttons react only after the count-up has finished.
			touchManager.Update();
			pc_inputs();
			
			if(Application.platform == RuntimePlatform.Android)
			{
				// On Android the Escape key acts as a press and release of Continue.
				if(Input.GetKeyDown(KeyCode.Escape)) OnContinuePressed(new TouchInput());
				if(Input.GetKeyUp(KeyCode.Escape)) OnContinueEnded(new TouchInput());
			}
		}
	}
	
	public void OnGUI() {
		// The old matrix is restored at the end so other GUI code is not scaled.
		Matrix4x4 m = GUI.matrix;
		GUI.matrix = GUIHelper.ScaledMatrix;
		GUI.skin = skin;
		
		GUIHelper.DrawBackground(background);
		
		// Total Money
		GUI.Label(new Rect(563, 42, 0, 0), total.ToString("D6"), "cash");
		
		// Money earned, and Zombies killed
		GUIHelper.RotateAroundPivot(-3, new Vector2(400, 240));
		
		GUI.Label(new Rect(396, 208, 200, 30), earned.ToString(), "stats-earned");
		
		GUI.color = killedColor;
		GUI.Label(new Rect(390, 258, 200, 30), killed.ToString(), "stats-killed");
		
		GUI.color = Color.white;
		// Resetting the matrix undoes the −3 degree tilt before the buttons are drawn.
		GUI.matrix = GUIHelper.ScaledMatrix;
		
		// Buttons
		if(menu_pressed)
			GUIHelper.DrawTexture(menuButtonPressed, new Vector2(154, 415));
		else GUIHelper.DrawTexture(menuButton, new Vector2(154, 415));
		
		if(market_pressed)
			GUIHelper.DrawTexture(marketButtonPressed, new Vector2(384, 420));
		else {
			GUIHelper.DrawTexture(marketButton, new Vector2(384, 420));
			// A pulsing light is drawn over the unpressed market button, then alpha goes back to 1
			// so later drawing stays opaque.
			var c = GUI.color;
			c.a = (float) market_light_alpha;
			GUI.color = c;
			GUIHelper.DrawTexture(marketButtonLight, new Vector2(384, 418));
			c.a = 1;
			GUI.color = c;
		}
		
		if(continue_pressed)
			GUIHelper.DrawTexture(continueButtonPressed, new Vector2(645, 415));
		else GUIHelper.DrawTexture(continueButton, new Vector2(645, 415));
		
		GUI.matrix = m;
	}
	
	public void OnMenuPressed(TouchInput touch) {
		menu_pressed = true;
	}
	
	public void OnMenuEnded(TouchInput touch) {
		// A release with no press before it is ignored.
		if(!menu_pressed) return;
		menu_pressed = false;
		audio.PlayOneShot(tapSound);
		
		// After a death this loads "Game"; after a win it loads "Start".
		if(dead) Application.LoadLevel("Game");
		else Application.LoadLevel("Start");
	}
	
	public void OnMarketPressed(TouchInput touch) {
		market_pressed = true;
	}
	
	public void OnMarketEnded(TouchInput touch) {
		if(!market_pressed) return;
		market_pressed = false;
		audio.PlayOneShot(tapSound);
		// previousLevel is set before the Market scene loads.
		MarketGui.previousLevel = 3;
		Application.LoadLevel("Market");
	}
	
	public void OnContinuePressed(TouchInput touch) {
		continue_pressed = true;
	}
	
	public void OnContinueEnded(TouchInput touch) {
		if(!continue_pressed) return;
		continue_pressed = false;
		audio.PlayOneShot(tapSound);
		// Level 0 of scenario 0 leads to the market; every other level leads to the level list.
		if(GameLogic.level == 0 && GameLogic.scenario == 0)
			Application.LoadLevel("Market");
		else
			Application.LoadLevel("Levels");
	}
}
