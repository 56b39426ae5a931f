/*
 * On each react swaps which of two GameObjects is active. The first object is checked first, and
 * if neither is active in the hierarchy nothing changes.
 */
using UnityEngine;

public class ReactionToggleBetween2GameObjects : Reaction{

	public GameObject m_goGameObject1;
	public GameObject m_goGameObject2;
    
	public override void react()
	{

		if(m_goGameObject1.activeInHierarchy)
		{
			m_goGameObject1.SetActive(false);
			m_goGameObject2.SetActive(true);

		}
		else if( m_goGameObject2.activeInHierarchy)
		{
			m_goGameObject1.SetActive(true);
			m_goGameObject2.SetActive(false);
		}
	}

}
