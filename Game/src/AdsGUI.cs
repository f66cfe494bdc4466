/*
 * Draws a fading black overlay during the interstitial and video-reward ad states, and during the
 * video-reward prompt handles taps on two screen rectangles. Tapping one declines the reward and
 * tapping the other asks for the video. Update reads touches only in VideoReward, while OnGUI
 * reads GameLogic.state and GameLogic.elapsed each frame to choose the fade. Declining, by button
 * or by the Android back key, sets AdsController.videoRewardResult to "false". Accepting calls
 * AdsController.ShowVideoReward(0).
 */
using System;

using UnityEngine;

using Mitato;



[Serializable()]
public class AdsGUI : MonoBehaviour {
	
	
	public Texture promptTexture;
	
	public AudioClip tapSound;
	
	protected TouchManager touchManager = new TouchManager();
	
	
	public void Awake() {
		blackTexture = new Texture2D(1, 1);
		blackTexture.SetPixel(0, 0, Color.black);
		blackTexture.Apply();
		
		
		
		
		// Rect values use integer halving, so 300 / 2 gives 150. Neither button can fire outside
		// VideoReward, because Update returns before touchManager.Update.
		touchManager.AddButton(
			new Rect(300 / 2, 500 / 2, 400 / 2, 300 / 2),
			OnNoPressed
		);
		touchManager.AddButton(
			new Rect(840 / 2, 440 / 2, 560 / 2, 360 / 2),
			OnYesPressed
		);
	}
	
	public void pc_inputs() {
	}
	
	public void Update() {
		// Touches and the back key are ignored in every other state.
		if (GameLogic.state != GameLogic.State.VideoReward) {
			return;
		}
		
		touchManager.Update();
		
		this.pc_inputs();
		
		if (Application.platform == RuntimePlatform.Android
		&& Input.GetKeyDown(KeyCode.Escape)) {
			// The Android back key counts as No. A new TouchInput is passed because OnNoPressed
			// does not read its argument.
			OnNoPressed(new TouchInput());
		}
	}
			

	
	protected Texture2D blackTexture;
	
	
	protected float yes_pressed_at = 0.0f;


	public void OnGUI() {
		if (GameLogic.state != GameLogic.State.PreInterstitial
		&& GameLogic.state != GameLogic.State.PostInterstitial
		&& GameLogic.state != GameLogic.State.VideoReward
		&& GameLogic.state != GameLogic.State.PostVideoReward) {
			return;
		}
		
		// The old matrix is restored at the end, so the scaled matrix stays within this OnGUI.
		Matrix4x4 oldMatrix = GUI.matrix;
		
		GUI.matrix = GUIHelper.ScaledMatrix;
		
		GUI.depth = 0;
		
		if (GameLogic.state == GameLogic.State.PreInterstitial) {
					
			// InverseLerp clamps, so elapsed 0.25 gives t 0.5 and elapsed 1.0 gives t 1. Alpha
			// rises from 0 to 1 over the first half second.
			float t = Mathf.InverseLerp(0.0f, 0.5f, GameLogic.elapsed);
			float alpha = Easing.EaseInCubic(t);
			
			Color color = GUI.color;
			
			color.a = alpha;
			
			GUI.color = color;
			
			GUIHelper.DrawBackground(GUIHelper.ColoredTexture(Color.black));
		}
		else if (GameLogic.state == GameLogic.State.PostInterstitial) {

			float t = Mathf.InverseLerp(0.0f, 0.5f, GameLogic.elapsed);
			// This mirrors PreInterstitial, so alpha falls from 1 to 0 over half a second.
			float alpha = 1.0f - Easing.EaseInCubic(t);
			
			Color color = GUI.color;
			
			color.a = alpha;
			
			GUI.color = color;
			
			GUIHelper.DrawBackground(GUIHelper.ColoredTexture(Color.black));
		}
		else if (GameLogic.state == GameLogic.State.VideoReward) {
			
			// Past half a second, alpha is no longer set here.
			if (GameLogic.elapsed < 0.5f) {
				float t = Mathf.InverseLerp(0.0f, 0.5f, GameLogic.elapsed);
				float alpha = Easing.EaseInCubic(t);
						
				Color color = GUI.color;
				
				color.a = alpha;
				
				GUI.color = color;
			}
			
			GUIHelper.DrawBackground(GUIHelper.ColoredTexture(Color.black));
			
			GUIHelper.DrawTexture(promptTexture, new Vector2(400, 240));
		}
		else if (GameLogic.state == GameLogic.State.PostVideoReward) {
			
			// Here t is inverted before easing, while PostInterstitial inverts after it. Both fall
			// from 1 to 0 but along different curves.
			float t = 1.0f - Mathf.InverseLerp(0.0f, 0.5f, GameLogic.elapsed);
			float alpha = Easing.EaseInCubic(t);
			
			Color color = GUI.color;
			
			color.a = alpha;
			
			GUI.color = color;
				
			GUIHelper.DrawBackground(GUIHelper.ColoredTexture(Color.black));
			GUIHelper.DrawTexture(promptTexture, new Vector2(400, 240));
		}
		
		GUI.matrix = oldMatrix;
	}

	
	public void OnNoPressed(TouchInput touch) {
		GetComponent<AudioSource>().PlayOneShot(tapSound);
		
		// Records the refusal as the string "false" for AdsController.
		AdsController.videoRewardResult = "false";
	}
	
	public void OnYesPressed(TouchInput touch) {
		GetComponent<AudioSource>().PlayOneShot(tapSound);
		
		AdsController.ShowVideoReward(0);
	}
}
