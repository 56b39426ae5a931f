/*
 * Marks the assigned level goal node active when the reaction fires.
 */
using UnityEngine;

public class ReactionEnableLevelGoal : Reaction
{
	public LevelGoalNode m_levelGoalNode;
	
	public override void  react()
	{
		m_levelGoalNode.bActive = true;
	}
	
}
