/*
 * Asks the loading handler to load LevelStatsMenu when fired.
 */
using UnityEngine;

public class ReactionLevelEnd : Reaction
{
	public override void  react()
	{
		PlayerProfile.m_loadingHandler.load("LevelStatsMenu", false);
	}
}
