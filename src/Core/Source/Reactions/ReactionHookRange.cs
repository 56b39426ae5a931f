/*
 * Disables its own updates after the base Awake; no other behavior is defined here.
 */
using UnityEngine;

public class ReactionHookRange : Reaction
{
	private Transform m_transClosest;
	private float m_fMinDistance = float.MaxValue;

	public override void  Awake()
	{
		base.Awake();
		
		enabled = false;
	}
}
