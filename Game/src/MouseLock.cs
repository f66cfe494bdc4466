/*
 * Locks the mouse cursor when the attached object starts.
 */
using UnityEngine;

public class MouseLock : MonoBehaviour
{
	public void Start()
	{
		Screen.lockCursor = true;
	}
}
