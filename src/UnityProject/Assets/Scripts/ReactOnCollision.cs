/*
 * Runs its reactions from OnCollisionEnter when the relative impact speed exceeds m_fMinCollision.
 * This applies to hits by the player's transform or by any layer in the c_flagHitDamage mask;
 * polling is turned off.
 */
using UnityEngine;

public class ReactOnCollision : ReactOn
{
    public float m_fMinCollision = 10f;
    public bool m_bIgnorePlayer;
    private Rigidbody m_rigidThis;
    public override void Awake()
    {
        base.Awake();
        enabled = false;

        m_rigidThis = rigidbody;

        if (m_rigidThis == null)
        {
            Debug.Log("m_rigidThis not set");
        }
    }

    void OnCollisionEnter(Collision _collision)
    {
        // With m_bIgnorePlayer set, a player hit is not rejected outright; it falls through to the
        // layer-mask test below.
        if (!m_bIgnorePlayer && s_Player != null && _collision.transform == s_Player.m_transPlayer)
        {
            float fImpactSpeed = _collision.relativeVelocity.magnitude;
            if (fImpactSpeed > m_fMinCollision)
            {
                execute();
            }
        }
        else if((c_flagHitDamage & (1 << _collision.gameObject.layer)) != 0)
        {
            // Reached when the layer's bit is set in the mask; for example, layer 9 tests bit 512.
            // The speed must be strictly above the minimum.
            float fImpactSpeed = _collision.relativeVelocity.magnitude;
            if (fImpactSpeed > m_fMinCollision)
            {
                execute();
            }
        }
    }
}
