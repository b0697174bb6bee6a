// Stands in for the engine's UnityEngine.Matrix4x4 (column-vector transform matrix).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		// The same matrix in the runtime's System.Numerics type, entry for entry (mRC is M(R+1)(C+1)), which multiplies and inverts it.
		private System.Numerics.Matrix4x4 Numerics => new System.Numerics.Matrix4x4(
			m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);

		private static Matrix4x4 From(System.Numerics.Matrix4x4 n) => new Matrix4x4
		{
			m00 = n.M11, m01 = n.M12, m02 = n.M13, m03 = n.M14,
			m10 = n.M21, m11 = n.M22, m12 = n.M23, m13 = n.M24,
			m20 = n.M31, m21 = n.M32, m22 = n.M33, m23 = n.M34,
			m30 = n.M41, m31 = n.M42, m32 = n.M43, m33 = n.M44
		};

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 cx = q * new Vector3(s.x, 0f, 0f), cy = q * new Vector3(0f, s.y, 0f), cz = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4
			{
				m00 = cx.x, m10 = cx.y, m20 = cx.z,
				m01 = cy.x, m11 = cy.y, m21 = cy.z,
				m02 = cz.x, m12 = cz.y, m22 = cz.z,
				m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1f
			};
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => From(a.Numerics * b.Numerics);

		// A singular matrix gives the zero matrix, as the engine does.
		public Matrix4x4 inverse => System.Numerics.Matrix4x4.Invert(Numerics, out System.Numerics.Matrix4x4 inv) ? From(inv) : default;

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float x = m00 * p.x + m01 * p.y + m02 * p.z + m03;
			float y = m10 * p.x + m11 * p.y + m12 * p.z + m13;
			float z = m20 * p.x + m21 * p.y + m22 * p.z + m23;
			float w = 1f / (m30 * p.x + m31 * p.y + m32 * p.z + m33);
			return new Vector3(x * w, y * w, z * w);
		}

		public Vector3 MultiplyVector(Vector3 v) => new Vector3(
			m00 * v.x + m01 * v.y + m02 * v.z,
			m10 * v.x + m11 * v.y + m12 * v.z,
			m20 * v.x + m21 * v.y + m22 * v.z);
	}
}
