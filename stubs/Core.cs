// Stand-in for the handheld platform's core maths (Sce.PlayStation.Core): only what the game calls.
using System;

namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X;
		public float Y;

		public static readonly Vector2 One = new Vector2(1.0f, 1.0f);

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float LengthSquared()
		{
			return X * X + Y * Y;
		}

		public void Normalize()
		{
			float length = (float)Math.Sqrt(LengthSquared());
			if (length > 0.0f) { X /= length; Y /= length; }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		public static Vector2 operator +(Vector2 a, float f) { return new Vector2(a.X + f, a.Y + f); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.X * f, a.Y * f); }
		public static Vector2 operator /(Vector2 a, float f) { return new Vector2(a.X / f, a.Y / f); }
		public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public override bool Equals(object o) { return o is Vector2 && (Vector2)o == this; }
		public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
	}

	/// <summary>A four-component vector, also used as a colour: R, G, B, A are X, Y, Z, W.</summary>
	public struct Vector4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public float R { get { return X; } set { X = value; } }
		public float G { get { return Y; } set { Y = value; } }
		public float B { get { return Z; } set { Z = value; } }
		public float A { get { return W; } set { W = value; } }
	}

	public struct Bounds2
	{
		public Vector2 Min;
		public Vector2 Max;

		public Bounds2(Vector2 min, Vector2 max)
		{
			Min = min;
			Max = max;
		}

		public Vector2 Center { get { return (Min + Max) / 2.0f; } }
	}

	/// <summary>
	/// This stub's Matrix4 holds no fields, unlike the platform's Matrix4, which stores a
	/// four-by-four matrix of floats.
	/// </summary>
	public struct Matrix4
	{
	}

	public struct Rectangle
	{
	}
}
