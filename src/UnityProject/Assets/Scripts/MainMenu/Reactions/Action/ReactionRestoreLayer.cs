/*
 * Records the object's layer at Awake and sets the object back to that layer on each react.
 */
using UnityEngine;

public class ReactionRestoreLayer : Reaction
{
	int m_iLayer;

	public override void Awake()
	{
		base.Awake();

		m_iLayer = m_transThis.gameObject.layer;
	}
	
	public override void react()
	{
		m_transThis.gameObject.layer = m_iLayer;
	}

}
