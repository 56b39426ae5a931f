/*
 * Detects colliders on layer 14. Entering fires the main and the on-true reactions at once,
 * optionally only once. Outside one-time mode, OnTriggerStay raises a flag that check() consumes
 * each Update, so polling sees true for frames with contact. Data reactions then get a fixed value
 * of 1.
 */
using UnityEngine;

public class ReactOnRain : ReactOn
{
    private bool m_bGetsRain;
    public Reaction[] m_arrayReactionsOnTrue;
    private ReactionData m_reactionData = new ReactionData();
    public bool m_bOneTimeOnly;
    private bool m_bOnceFired;

    public override void Awake()
    {
        base.Awake();

        if (!m_bOneTimeOnly)
        {
            m_reactionData.m_fValue = 1f;
            setReactionValues(m_reactionData);
        }
        else
        {
            // In one-time mode Update is turned off, leaving OnTriggerEnter as the only path that
            // fires.
            enabled = false;
        }
    }

    void OnTriggerStay(Collider _colliderEnter)
    {
        // Contacts reported while time is stopped are ignored.
        if (Time.timeScale == 0)
        {
            return;
        }

        if (_colliderEnter.gameObject.layer == 14)
        {
            m_bGetsRain = true;
        }
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        if (_colliderEnter.gameObject.layer == 14)
        {
            if (m_bOneTimeOnly && m_bOnceFired)
            {
                return;
            }
            else
            {
                execute();
                OnTrue();
                m_bOnceFired = true;
            }
        }
    }

    protected override bool check()
    {
        bool bGetsRain = m_bGetsRain;
        // Reading clears the flag, so it stays true only if another stay message arrives before
        // the next check.
        m_bGetsRain = false;
        return bGetsRain;
    }

    private void OnTrue()
    {
        for (int l_iCounter = 0; l_iCounter < m_arrayReactionsOnTrue.Length; ++l_iCounter)
        {
            m_arrayReactionsOnTrue[l_iCounter].react();
        }
    }
}
