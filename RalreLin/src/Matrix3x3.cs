using System;

namespace RalreLin
{
	/// <summary>
	/// A structure that represents a 3x3 float matrix used for 2D affine transformations for vectors
	/// </summary>
	public struct Matrix3x3
	{
		/// <summary>
		/// The actual matrix values that defines the transformation
		/// </summary>
		float[,] _m;
		float[,] m
		{
			get { return _m ?? (_m = new float[3, 3]); }
			set { _m = value; }
		}

		public static Matrix3x3 Identity => new Matrix3x3(new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1));

		/// <summary>
		/// Retreives a row from the matrix in the form of a new <see cref="Vector3"/> (Vector3s can be made out of the three values from each row in the matrix)
		/// </summary>
		/// <param name="row">The row index to retrieve</param>
		/// <returns>A vector created from the values of a row in the matrix</returns>
		/// <exception cref="IndexOutOfRangeException">If the row specified is out of bounds for the matrix array</exception>
		public Vector3 GetRow(int row) {
			if (row < 0 || row >= 3)
				throw new IndexOutOfRangeException();
			Vector3 v = new Vector3();
			v.X = m[row, 0];
			v.Y = m[row, 1];
			v.Z = m[row, 2];
			return v;
		}

		public Matrix3x3(Vector3 r1, Vector3 r2, Vector3 r3) {
			_m = new float[3, 3];
			m[0, 0] = r1.X;
			m[0, 1] = r1.Y;
			m[0, 2] = r1.Z;
			m[1, 0] = r2.X;
			m[1, 1] = r2.Y;
			m[1, 2] = r2.Z;
			m[2, 0] = r3.X;
			m[2, 1] = r3.Y;
			m[2, 2] = r3.Z;
		}

		public void SetIdentity() {
			m[0, 0] = 1;
			m[0, 1] = 0;
			m[0, 2] = 0;
			m[1, 0] = 0;
			m[1, 1] = 1;
			m[1, 2] = 0;
			m[2, 0] = 0;
			m[2, 1] = 0;
			m[2, 2] = 1;
		}

		public void Scale(float s) {
			m[0, 0] = s;
			m[0, 1] = 0;
			m[0, 2] = 0;
			m[1, 0] = 0;
			m[1, 1] = s;
			m[1, 2] = 0;
			m[2, 0] = 0;
			m[2, 1] = 0;
			m[2, 2] = 1;
		}

		public void Scale(Vector2 s) {
			m[0, 0] = s.X;
			m[0, 1] = 0;
			m[0, 2] = 0;
			m[1, 0] = 0;
			m[1, 1] = s.Y;
			m[1, 2] = 0;
			m[2, 0] = 0;
			m[2, 1] = 0;
			m[2, 2] = 1;
		}

		public void Rotate(float angle) {
			m[0, 0] = (float)System.Math.Cos(angle);
			m[0, 1] = (float)System.Math.Sin(angle);
			m[0, 2] = 0;
			m[1, 0] = (float)-System.Math.Sin(angle);
			m[1, 1] = (float)System.Math.Cos(angle);
			m[1, 2] = 0;
			m[2, 0] = 0;
			m[2, 1] = 0;
			m[2, 2] = 1;
		}
		

		public void Translate(Vector2 v) {
			m[0, 0] = 1;
			m[0, 1] = 0;
			m[0, 2] = 0;
			m[1, 0] = 0;
			m[1, 1] = 1;
			m[1, 2] = 0;
			m[2, 0] = v.X;
			m[2, 1] = v.Y;
			m[2, 2] = 1;
		}

		/// <summary>
		/// Multiplies two matrices together
		/// </summary>
		public static Matrix3x3 operator *(Matrix3x3 mx1, Matrix3x3 mx2) {
			Matrix3x3 mOut = new Matrix3x3();

			mOut.m[0, 0] =	mx1.m[0, 0] * mx2.m[0, 0] +
							mx1.m[0, 1] * mx2.m[1, 0] +
							mx1.m[0, 2] * mx2.m[2, 0];
			mOut.m[1, 0] =	mx1.m[1, 0] * mx2.m[0, 0] +
							mx1.m[1, 1] * mx2.m[1, 0] +
							mx1.m[1, 2] * mx2.m[2, 0];
			mOut.m[2, 0] =	mx1.m[2, 0] * mx2.m[0, 0] +
							mx1.m[2, 1] * mx2.m[1, 0] +
							mx1.m[2, 2] * mx2.m[2, 0];
			mOut.m[0, 1] =	mx1.m[0, 0] * mx2.m[0, 1] +
							mx1.m[0, 1] * mx2.m[1, 1] +
							mx1.m[0, 2] * mx2.m[2, 1];
			mOut.m[1, 1] =	mx1.m[1, 0] * mx2.m[0, 1] +
							mx1.m[1, 1] * mx2.m[1, 1] +
							mx1.m[1, 2] * mx2.m[2, 1];
			mOut.m[2, 1] =	mx1.m[2, 0] * mx2.m[0, 1] +
							mx1.m[2, 1] * mx2.m[1, 1] +
							mx1.m[2, 2] * mx2.m[2, 1];
			mOut.m[0, 2] =	mx1.m[0, 0] * mx2.m[0, 2] +
							mx1.m[0, 1] * mx2.m[1, 2] +
							mx1.m[0, 2] * mx2.m[2, 2];
			mOut.m[1, 2] =	mx1.m[1, 0] * mx2.m[0, 2] +
							mx1.m[1, 1] * mx2.m[1, 2] +
							mx1.m[1, 2] * mx2.m[2, 2];
			mOut.m[2, 2] =	mx1.m[2, 0] * mx2.m[0, 2] +
							mx1.m[2, 1] * mx2.m[1, 2] +
							mx1.m[2, 2] * mx2.m[2, 2];

			return mOut;
		}

		/// <summary>
		/// Multiplies a matrix and a vector together (scales, rotates, and transforms the vector if the matrix is the result of any of those changes)
		/// </summary>
		/// <param name="mx">The matrix changes</param>
		/// <param name="v">The vector to transform</param>
		/// <returns>A vector that is scaled, rotated, and/or translated from the matrix given</returns>
		public static Vector2 operator *(Matrix3x3 mx, Vector2 v) {
			Vector2 outputVector = new Vector2();
			outputVector.X = (v.X * mx.m[0, 0]) + (v.Y * mx.m[1, 0]) + mx.m[2, 0];
			outputVector.Y = (v.X * mx.m[0, 1]) + (v.Y * mx.m[1, 1]) + mx.m[2, 1];
			return outputVector;
		}

		public override string ToString() {
			string txt = "";
			txt += "[\t" + m[0, 0] + "\t" + m[0, 1] + "\t" + m[0, 2] + "\t]\n";
			txt += "[\t" + m[1, 0] + "\t" + m[1, 1] + "\t" + m[1, 2] + "\t]\n";
			txt += "[\t" + m[2, 0] + "\t" + m[2, 1] + "\t" + m[2, 2] + "\t]";
			return txt;
		}
	}
}
