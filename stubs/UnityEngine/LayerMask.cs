// Stand-in for UnityEngine.LayerMask (Unity 4 bit mask of layers, converting to and from int).
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_iMask;

		public static implicit operator int(LayerMask mask) { return mask.m_iMask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_iMask = intVal;
			return mask;
		}
	}
}
