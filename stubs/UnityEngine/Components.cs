// Plain stand-in for the Unity engine's sprite, collider and audio components, its inspector
// attributes and its gizmos (not the engine): data only, nothing is drawn, collided or heard.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// An image asset.
	/// </summary>
	public class Sprite : Object
	{
		public Rect rect;
	}

	/// <summary>
	/// Shows a sprite.
	/// </summary>
	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	/// <summary>
	/// A 2D collider.
	/// </summary>
	public class Collider2D : Component
	{
	}

	/// <summary>
	/// A box collider: its size and its offset from the object.
	/// </summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		public Vector2 offset;
	}

	/// <summary>
	/// A sound asset.
	/// </summary>
	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Plays sounds; keeps each clip it played.
	/// </summary>
	public class AudioSource : Component
	{
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip)
		{
			this.played.Add(clip);
		}
	}

	/// <summary>
	/// A heading above fields in the inspector.
	/// </summary>
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	/// <summary>
	/// Hides a field from the inspector.
	/// </summary>
	public class HideInInspectorAttribute : Attribute
	{
	}

	/// <summary>
	/// Editor drawing; keeps each shape drawn, with its owner and colour.
	/// </summary>
	public static class Gizmos
	{
		public static Color color;
		public static readonly List<string> drawn = new List<string>();
		internal static string owner;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Keep("line " + from + " to " + to);
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
			Keep("cube at " + center + " size " + size);
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			Keep("wire cube at " + center + " size " + size);
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			Keep("wire sphere at " + center + " radius " + radius.ToString(CultureInfo.InvariantCulture));
		}

		private static void Keep(string shape)
		{
			drawn.Add(owner + ": " + shape + " in " + color);
		}
	}
}
