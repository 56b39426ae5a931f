using UnityEngine;

public class ReactionHook : Reaction
{
	public ReactOnHook m_reactOnHook;
	
	public override void  react()
	{
		if (ObjectManager.m_reactionHook != null)
		{
			ObjectManager.m_reactionHook.react(m_reactOnHook);
		}
	}
	
}
