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

		// corner i (0..7) of the box, one bit per axis
		internal Vector3 corner(int i)
		{
			return m_v3Center + Vector3.Scale(new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f), m_v3Extents);
		}

		// the world box around this box given in the transform's local space
		internal Bounds transformedBy(Transform trans)
		{
			Bounds b = new Bounds(trans.TransformPoint(m_v3Center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(trans.TransformPoint(corner(i)));
			return b;
		}
	}
}
