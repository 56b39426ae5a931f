/*
 * Runs a separate reaction list when layer-19 colliders enter or leave the trigger. A hit count
 * makes overlapping entries fire only once; polling is disabled.
 */
using UnityEngine;

public class ReactOnHookRange : ReactOn
{
    public Reaction[] m_arrayReactionsInRange;
    private int m_iHits;
    
    public override void Awake()
    {
        base.Awake();
        enabled = false;
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        if (_colliderEnter.gameObject.layer == 19)
        {
            m_iHits++;
            // Only the first overlapping entry fires: with two colliders entering, the count goes
            // to 1 (fire) and then 2 (no fire).
            if (m_iHits == 1)
            {
                executeReactionsInRange();
            }
        }
    }

    void OnTriggerExit(Collider _colliderEnter)
    {
        if (_colliderEnter.gameObject.layer == 19)
        {
            executeReactionsInRange();
            // Any exit fires the same list and resets the count to zero instead of decrementing
            // it, so the next entry counts as a first one.
            m_iHits = 0;
        }
    }

    public void executeReactionsInRange()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsInRange.Length; ++l_iCounter)
        {
            m_arrayReactionsInRange[l_iCounter].react();
        }
    }
}
