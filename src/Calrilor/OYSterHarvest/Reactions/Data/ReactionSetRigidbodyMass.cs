/*
 * On each react sets the rigidbody on this object to mass m_fMass.
 */
using UnityEngine;

public class ReactionSetRigidbodyMass : Reaction
{
	public float m_fMass;

	public override void react()
	{
		rigidbody.mass = m_fMass;
	}
    
}
