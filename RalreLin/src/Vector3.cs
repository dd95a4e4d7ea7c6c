namespace RalreLin
{
	/// <summary>
	/// A 3D vector of floats; a row of a <see cref="Matrix3x3"/>
	/// </summary>
	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}
