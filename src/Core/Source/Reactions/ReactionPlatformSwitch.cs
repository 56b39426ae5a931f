/*
 * Scans each value of the Platform enum whose bits are all set in m_platform; finding Android
 * among them selects m_reactionOnTrue, otherwise m_reactionOnFalse fires, and a null reaction is
 * skipped.
 */
using System;
using UnityEngine;

public class ReactionPlatformSwitch : Reaction
{
	public PlatformSwitch.Platform m_platform;
	public Reaction m_reactionOnTrue;
	public Reaction m_reactionOnFalse;

	public override void  Awake()
	{
		base.Awake();
	}
	
	public override void  react()
	{
		bool l_bOnPlatform = false;
		foreach (PlatformSwitch.Platform l_platform in Enum.GetValues(typeof(PlatformSwitch.Platform)))
		{
			if ((m_platform & l_platform) == l_platform)
			{
				// Android is the only case handled here, so other matched flags change nothing.
				switch (l_platform)
				{
				case PlatformSwitch.Platform.Android:
					l_bOnPlatform = true;
					break;
				}
			}
		}		
		
		if (l_bOnPlatform && m_reactionOnTrue != null)
		{
			m_reactionOnTrue.react();
		}
		else if (!l_bOnPlatform && m_reactionOnFalse != null)
		{
			m_reactionOnFalse.react();
		}
	}
}
