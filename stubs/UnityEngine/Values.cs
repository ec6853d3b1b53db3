// Stands in for the engine (Unity): the value types and maths that the game's scripts use.
namespace UnityEngine
{
	/// <summary>
	/// Plain value types and maths helpers: vectors with component-wise arithmetic, dot and cross
	/// products, colours, bounds, angle differences, a fixed-seed random source and key codes.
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
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 right = new Vector3(1, 0, 0);
		public static readonly Vector3 up = new Vector3(0, 1, 0);
		public static readonly Vector3 forward = new Vector3(0, 0, 1);

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public static readonly Color clear = new Color(0, 0, 0, 0);

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size * 0.5f; } }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = System.MathF.PI / 180f;

		public static int Max(int a, int b) { return System.Math.Max(a, b); }
		public static float Max(float a, float b) { return System.MathF.Max(a, b); }
		public static float Min(float a, float b) { return System.MathF.Min(a, b); }
		public static float Atan(float f) { return System.MathF.Atan(f); }

		/// <summary>
		/// The shortest turn from current to target, in [-180, 180].
		/// </summary>
		public static float DeltaAngle(float current, float target)
		{
			float delta = ((target - current) % 360f + 360f) % 360f;
			return delta > 180f ? delta - 360f : delta;
		}
	}

	/// <summary>
	/// Seeded at start, so that a run with the same input repeats.
	/// </summary>
	public static class Random
	{
		static readonly System.Random random = new System.Random(1);

		/// <summary>
		/// max is exclusive.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		/// <summary>
		/// max is inclusive.
		/// </summary>
		public static float Range(float min, float max)
		{
			// Draws one of 1,000,001 evenly spaced values from min to max, unlike Unity, whose
			// float draw is not limited to those steps.
			return min + (max - min) * random.Next(0, 1000001) / 1000000f;
		}
	}

	public enum KeyCode
	{
		LeftArrow,
		RightArrow,
		Escape
	}
}
