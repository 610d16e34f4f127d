// Plain stand-in for the Unity engine: Matrix4x4 (affine transforms), real maths.
namespace UnityEngine
{
	/// <summary>
	/// All fields and members are internal here, unlike Unity's public Matrix4x4, which game code
	/// can read and multiply with the * operator.
	/// </summary>
	public struct Matrix4x4
	{
		internal float m00, m01, m02, m03;
		internal float m10, m11, m12, m13;
		internal float m20, m21, m22, m23;
		internal float m30, m31, m32, m33;

		internal static Matrix4x4 identity
		{
			get { Matrix4x4 m = new Matrix4x4(); m.m00 = m.m11 = m.m22 = m.m33 = 1; return m; }
		}

		internal static Matrix4x4 Rotate(Quaternion q)
		{
			float x = q.x * 2, y = q.y * 2, z = q.z * 2;
			float xx = q.x * x, yy = q.y * y, zz = q.z * z, xy = q.x * y, xz = q.x * z, yz = q.y * z;
			float wx = q.w * x, wy = q.w * y, wz = q.w * z;
			Matrix4x4 m = identity;
			m.m00 = 1 - (yy + zz); m.m01 = xy - wz; m.m02 = xz + wy;
			m.m10 = xy + wz; m.m11 = 1 - (xx + zz); m.m12 = yz - wx;
			m.m20 = xz - wy; m.m21 = yz + wx; m.m22 = 1 - (xx + yy);
			return m;
		}

		internal static Matrix4x4 TRS(Vector3 t, Quaternion r, Vector3 s)
		{
			Matrix4x4 m = Rotate(r);
			m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
			m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
			m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
			m.m03 = t.x; m.m13 = t.y; m.m23 = t.z;
			return m;
		}

		internal static Matrix4x4 Multiply(Matrix4x4 a, Matrix4x4 b)
		{
			float[] x = a.ToArray(), y = b.ToArray(), r = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++) r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
			Matrix4x4 m;
			m.m00 = r[0]; m.m01 = r[1]; m.m02 = r[2]; m.m03 = r[3];
			m.m10 = r[4]; m.m11 = r[5]; m.m12 = r[6]; m.m13 = r[7];
			m.m20 = r[8]; m.m21 = r[9]; m.m22 = r[10]; m.m23 = r[11];
			m.m30 = r[12]; m.m31 = r[13]; m.m32 = r[14]; m.m33 = r[15];
			return m;
		}

		float[] ToArray()
		{
			return new[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}
	}
}
