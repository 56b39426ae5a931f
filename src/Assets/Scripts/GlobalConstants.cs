/*
 * On Awake, publishes the waypoint direction to the shared static and sets the level ID from the
 * scene name. If the profile is loaded, it also takes the level's default time from it.
 */
using UnityEngine;

public class GlobalConstants : GameMonoBehaviour {
	public Vector3 m_v3WayPointLineDirection = new Vector3( 1, 0, 1 );

	public override void Awake() {
		s_v3WayPointLineDirection = m_v3WayPointLineDirection;
		InGameStats.m_levelID = new LevelID( LevelOrder.strLevelOrderName( Application.loadedLevelName ), false );
		if( PlayerProfile.m_bLoaded ) {
			InGameStats.m_fDefaultLevelTime = PlayerProfile.m_arrayLevelTimes[InGameStats.m_levelID.iLevelNumber];
		}
	}
}
