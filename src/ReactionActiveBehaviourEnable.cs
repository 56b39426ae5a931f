/*
 * Sets the linked behaviour's enabled flag to m_bValue on every react.
 */
using UnityEngine;

public class ReactionActiveBehaviourEnable : Reaction
{
    public ActiveGameMonoBehaviour m_behaviour;
    public bool m_bValue;

    public override void react()
    {
        m_behaviour.enabled = m_bValue;
    }
}
