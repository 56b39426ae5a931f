/*
 * Reports true while at least one collider of any layer overlaps the trigger, counting entries and
 * exits for the polling path.
 */
using UnityEngine;

public class ReactOnTrigger : ReactOn
{
    private int m_iHits;
    private bool m_bHit;

    public override void Awake()
    {
        base.Awake();
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        m_iHits++;
        m_bHit = true;
    }

    void OnTriggerExit(Collider _colliderEnter)
    {
        m_iHits--;
        if (m_iHits <= 0)
        {
            // Clamped at zero so an extra exit cannot leave the count negative.
            m_iHits = 0;
            m_bHit = false;
        }
    }

    protected override bool check()
    {
        return m_bHit;
    }
}
