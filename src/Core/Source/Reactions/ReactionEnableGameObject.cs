/*
 * Activates a GameObject when fired, defaulting to this component's own object if none is
 * assigned.
 */
using UnityEngine;

public class ReactionEnableGameObject : Reaction
{
	public GameObject m_gameObject;

	
	public override void  Awake()
	{
		base.Awake();
		
		if (m_gameObject == null)
		{
			m_gameObject = gameObject;
		}
	}
	
	public override void  react()
	{
		if (!m_gameObject.activeInHierarchy)
		{
			m_gameObject.SetActive(true);
		}
	}
	
}
