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

		public Vector3 origin { get { return m_v3Origin; } set { m_v3Origin = value; } }
		public Vector3 direction { get { return m_v3Direction; } set { m_v3Direction = value.normalized; } }

		public Vector3 GetPoint(float distance)
		{
			return m_v3Origin + m_v3Direction * distance;
		}

		public override string ToString()
		{
			return "Origin: " + m_v3Origin + ", Dir: " + m_v3Direction;
		}
	}
}
