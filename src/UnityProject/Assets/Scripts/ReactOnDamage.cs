/*
 * Runs its reactions straight from OnTriggerEnter whenever a Damage-layer collider enters; Update
 * polling is disabled in Awake.
 */
using UnityEngine;

public class ReactOnDamage : ReactOn
{
    public override void Awake()
    {
        base.Awake();
        enabled = false;
    }

    void OnTriggerEnter(Collider _colliderEnter)
    {
        if (_colliderEnter.gameObject.layer == (int)GameLayer.Damage)
        {
            execute();
        }
    }
}
