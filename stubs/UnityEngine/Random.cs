// Stand-in for UnityEngine.Random (Unity 4 random numbers, drawn for real from System.Random).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random();

		// 0..1, both ends included
		public static float value
		{
			get { return (float)(s_random.Next(0x1000001) / (double)0x1000000); }
		}

		// inclusive range
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// max excluded; min when max <= min
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_random.Next(min, max);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v3;
				do
				{
					v3 = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v3.sqrMagnitude > 1f);
				return v3;
			}
		}
	}
}
