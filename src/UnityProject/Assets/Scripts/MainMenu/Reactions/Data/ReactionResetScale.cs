/*
 * Returns its local scale to the value captured at Awake. With m_fTime 0 it does so at once;
 * otherwise it interpolates from the scale at react time over m_fTime seconds.
 */
using UnityEngine;

public class ReactionResetScale : Reaction{

	public float 		m_fTime;

	private Vector3		m_v3StartScale = Vector3.one;
	private Vector3		m_v3Scale = Vector3.zero;
	
	private float		m_fCurrentTime;

	public override void Awake()
	{
		base.Awake();
		enabled = false;

		if(m_fTime<=0)
		{
			m_fTime = 0;
		}

		m_v3StartScale = m_transThis.localScale;
	}
	
	public override void react()
	{
		// Unity's Vector3 equality is approximate, so a scale very close to the start value
		// already counts as reset.
		if (m_transThis.localScale == m_v3StartScale) return;

		if( m_fTime == 0 )
		{
			m_transThis.localScale=m_v3StartScale;
		}
		else
		{
			enabled=true;
			m_v3Scale = m_transThis.localScale;
		}
	}
	
	
	private void Update()
	{
		m_fCurrentTime+=Time.deltaTime;
		
		if(m_fCurrentTime<m_fTime)
		{
			scale();
		}
		else
		{
			m_fCurrentTime=0;
			enabled=false;
		}
		
	}
	private void scale()
	{
		m_transThis.localScale=Vector3.Lerp( m_v3Scale, m_v3StartScale, m_fCurrentTime/m_fTime);
	}
    
}
