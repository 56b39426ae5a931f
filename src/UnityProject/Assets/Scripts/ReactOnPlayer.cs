/*
 * Runs its reactions directly from Player-layer trigger messages: on enter when m_bIsValue is
 * true, on exit when it is false. Polling is disabled.
 */
using UnityEngine;

public class ReactOnPlayer : ReactOn
{
    public override void Awake()
    {
        base.Awake();
        enabled = false;
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        if (m_bIsValue == true)
        {
            if (_colliderEnter.gameObject.layer == (int)GameLayer.Player)
            {
                execute();
            }
        }
    }

    void OnTriggerExit(Collider _colliderEnter)
    {
        if (m_bIsValue == false)
        {
            if (_colliderEnter.gameObject.layer == (int)GameLayer.Player)
            {
                execute();
            }
        }
    }
}
