// Stand-in for UnityEngine.Quaternion (Unity 4 math type, computed for real; Euler angles in Unity's Z, X, Y order).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float fLen = axis.magnitude;
			if (fLen < 1E-06f)
				return identity;
			double dHalf = angle * Mathf.Deg2Rad * 0.5;
			float fSin = (float)Math.Sin(dHalf) / fLen;
			return new Quaternion(axis.x * fSin, axis.y * fSin, axis.z * fSin, (float)Math.Cos(dHalf));
		}

		// rotates z degrees about z, then x about x, then y about y
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				// rows of the rotation matrix R = Ry * Rx * Rz
				float m02 = 2f * (x * z + w * y), m12 = 2f * (y * z - w * x), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				float fSinX = Mathf.Clamp(-m12, -1f, 1f);
				double dX = Math.Asin(fSinX), dY, dZ;
				if (Math.Abs(fSinX) < 0.99999f)
				{
					dY = Math.Atan2(m02, m22);
					dZ = Math.Atan2(m10, m11);
				}
				else
				{
					float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - w * y);
					dY = Math.Atan2(-m20, m00);
					dZ = 0.0;
				}
				return new Vector3(Degrees360(dX), Degrees360(dY), Degrees360(dZ));
			}
			set
			{
				this = Euler(value);
			}
		}

		static float Degrees360(double dRad)
		{
			float f = (float)(dRad * 180.0 / Math.PI);
			if (f < 0f)
				f += 360f;
			return (f >= 360f ? f - 360f : f) + 0f;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float fSq = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (fSq < 1E-12f)
				return q;
			return new Quaternion(-q.x / fSq, -q.y / fSq, -q.z / fSq, q.w / fSq);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 v3From = from.normalized, v3To = to.normalized;
			float fDot = Vector3.Dot(v3From, v3To);
			if (fDot < -0.999999f)
			{
				Vector3 v3Axis = Vector3.Cross(Vector3.right, v3From);
				if (v3Axis.sqrMagnitude < 1E-06f)
					v3Axis = Vector3.Cross(Vector3.up, v3From);
				return AngleAxis(180f, v3Axis);
			}
			Vector3 v3Cross = Vector3.Cross(v3From, v3To);
			return Normalize(new Quaternion(v3Cross.x, v3Cross.y, v3Cross.z, 1f + fDot));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 v3Z = forward.normalized;
			// A zero forward gives identity silently here; Unity also logs "Look rotation viewing
			// vector is zero".
			if (v3Z.sqrMagnitude < 1E-10f)
				return identity;
			Vector3 v3X = Vector3.Cross(upwards, v3Z);
			if (v3X.sqrMagnitude < 1E-10f)
				return FromToRotation(Vector3.forward, v3Z);
			v3X.Normalize();
			Vector3 v3Y = Vector3.Cross(v3Z, v3X);
			return FromMatrix(v3X.x, v3Y.x, v3Z.x, v3X.y, v3Y.y, v3Z.y, v3X.z, v3Y.z, v3Z.z);
		}

		internal static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
		{
			float fTrace = m00 + m11 + m22;
			Quaternion q;
			if (fTrace > 0f)
			{
				float s = (float)Math.Sqrt(fTrace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float f = (float)Math.Sqrt(Dot(q, q));
			if (f < 1E-12f)
				return identity;
			return new Quaternion(q.x / f, q.y / f, q.z / f, q.w / f);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float fDot = Dot(a, b);
			if (fDot < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				fDot = -fDot;
			}
			float fA, fB;
			if (fDot > 0.9995f)
			{
				fA = 1f - t;
				fB = t;
			}
			else
			{
				double dTheta = Math.Acos(fDot), dSin = Math.Sin(dTheta);
				fA = (float)(Math.Sin((1f - t) * dTheta) / dSin);
				fB = (float)(Math.Sin(t * dTheta) / dSin);
			}
			return Normalize(new Quaternion(a.x * fA + b.x * fB, a.y * fA + b.y * fB, a.z * fA + b.z * fB, a.w * fA + b.w * fB));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		// as in Unity: the same rotation when the dot product is nearly 1
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
				return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
