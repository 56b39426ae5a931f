// Replacement for NGUI's RealTime (UI package): the frame time unaffected by Time.timeScale.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	static RealTime s_instance;
	static float s_fLastTime;
	static float s_fDelta;

	public static float deltaTime
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("_RealTime");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<RealTime>();
				s_fLastTime = Time.realtimeSinceStartup;
				s_fDelta = 0f;
			}
			return s_fDelta;
		}
	}

	void Update()
	{
		float fNow = Time.realtimeSinceStartup;
		s_fDelta = Mathf.Clamp01(fNow - s_fLastTime);
		s_fLastTime = fNow;
	}
}
