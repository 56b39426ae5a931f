/*
 * After each react, animates its local scale from its current value to m_v3Scale over m_fTime
 * seconds, then runs its follow-up reactions. With a time of 0 or less it jumps straight to the
 * target and runs them at once.
 */
using UnityEngine;

public class ReactionScale : Reaction{

	public Vector3 m_v3Scale = Vector3.zero;
	public float m_fTime = 1.0f;
    public Reaction[]   m_arrayReactions;

    private Vector3 m_v3StartScale = Vector3.one;
	private float m_fCurrentTime;
    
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
		if( m_fTime == 0 )
		{
			m_transThis.localScale=m_v3Scale;
            execute();
		}
		else
		{
			enabled=true;
			// The start scale is captured when react is called, so the animation begins from
			// wherever the scale currently is.
			m_v3StartScale = m_transThis.localScale;
		}
	}
	
	
	private void Update()
	{
		m_fCurrentTime+=Time.deltaTime;
		
		// Example: m_fTime 2 with deltaTime 0.5 gives fractions 0.25, 0.5 and 0.75; the fourth
		// frame reaches 2 and finishes.
		if(m_fCurrentTime<m_fTime)
		{
			scale();
		}
		else
		{
			m_fCurrentTime=0;
			enabled=false;
            execute();
		}
		
	}
	private void scale()
	{
		m_transThis.localScale=Vector3.Lerp( m_v3StartScale, m_v3Scale, m_fCurrentTime/m_fTime);
	}

    private void execute()
    {
        for (int i = 0; i < m_arrayReactions.Length; i++)
        {
            m_arrayReactions[i].react();
        }
    }
    
}
