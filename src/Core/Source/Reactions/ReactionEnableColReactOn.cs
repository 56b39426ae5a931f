/*
 * Sets, clears or toggles the m_bEnableCol flag on the assigned ReactOn component, as m_enumMode
 * selects, each time the reaction fires.
 */
using UnityEngine;

public class ReactionEnableColReactOn : Reaction
{
	public ReactOn m_reactOn;

	public enumMode m_enumMode;
	public enum enumMode
	{
		On,
		Off,
		Switch,
	}
	
	public override void  Awake()
	{
		base.Awake();
		
		if (m_reactOn == null)
		{
			Debug.LogError(gameObject.name + "m_reactOn not set");
		}
	}
	
	public override void  react()
	{
		switch (m_enumMode)
		{
		case enumMode.On:
			m_reactOn.m_bEnableCol = true;
			break;
		case enumMode.Off:
			m_reactOn.m_bEnableCol = false;
			break;
		case enumMode.Switch:
			// Switch flips the current value, so two firings restore the original state.
			m_reactOn.m_bEnableCol = !m_reactOn.m_bEnableCol;
			break;
		}
	}
	
}
