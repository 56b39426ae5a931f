/*
 * Sets useGravity on this object's Rigidbody to m_bValue when fired; Awake logs an error if there
 * is no Rigidbody.
 */
using UnityEngine;

public class ReactionGravity : Reaction
{
	public bool m_bValue = true;
	
	private Rigidbody m_rigidThis;

	public override void  Awake()
	{
		base.Awake();
		
		m_rigidThis = rigidbody;
		
		if (m_rigidThis == null)
		{
			Debug.LogError("No Rigidbody!");
		}
	}
	
	public override void  react()
	{
		m_rigidThis.useGravity = m_bValue;
	}

}
