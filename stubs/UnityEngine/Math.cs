// Stands in for Unity's math types: Vector2/3/4, Quaternion, Rect, Color, Color32, Mathf, Random, AnimationCurve, Keyframe.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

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

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			z = 0f;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public void Set(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Quaternion
	{
		float x, y, z, w;

		// Unity's order: rotate about z, then x, then y (degrees).
		public static Quaternion Euler(float x, float y, float z)
		{
			double rx = x * Math.PI / 360, ry = y * Math.PI / 360, rz = z * Math.PI / 360;
			double cx = Math.Cos(rx), sx = Math.Sin(rx), cy = Math.Cos(ry), sy = Math.Sin(ry), cz = Math.Cos(rz), sz = Math.Sin(rz);
			Quaternion q;
			q.x = (float)(cy * sx * cz + sy * cx * sz);
			q.y = (float)(sy * cx * cz - cy * sx * sz);
			q.z = (float)(cy * cx * sz - sy * sx * cz);
			q.w = (float)(cy * cx * cz + sy * sx * sz);
			return q;
		}

		internal Vector3 ToEuler()
		{
			double sinX = 2.0 * (w * x - y * z);
			double ex = Math.Abs(sinX) >= 1 ? Math.PI / 2 * Math.Sign(sinX) : Math.Asin(sinX);
			double ey = Math.Atan2(2.0 * (w * y + x * z), 1 - 2.0 * (x * x + y * y));
			double ez = Math.Atan2(2.0 * (w * z + x * y), 1 - 2.0 * (x * x + z * z));
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}

		static float Degrees(double r)
		{
			double d = r * 180 / Math.PI;
			if (d < 0) d += 360;
			return (float)d;
		}
	}

	// Only handed to Texture2D.ReadPixels, which reads nothing (no screen is drawn).
	public struct Rect
	{
		/// <summary>
		/// The four arguments are dropped, so this Rect has no position or size, unlike Unity's,
		/// which keeps x, y, width and height.
		/// </summary>
		public Rect(float x, float y, float width, float height)
		{
		}
	}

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

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Mathf
	{
		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}
	}

	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		// max is excluded for ints
		public static int Range(int min, int max)
		{
			return max > min ? _random.Next(min, max) : min;
		}

		// max is included for floats
		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}
	}

	public struct Keyframe
	{
		/// <summary>
		/// The arguments are dropped, so this Keyframe holds no time, value or tangents, unlike
		/// Unity's, which keeps all four.
		/// </summary>
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
		}
	}

	// A tween's easing curve; the tween stand-in does not apply it (the scripts' curve runs from 0 to 1, so the
	// tween still starts and ends where it would).
	public class AnimationCurve
	{
		public AnimationCurve(params Keyframe[] keys)
		{
		}
	}
}
