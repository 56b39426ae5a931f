// Stand-in for UnityEngine.Bounds (Unity 4 axis-aligned box, computed for real).
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_v3Center;
		Vector3 m_v3Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_v3Center = center;
			m_v3Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_v3Center; } set { m_v3Center = value; } }
		public Vector3 extents { get { return m_v3Extents; } set { m_v3Extents = value; } }
		public Vector3 size { get { return m_v3Extents * 2f; } set { m_v3Extents = value * 0.5f; } }
		public Vector3 min { get { return m_v3Center - m_v3Extents; } }
		public Vector3 max { get { return m_v3Center + m_v3Extents; } }

		void SetMinMax(Vector3 v3Min, Vector3 v3Max)
		{
			m_v3Extents = (v3Max - v3Min) * 0.5f;
			m_v3Center = v3Min + m_v3Extents;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 v3Min = min, v3Max = max;
			return point.x >= v3Min.x && point.x <= v3Max.x && point.y >= v3Min.y && point.y <= v3Max.y && point.z >= v3Min.z && point.z <= v3Max.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds other)
		{
			SetMinMax(Vector3.Min(min, other.min), Vector3.Max(max, other.max));
		}

		// slab test; distance is where the ray enters the box (negative when the origin is inside)
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 v3Min = min, v3Max = max, v3O = ray.origin, v3D = ray.direction;
			double dNear = double.NegativeInfinity, dFar = double.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				double o = i == 0 ? v3O.x : i == 1 ? v3O.y : v3O.z;
				double d = i == 0 ? v3D.x : i == 1 ? v3D.y : v3D.z;
				double lo = i == 0 ? v3Min.x : i == 1 ? v3Min.y : v3Min.z;
				double hi = i == 0 ? v3Max.x : i == 1 ? v3Max.y : v3Max.z;
				if (Math.Abs(d) < 1E-12)
				{
					if (o < lo || o > hi)
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				double t1 = (lo - o) / d, t2 = (hi - o) / d;
				dNear = Math.Max(dNear, Math.Min(t1, t2));
				dFar = Math.Min(dFar, Math.Max(t1, t2));
			}
			if (dNear > dFar || dFar < 0.0)
			{
				distance = 0f;
				return false;
			}
			distance = (float)dNear;
			return true;
		}

		public override string ToString()
		{
			return "Center: " + m_v3Center + ", Extents: " + m_v3Extents;
		}
	}
}
