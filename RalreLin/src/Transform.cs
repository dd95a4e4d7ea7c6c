using System.Diagnostics;

namespace RalreLin
{
/// <summary>
/// Combines all the objects' positions (vector), rotations (float), and scaling (vector) informations together
/// </summary>
public struct Transform
{
	/// <summary>
	/// The position of the object
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Vector2 position;
	public Vector2 Position {
		get { return position; }
		set { position = value; }
	}

	/// <summary>
	/// The angle of the object
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	float rotation;
	public float Rotation {
		get { return rotation; }
		set { rotation = value; }
	}

	/// <summary>
	/// The size of the object
	/// </summary>
	Vector2? scale;
	public Vector2 Scale {
		get { return scale ?? Vector2.One; }
		set { scale = value; }
	}

	/// <summary>
	/// Matrix that represents the transformation of the vectors
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Matrix3x3 matrix;
	public Matrix3x3 Matrix {
		get { return matrix; }
		private set { matrix = value; }
	}

	public Transform(Vector2 position) : this(position, 0, Vector2.One)
	{}

	public Transform(Vector2 position, float rotation, Vector2 scale)
	{
		Position = position;
		Rotation = rotation;
		this.scale = scale;
		Matrix = new Matrix3x3();
	}

	/// <summary>
	/// Updating the transformation matrix based on scaling factors, rotations, and transformations
	/// </summary>
	public void Update()
	{
		Matrix3x3 scale = new Matrix3x3();
		scale.Scale(Scale);
		Matrix3x3 rotation = new Matrix3x3();
		rotation.Rotate(Rotation * (float)System.Math.PI / 180);
		Matrix3x3 translation = new Matrix3x3();
		translation.Translate(Position);
		Matrix = scale * rotation * translation;
	}
}
}
