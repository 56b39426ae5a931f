/*
 * On each react moves its own transform to the world position of _transTarget.
 */
using UnityEngine;

public class ReactionSetSamePos : Reaction{

	public Transform _transTarget;

	public override void Awake()
	{
		base.Awake();
	}


	public override void react() 
	{
		m_transThis.position = _transTarget.position;
	}

}
