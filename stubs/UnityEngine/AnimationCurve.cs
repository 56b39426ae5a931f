// Stand-in for UnityEngine.AnimationCurve and Keyframe (Unity 4 Hermite curve, evaluated for real, clamped at both ends).
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>
	/// Unlike Unity's class, keys cannot be read, added or moved after construction, and there is
	/// no preWrapMode or postWrapMode, so Loop and PingPong are never applied.
	/// </summary>
	public class AnimationCurve
	{
		Keyframe[] m_arKeys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_arKeys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
			Array.Sort(m_arKeys, (a, b) => a.time.CompareTo(b.time));
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float fTangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, fTangent), new Keyframe(timeEnd, valueEnd, fTangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			int iCount = m_arKeys.Length;
			if (iCount == 0)
				return 0f;
			if (time <= m_arKeys[0].time)
				return m_arKeys[0].value;
			if (time >= m_arKeys[iCount - 1].time)
				return m_arKeys[iCount - 1].value;
			int i = 1;
			while (m_arKeys[i].time < time)
				i++;
			Keyframe k0 = m_arKeys[i - 1], k1 = m_arKeys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
	}
}
