/*
 * Plays the assigned UIPlayTween forward or in reverse, as m_bForward selects, when fired.
 */
using UnityEngine;

public class ReactionPlayUITween : Reaction
{
	public UIPlayTween m_uiTweener;
	public bool m_bForward;
	
	public override void  react()
	{
		m_uiTweener.Play(m_bForward);
	}
}
