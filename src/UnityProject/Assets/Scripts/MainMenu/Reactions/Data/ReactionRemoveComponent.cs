/*
 * Destroys the linked component on react; Unity carries out the removal after the current update
 * loop.
 */
using UnityEngine;

public class ReactionRemoveComponent : Reaction{

	public Component m_component;

	public override void react()
	{
		Destroy(m_component);
	}
    
}
