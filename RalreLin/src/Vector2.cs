namespace RalreLin
{
	/// <summary>
	/// A 2D vector of floats, used for positions, sizes, velocities and scales
	/// </summary>
	public struct Vector2
	{
		public float X;
		public float Y;

		public static Vector2 Zero => new Vector2(0, 0);
		public static Vector2 One => new Vector2(1, 1);
		public static Vector2 UnitX => new Vector2(1, 0);
		public static Vector2 UnitY => new Vector2(0, 1);

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// The squared length of the vector (avoids the square root)
		/// </summary>
		public float LengthSquared() { return X * X + Y * Y; }

		/// <summary>
		/// A vector of length 1 in the same direction. A zero vector stays zero
		/// </summary>
		public Vector2 Normalized()
		{
			float length = (float)System.Math.Sqrt(LengthSquared());
			return length == 0 ? Zero : this / length;
		}

		/// <summary>
		/// The distance between two points
		/// </summary>
		public static float Length(Vector2 v1, Vector2 v2) { return (float)System.Math.Sqrt((v1 - v2).LengthSquared()); }

		public static Vector2 operator +(Vector2 v1, Vector2 v2) { return new Vector2(v1.X + v2.X, v1.Y + v2.Y); }
		public static Vector2 operator -(Vector2 v1, Vector2 v2) { return new Vector2(v1.X - v2.X, v1.Y - v2.Y); }
		public static Vector2 operator -(Vector2 v) { return new Vector2(-v.X, -v.Y); }
		/// <summary>
		/// Multiplies component by component
		/// </summary>
		public static Vector2 operator *(Vector2 v1, Vector2 v2) { return new Vector2(v1.X * v2.X, v1.Y * v2.Y); }
		public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.X * f, v.Y * f); }
		public static Vector2 operator /(Vector2 v, float f) { return new Vector2(v.X / f, v.Y / f); }
		public static bool operator ==(Vector2 v1, Vector2 v2) { return v1.X == v2.X && v1.Y == v2.Y; }
		public static bool operator !=(Vector2 v1, Vector2 v2) { return !(v1 == v2); }

		public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
		public override int GetHashCode() { return X.GetHashCode() * 31 + Y.GetHashCode(); }
	}
}
