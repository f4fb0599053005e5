// Plain stand-in for the Unity engine's value types and math (not the engine), with only the members
// that the project calls.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A 2D point or vector.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", this.x, this.y);
		}
	}

	/// <summary>
	/// A 3D point or vector.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", this.x, this.y, this.z);
		}
	}

	/// <summary>
	/// A rotation, kept as the Euler angles it was made from.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion rotation;
			rotation.eulerAngles = new Vector3(x, y, z);
			return rotation;
		}
	}

	/// <summary>
	/// A colour with alpha, each part 0 to 1.
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", this.r, this.g, this.b, this.a);
		}
	}

	/// <summary>
	/// A rectangle's size.
	/// </summary>
	public struct Rect
	{
		public float width;
		public float height;
	}

	/// <summary>
	/// Float math.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Cos(float f) => (float)System.Math.Cos(f);
		public static float Floor(float f) => (float)System.Math.Floor(f);
		public static float Abs(float f) => System.Math.Abs(f);
		public static int Abs(int value) => System.Math.Abs(value);
		public static float Min(float a, float b) => System.Math.Min(a, b);
		public static int Min(int a, int b) => System.Math.Min(a, b);
		public static float Max(float a, float b) => System.Math.Max(a, b);
		public static int Max(int a, int b) => System.Math.Max(a, b);
		public static float Repeat(float t, float length) => t - Floor(t / length) * length;
	}

	/// <summary>
	/// Random numbers.
	/// </summary>
	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	/// <summary>
	/// Frame time in seconds, set by whoever runs the frames.
	/// </summary>
	public static class Time
	{
		public static float deltaTime = 1f / 60f;
	}
}
