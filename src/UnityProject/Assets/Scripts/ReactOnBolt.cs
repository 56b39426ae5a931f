/*
 * Fires its reactions directly when a layer-15 collider enters the trigger, optionally only once,
 * as long as m_bEnableCol is set. The polling Update is switched off in Awake.
 */
using UnityEngine;

public class ReactOnBolt : ReactOn
{
    public bool m_bOneTimeOnly;
    private bool m_bOnceFired;

    public override void Awake()
    {
        base.Awake();
        // Unity still delivers trigger messages to disabled behaviours, so execution comes only
        // from OnTriggerEnter.
        enabled = false;
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        if (m_bEnableCol)
        {
            if (_colliderEnter.gameObject.layer == 15)
            {
                if (m_bOneTimeOnly && m_bOnceFired)
                {
                    return;
                }
                else
                {
                    execute();
                    m_bOnceFired = true;
                }
            }
        }
    }
}
