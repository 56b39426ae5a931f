/*
 * Moves this object to the configured layer when triggered.
 */
using UnityEngine;

public class ReactionChangeLayer : Reaction
{
    public enumLayer m_enumLayer = enumLayer.IgnoreAll;
    public override void Awake()
    {
        base.Awake();
    }

    public override void react()
    {
        m_transThis.gameObject.layer = (int)m_enumLayer;
    }
}
