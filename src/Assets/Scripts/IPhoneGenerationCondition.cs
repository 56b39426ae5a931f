/*
 * Narrows the inherited platform condition: a true platform result stays true only if bCondition
 * also returns true.
 */
using UnityEngine;


public class IPhoneGenerationCondition : PlatformCondition
{
	public iPhoneGeneration[]				m_arIphoneGeneration;


	protected override void Awake()
	{
		base.Awake();

		setCondition();
	}

	protected override void setCondition()
	{
		base.setCondition();

		if(m_bIsTrue)
		{
			m_bIsTrue = bCondition();
		}
	}

	private bool bCondition()
	{
		return false;
	}
}
