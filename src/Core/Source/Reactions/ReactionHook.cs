/*
 * Passes m_reactOnHook to the global hook object's react, when one exists.
 */
using UnityEngine;

public class ReactionHook : Reaction
{
	public ReactOnHook m_reactOnHook;
	
	public override void  react()
	{
		if (ObjectManager.m_hook != null)
		{
			ObjectManager.m_hook.react(m_reactOnHook);
		}
	}
	
}
