/*
 * On each react writes the chosen cloud type into the linked CloudType. Awake only logs an error
 * when the link is missing.
 */
using UnityEngine;

public class ReactionSetCloudType : Reaction
{
	public CloudType m_cloudType;
	public CloudType.enumCloudeType m_enumCloudeType;

	public override void Awake()
	{
		base.Awake();

		if(m_cloudType==null)
		{
			Debug.LogError(gameObject.name + ":  m_cloudType not set");
		}

	}

	public override void react()
	{
		m_cloudType.m_enumCloudeType = m_enumCloudeType;
	}
    

}
