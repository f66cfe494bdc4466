/*
 * Inspector-set texture array and speed value, with no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class GifGui : MonoBehaviour
{
	public Texture[] scenarios;
	public float speed = 2f;
}
