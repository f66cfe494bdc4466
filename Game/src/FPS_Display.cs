/*
 * Shows an overlay of average frame rate, object counts and the static debugInfo text. Update
 * gathers the values each frame and publishes them once per interval. OnGUI draws them, coloured
 * by frame rate.
 */
using UnityEngine;
using System;
using Mitato;

[Serializable]
public class FPS_Display : MonoBehaviour {
	protected float updateInterval = 0.5f;

	protected float accum; // FPS accumulated over the interval
	protected int frames; // Frames drawn over the interval
	protected float timeleft; // Left time for current interval
	protected float fps;
	
	protected int resourcesAll;
	protected int resourcesTextures;
	protected int resourcesAudioClips;
	protected int resourcesMeshes;
	protected int resourcesMaterials;
	protected int resourcesGameObjects;
	protected int resourcesComponents;
	protected int resourcesZombies;
	
	[NonSerialized]
	public static string debugInfo;
	
	public FPS_Display() {
		updateInterval = 0.5f;
	}
	
	public void Update() {
		timeleft -= Time.deltaTime;
		// Adds each frame's rate, scaled by timeScale; the mean over the frames becomes fps.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// timeleft starts at 0, so the first frame reports at once from a single sample.
		if( timeleft <= 0.0 ) {
			fps = accum / frames;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
			
			// These scans are costly, so they run once per interval and not every frame.
			resourcesAll = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)).Length;
			resourcesTextures = Resources.FindObjectsOfTypeAll(typeof(Texture)).Length;
			resourcesAudioClips = Resources.FindObjectsOfTypeAll(typeof(AudioClip)).Length;
			resourcesMeshes = Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length;
			resourcesMaterials = Resources.FindObjectsOfTypeAll(typeof(Material)).Length;
			resourcesGameObjects = Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length;
			resourcesComponents = Resources.FindObjectsOfTypeAll(typeof(Component)).Length;
			
			// Counts only active ZombieFSM objects in loaded scenes, unlike the all-resources
			// scans above.
			resourcesZombies = FindObjectsOfType(typeof(ZombieFSM)).Length;
		}
	}
	
	public void OnGUI() {
		Matrix4x4 oldMatrix = GUI.matrix;
		GUI.matrix = GUIHelper.ScaledMatrix;
		
		// Red below 10 FPS, yellow below 30, green otherwise.
		if(fps < 10)
			GUI.color = Color.red;
		else if(fps < 30)
			GUI.color = Color.yellow;
		else GUI.color = Color.green;
		
		// Display FPS
		string msg = string.Empty;
		msg += String.Format("FPS:\t\t\t {0:F2}\n", fps);
		msg += "\nRESOURCES:\n";
		msg += "All:\t\t\t " + resourcesAll + " \n";
		msg += "Textures:\t\t\t " + resourcesTextures + " \n";
		msg += "AudioClips:\t\t\t " + resourcesAudioClips + " \n";
		msg += "Meshes:\t\t\t " + resourcesMeshes + " \n";
		msg += "Materials:\t\t\t " + resourcesMaterials + " \n";
		msg += "GameObjects:\t\t\t " + resourcesGameObjects + " \n";
		msg += "Components:\t\t\t " + resourcesComponents + " \n";
		msg += "Zombies:\t\t\t " + resourcesZombies + " \n";
		
		// A null debugInfo adds nothing, since C# treats a null string in concatenation as empty.
		msg += debugInfo;

		// The label uses scaled coordinates, with room for about 500 units of text lines.
		GUI.Label(new Rect(10, 100, 300, 500), msg);

		GUI.matrix = oldMatrix;
	}
}
