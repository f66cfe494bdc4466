/*
 * Keeps a persisted mute flag and applies it by pausing the AudioListener whenever it is set.
 */
using Mitato;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

public static class SoundManager
{
	public static bool muted
	{
		get
		{
			return Prefs.Get("sound_muted", false);
		}
		set
		{
			Prefs.Set("sound_muted", value);
			AudioListener.pause = value;
		}
	}

	public static void toggle()
	{
		muted = !muted;
	}
}
