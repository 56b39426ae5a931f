using UnityEngine;

public class MiTime
{
	public enum TimeMode
	{
		deltaTime,		// scaled game time
		realTime		// unscaled, runs on while paused
	}

	public static float fTime(TimeMode _timeMode)
	{
		return _timeMode == TimeMode.deltaTime ? Time.time : Time.realtimeSinceStartup;
	}
}
