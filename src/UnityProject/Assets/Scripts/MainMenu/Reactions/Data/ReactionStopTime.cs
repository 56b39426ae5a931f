/*
 * Records the level completion time as seconds since level load minus the stored level start time.
 */
using UnityEngine;

public class ReactionStopTime : Reaction{

	public override void react()
	{
		InGameStats.m_fLevelTimeNeeded = Time.timeSinceLevelLoad - InGameStats.m_fLevelTimeStart;
	}

}
