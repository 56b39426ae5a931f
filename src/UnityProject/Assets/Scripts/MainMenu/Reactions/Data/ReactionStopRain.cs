/*
 * On each react forces the linked rain animation into its stopped state.
 */
using UnityEngine;

public class ReactionStopRain : Reaction{

	public ReactionRainAnim  m_reactionRainAnim;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void react()
	{
		m_reactionRainAnim.Stop();
	}

}
