/*
 * Reacts to colliders on the twister layer. The first overlapping entry fires the on-true
 * reactions and, in hit-only mode, the main reactions directly; the last exit fires the on-false
 * reactions. The twister's rotation direction is negated and published to data reactions. check()
 * reports the overlap for the polling path while Update stays enabled.
 */
using UnityEngine;

public class ReactOnTwister : ReactOn
{
    private bool m_bGetsTwister;
    private float m_fDirection;
    public Reaction[] m_arrayReactionsOnTrue;
    public Reaction[] m_arrayReactionsOnFalse;
    private int m_iHits;
    public bool m_bDetectHitOnly;
    public bool m_bOneTimeOnly;
    private bool m_bOnceFired;
    private ReactionData m_reactionData = new ReactionData();

    public override void Awake()
    {
        base.Awake();

        // Hit-only mode turns off polling, so the main reactions run only from OnTriggerEnter.
        if (m_bDetectHitOnly)
        {
            enabled = false;
        }

        // m_fDirection is still zero here, so data reactions start at 0 until a twister enters.
        m_reactionData.m_fValue = m_fDirection;
        setReactionValues(m_reactionData);
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        if (_colliderEnter.gameObject.layer == (int)enumLayer.twister)
        {
            if (m_bOneTimeOnly && m_bOnceFired)
            {
                return;
            }
            else
            {
                Twister twister = _colliderEnter.GetComponent<Twister>();
                m_fDirection = twister.fRotationDirection;
                // The sign is flipped: a twister with direction 1 publishes -1.
                m_reactionData.m_fValue = -m_fDirection;
                // Only the first of several overlapping twisters fires on-true; later ones just
                // raise the count.
                if (!m_bGetsTwister)
                {
                    onTrue();
                }
                if (m_bDetectHitOnly)
                {
                    execute();
                }
                m_bOnceFired = true;
                m_bGetsTwister = true;
                m_iHits++;
            }
        }
    }

    void OnTriggerExit(Collider _colliderEnter)
    {
        if (_colliderEnter.gameObject.layer == (int)enumLayer.twister)
        {
            // In one-time mode exits are ignored, so the overlap flag stays true after the first
            // hit and on-false never runs.
            if (!m_bOneTimeOnly)
            {
                m_iHits--;
                if (m_iHits <= 0)
                {
                    m_bGetsTwister = false;
                    onFalse();
                }
            }
        }
    }

    protected override bool check()
    {
        return m_bGetsTwister;
    }

    private void onTrue()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsOnTrue.Length; ++l_iCounter)
        {
            m_arrayReactionsOnTrue[l_iCounter].react();
        }
    }

    private void onFalse()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsOnFalse.Length; ++l_iCounter)
        {
            m_arrayReactionsOnFalse[l_iCounter].react();
        }
    }
}
