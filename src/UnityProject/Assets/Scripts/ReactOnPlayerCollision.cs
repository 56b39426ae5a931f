/*
 * Runs its reactions directly from Player-layer collisions: on contact start when m_bIsValue is
 * true, on contact end when it is false. Polling is disabled.
 */
using UnityEngine;

public class ReactOnPlayerCollision : ReactOn
{
    public override void Awake()
    {
        base.Awake();
        enabled = false;
    }

    void OnCollisionEnter(Collision _collision)
    {
        if (m_bIsValue == true)
        {
            if (_collision.gameObject.layer == (int)GameLayer.Player)
            {
                execute();
            }
        }
    }

    void OnCollisionExit(Collision _collision)
    {
        if (m_bIsValue == false)
        {
            if (_collision.gameObject.layer == (int)GameLayer.Player)
            {
                execute();
            }
        }
    }
}
