// Stand-in for UnityEngine.Bounds (Unity 4 axis-aligned box, computed for real).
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

		public Vector3 center { get { return m_v3Center; } }
		public Vector3 extents { get { return m_v3Extents; } }
		public Vector3 size { get { return m_v3Extents * 2f; } }
		public Vector3 min { get { return m_v3Center - m_v3Extents; } }
		public Vector3 max { get { return m_v3Center + m_v3Extents; } }

		void SetMinMax(Vector3 v3Min, Vector3 v3Max)
		{
			m_v3Extents = (v3Max - v3Min) * 0.5f;
			m_v3Center = v3Min + m_v3Extents;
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
	}
}
