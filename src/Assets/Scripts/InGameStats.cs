/*
 * Keeps the statistics of the level being played in static fields that any script can read or
 * change. increseCollectedBonusCount counts one star and refreshes the display through
 * StarsManager.instance, so that instance must exist when it is called.
 */
using UnityEngine;

public static class InGameStats
{
	public static LevelID m_levelID;
	public static string m_strCurrentLevel;
	public static float m_fDefaultLevelTime;
	public static float m_fLevelTimeStart;
	public static float m_fLevelTimeNeeded;
	public static float m_fTotalDistance;
	public static int m_iTotalWind;
	public static int m_iTotalTornados;
	public static int iDamage;

	private static int s_iCollectedBonusCount;

	public static int iStarsCollected
	{
		get
		{
			return s_iCollectedBonusCount;
		}
	}

	public static void increseCollectedBonusCount()
	{
		++s_iCollectedBonusCount;
		StarsManager.instance.updateStarsCollectedInterface();
	}

	// called when a level starts
	public static void reset()
	{
		// Measured in level-load time; reset leaves the level ID, name and default time unchanged.
		m_fLevelTimeStart = Time.timeSinceLevelLoad;
		m_fLevelTimeNeeded = 0f;
		m_fTotalDistance = 0f;
		m_iTotalWind = 0;
		m_iTotalTornados = 0;
		iDamage = 0;
		s_iCollectedBonusCount = 0;
	}
}
