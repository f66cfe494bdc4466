/*
 * Maps GUI drawing from a fixed 800x480 design space onto the real screen and supplies small
 * drawing helpers. The screen size and the width, height and angle ratios are computed on first
 * read and then kept for the rest of the run. ScaledMatrix is built from the two ratios and is
 * meant to be set as GUI.matrix so that callers can draw in base coordinates. Solid-colour
 * textures are created once per colour and cached by the colour's string form.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mitato
{
	public static class GUIHelper
	{
		[System.NonSerialized]
		static float _screenWidth;
		[System.NonSerialized]
		static float _screenHeight;
		[System.NonSerialized]
		static Matrix4x4 _scaledMatrix;
		[System.NonSerialized]
		static float _baseWidth = 800f;
		[System.NonSerialized]
		static float _baseHeight = 480f;
		[System.NonSerialized]
		static float _widthRatio;
		[System.NonSerialized]
		static float _heightRatio;
		[System.NonSerialized]
		static float _angleRatio;

		/// <summary>
		/// One-pixel textures keyed by Color.ToString(), so equal colours share one texture;
		/// entries are never removed.
		/// </summary>
		[System.NonSerialized]
		static Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

		public static float ScreenWidth
		{
			get
			{
				if (_screenWidth == 0)
					_screenWidth = Screen.width;
				return _screenWidth;
			}
		}

		public static float ScreenHeight
		{
			get
			{
				if (_screenHeight == 0)
					_screenHeight = Screen.height;
				return _screenHeight;
			}
		}

		public static Matrix4x4 ScaledMatrix
		{
			get
			{
				// A default Matrix4x4 is all zeros, so zero means the matrix is not yet built. At
				// 1920x1080 the scale is (2.4, 2.25, 1).
				if (_scaledMatrix.Equals(Matrix4x4.zero))
				{
					Vector3 scale = new Vector3(WidthRatio, HeightRatio, 1f);
					_scaledMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
				}
				return _scaledMatrix;
			}
		}

		public static float WidthRatio
		{
			get
			{
				if (_widthRatio == 0)
					_widthRatio = ScreenWidth / _baseWidth;
				return _widthRatio;
			}
		}

		public static float HeightRatio
		{
			get
			{
				if (_heightRatio == 0)
					_heightRatio = ScreenHeight / _baseHeight;
				return _heightRatio;
			}
		}

		public static float AngleRatio
		{
			get
			{
				// Corrects angles for non-uniform scaling: at 1920x1080 this is
				// (1080/1920)*(800/480) = 0.9375, and on an exact 5:3 screen it is 1.
				if (_angleRatio == 0)
					_angleRatio = (ScreenHeight / ScreenWidth) * (_baseWidth / _baseHeight);
				return _angleRatio;
			}
		}

		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			angle *= AngleRatio;
			pivot.x = pivot.x * WidthRatio;
			pivot.y = pivot.y * HeightRatio;
			GUIUtility.RotateAroundPivot(angle, pivot);
		}

		/// <summary>
		/// Draws over the full 800x480 base area, which covers the screen only while GUI.matrix is
		/// ScaledMatrix.
		/// </summary>
		public static void DrawBackground(Texture texture)
		{
			GUI.DrawTexture(new Rect(0, 0, _baseWidth, _baseHeight), texture);
		}

		public static void DrawTexture(Texture texture, Vector2 position)
		{
			DrawTexture(texture, position, 1f);
		}

		public static void DrawTexture(Texture texture, Vector2 position, float scale)
		{
			DrawTexture(texture, position, scale, scale);
		}

		public static void DrawTexture(Texture texture, Vector2 position, float scaleX, float scaleY)
		{
			DrawTexture(texture, position, scaleX, scaleY, true, true);
		}

		/// <summary>
		/// With centring on, position is the texture's centre: a 64-pixel-wide texture at x=100
		/// with scaleX 1 starts at x=68. The shorter overloads default to scale 1 and centring on
		/// both axes.
		/// </summary>
		public static void DrawTexture(Texture texture, Vector2 position, float scaleX, float scaleY, bool centerX, bool centerY)
		{
			if (centerX) position.x = position.x - (0.5f * texture.width * scaleX);
			if (centerY) position.y = position.y - (0.5f * texture.height * scaleY);
			Rect rect = new Rect(position.x, position.y, texture.width * scaleX, texture.height * scaleY);
			GUI.DrawTexture(rect, texture);
		}

		/// <summary>
		/// Takes two corners; if the second lies left of or above the first, the width or height
		/// comes out negative.
		/// </summary>
		public static Rect PointsRect(float x1, float y1, float x2, float y2)
		{
			return new Rect(x1, y1, x2 - x1, y2 - y1);
		}

		public static Rect RadiusRect(Vector2 position, float radius)
		{
			return new Rect(position.x - radius, position.y - radius, radius * 2, radius * 2);
		}

		public static Texture2D ColoredTexture(Color color)
		{
			string key = color.ToString();
			if (!_textures.ContainsKey(key))
			{
				Texture2D texture = new Texture2D(1, 1);
				texture.SetPixel(0, 0, color);
				texture.Apply();
				_textures[key] = texture;
			}
			return _textures[key];
		}

		public static Texture2D ColoredTexture(string hex)
		{
			Color color = HexToColor(hex);
			return ColoredTexture(color);
		}

		/// <summary>
		/// Reads the first six hex digits after an optional leading '#', two per channel, and fixes
		/// alpha at 255, so '#FF8000' gives (255, 128, 0). Fewer than six digits make Substring
		/// throw, and extra characters are ignored.
		/// </summary>
		public static Color HexToColor(string hex)
		{
			if (hex.StartsWith("#"))
				hex = hex.Remove(0, 1);

			byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
			return new Color32(r, g, b, 255);
		}
	}
}
