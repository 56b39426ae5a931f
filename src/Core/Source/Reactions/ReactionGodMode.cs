/*
 * Turns on permanent god mode for the player through a static flag when fired.
 */
using UnityEngine;

public class ReactionGodMode : Reaction
{
	public override void react()
	{
		s_Player.m_bAllwaysGodMode = true;
	}

}
