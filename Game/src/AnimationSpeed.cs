/*
 * Picks a looping animation from a fixed table of seven names, scales its playback by a per-name
 * factor times the walk speed, and moves the character forward at that speed every frame. Awake
 * slows global time, fills the table and selects the last entry. Update lets number keys switch
 * entries through select.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class AnimationSpeed : MonoBehaviour {
	public double speed = 3;
	public string anim = "Zomb_Run";
	public double timeScale = 0.1;
	
	protected CharacterController controller;
	protected Transform tr;
	protected Hash animSpeeds = new Hash();
	
	public void Awake() {
		// Global for every object: a timeScale of 0.1 runs all game time at one tenth of normal.
		Time.timeScale = (float) timeScale;
		
		controller = GetComponent<CharacterController>();
		tr = transform;
		
		animation.wrapMode = WrapMode.Loop;
		
		animSpeeds["Zomb_Walk"] = 1.28;
		animSpeeds["Zomb_Run"] = 0.46;
		
		animSpeeds["Char_Walk"] = 0.98;
		animSpeeds["Char_Walk_Female"] = 0.96;
		
		animSpeeds["Char_Run"] = 0.43;
		animSpeeds["Char_Run_Female"] = 0.4;
		animSpeeds["Char_Run_Tired"] = 0.43;
		
		select(6);
	}
	
	public void Update() {
		// Keys 1 to 7 pick entries 0 to 6.
		for(int i = 0; i < 7; i++)
			if(Input.GetKeyDown(KeyCode.Alpha1 + i))
				select(i);
		
		controller.SimpleMove(tr.forward * (float) speed);
	}

	/// <summary>
	/// The index must be 0 to 6, as the table holds seven entries; the name and factor are read at
	/// the same position from Keys and Values.
	/// </summary>
	public void select(int index) {
		anim = (System.String) Builtins.array(animSpeeds.Keys)[index];
		float sp = Convert.ToSingle(Builtins.array(animSpeeds.Values)[index]);
		
		// Zomb_Run gives 0.46 × 3 = 1.38 playback speed.
		animation[anim].speed = (float) (sp * speed);
		animation.CrossFade(anim);
	}
}
