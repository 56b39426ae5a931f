/*
 * Clears bActive on the linked LevelGoalNode when triggered.
 */
using UnityEngine;

public class ReactionDisableLevelGoal : Reaction
{
    public LevelGoalNode m_levelGoalNode;

    public override void react()
    {
        m_levelGoalNode.bActive = false;
    }
}
