/*
 * Moves a transform vertically between the world heights of two marker transforms, read at Awake,
 * according to the incoming progress value; x and z stay unchanged.
 */
using UnityEngine;

public class ReactionProgressMove : DataReaction{

	public Transform m_transRotate;
	public Transform m_transMaxY;
	public Transform m_transMinY;

	private float m_fMaxY;
	private float m_fMinY;

	public override void Awake()
	{
		base.Awake();

		if (m_transRotate==null)
		{
			// Without an explicit target, the component moves its own transform.
			m_transRotate=m_transThis;
		}
		
		if(m_transMaxY==null)
		{
			Debug.LogError(gameObject.name + " m_transMaxY not set");
		}
		else
		{
			m_fMaxY = m_transMaxY.position.y;
		}

		if(m_transMinY==null)
		{
			Debug.LogError(gameObject.name + " m_transMinY not set");
		}
		else
		{
			m_fMinY = m_transMinY.position.y;
		}



	}

	public override void react()
	{
		rotate( m_reactionData.m_fValue );
	}

	private void rotate( float _fProgress )
	{
		// Example: min 0, max 10 and progress 0.3 give height 3; Mathf.Lerp clamps values outside
		// 0 to 1.
		float yNew = Mathf.Lerp( m_fMinY, m_fMaxY, _fProgress );

		m_transRotate.position=new Vector3(m_transRotate.position.x, yNew, m_transRotate.position.z);
        
	}
	
}
