// Stand-in for XNA 3.1: the math types (Vector2, Vector3, Vector4, Matrix, MathHelper).
// The arithmetic is real; where System.Numerics does the same work it is handed on to it.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A two-component vector.
	/// </summary>
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// A three-component vector.
	/// </summary>
	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public static Vector3 Zero { get { return new Vector3(0.0f, 0.0f, 0.0f); } }
		public static Vector3 Up { get { return new Vector3(0.0f, 1.0f, 0.0f); } }

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		/// <summary>
		/// Transforms the position by the matrix, as a row vector with w = 1.
		/// </summary>
		public static Vector3 Transform(Vector3 position, Matrix matrix)
		{
			return From(System.Numerics.Vector3.Transform(position.ToNumerics(), matrix.ToNumerics()));
		}

		internal System.Numerics.Vector3 ToNumerics()
		{
			return new System.Numerics.Vector3(X, Y, Z);
		}

		internal static Vector3 From(System.Numerics.Vector3 v)
		{
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	/// <summary>
	/// A four-component vector.
	/// </summary>
	public struct Vector4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public static Vector4 Zero { get { return new Vector4(0.0f, 0.0f, 0.0f, 0.0f); } }
		public static Vector4 One { get { return new Vector4(1.0f, 1.0f, 1.0f, 1.0f); } }

		public Vector4(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}
	}

	/// <summary>
	/// A 4x4 row-major matrix for row vectors, translation in M41..M43, right-handed.
	/// </summary>
	public struct Matrix
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static Matrix CreateScale(float x, float y, float z)
		{
			return From(System.Numerics.Matrix4x4.CreateScale(x, y, z));
		}

		public static Matrix CreateScale(Vector3 scales)
		{
			return From(System.Numerics.Matrix4x4.CreateScale(scales.ToNumerics()));
		}

		public static Matrix CreateRotationX(float radians)
		{
			return From(System.Numerics.Matrix4x4.CreateRotationX(radians));
		}

		public static Matrix CreateRotationY(float radians)
		{
			return From(System.Numerics.Matrix4x4.CreateRotationY(radians));
		}

		public static Matrix CreateRotationZ(float radians)
		{
			return From(System.Numerics.Matrix4x4.CreateRotationZ(radians));
		}

		public static Matrix CreateTranslation(float x, float y, float z)
		{
			return From(System.Numerics.Matrix4x4.CreateTranslation(x, y, z));
		}

		public static Matrix CreateTranslation(Vector3 position)
		{
			return From(System.Numerics.Matrix4x4.CreateTranslation(position.ToNumerics()));
		}

		public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
		{
			return From(System.Numerics.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
		}

		public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
		{
			return From(System.Numerics.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
		}

		public static Matrix Invert(Matrix matrix)
		{
			System.Numerics.Matrix4x4 result;
			System.Numerics.Matrix4x4.Invert(matrix.ToNumerics(), out result);
			return From(result);
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			return From(a.ToNumerics() * b.ToNumerics());
		}

		internal System.Numerics.Matrix4x4 ToNumerics()
		{
			return new System.Numerics.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
		}

		internal static Matrix From(System.Numerics.Matrix4x4 m)
		{
			Matrix r;
			r.M11 = m.M11; r.M12 = m.M12; r.M13 = m.M13; r.M14 = m.M14;
			r.M21 = m.M21; r.M22 = m.M22; r.M23 = m.M23; r.M24 = m.M24;
			r.M31 = m.M31; r.M32 = m.M32; r.M33 = m.M33; r.M34 = m.M34;
			r.M41 = m.M41; r.M42 = m.M42; r.M43 = m.M43; r.M44 = m.M44;
			return r;
		}
	}

	/// <summary>
	/// Angle conversions and constants.
	/// </summary>
	public static class MathHelper
	{
		public const float Pi = (float)Math.PI;
		public const float PiOver2 = (float)(Math.PI / 2.0);

		public static float ToRadians(float degrees)
		{
			return (float)(degrees * Math.PI / 180.0);
		}

		public static float ToDegrees(float radians)
		{
			return (float)(radians * 180.0 / Math.PI);
		}
	}
}
