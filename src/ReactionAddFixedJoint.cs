/*
 * Adds a new FixedJoint on every react, linking this object to m_rigidToConnect if one is set and
 * to the world otherwise, with the given break force.
 */
using UnityEngine;

public class ReactionAddFixedJoint : Reaction
{
    public Rigidbody m_rigidToConnect;
    public float m_fBreakForce = 1f;

    public override void Awake()
    {
        base.Awake();
    }

    public override void react()
    {
        FixedJoint fixedJoint = gameObject.AddComponent<FixedJoint>();
        if (m_rigidToConnect != null)
        {
            fixedJoint.connectedBody = m_rigidToConnect;
        }
        fixedJoint.breakForce = m_fBreakForce;
    }
}
