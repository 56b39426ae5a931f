// Stand-in for UnityEngine.Ray (Unity 4 ray with a normalized direction, computed for real).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_v3Origin;
		Vector3 m_v3Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_v3Origin = origin;
			m_v3Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_v3Origin; } }
		public Vector3 direction { get { return m_v3Direction; } }
	}
}
