/*
 * Plays a random footstep clip once each time sin(2 × StepCounter) turns negative, which gives one
 * step sound per π of counter growth.
 */
using Mitato;
using UnityEngine;

public class StepSound : MonoBehaviour
{
	public AudioClip[] sounds;
	protected bool soundPlayed;

	public void Update()
	{
		if (Mathf.Sin(PlayerControl.StepCounter * 2) < 0)
		{
			if (!soundPlayed)
			{
				audio.PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
				soundPlayed = true;
			}
		}
		else soundPlayed = false;
	}
}
