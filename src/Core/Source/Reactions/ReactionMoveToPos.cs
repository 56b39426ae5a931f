/*
 * Moves this transform in a straight line to a target over m_fSpeed seconds after it fires, and
 * ignores further firings until the move ends.
 */
using UnityEngine;

public class ReactionMoveToPos : Reaction
{
	public enum enumPosType
	{
		Pos,
		PlayerHeight,
	}
	public enumPosType m_enumPosType;

	public Vector3 m_v3Target = Vector3.zero;
	
	public float m_fSpeed = 1.0f;

	private Vector3 v3TargetPos;
	private Vector3 v3StartPos;
	private float m_fCurrenTime;
	
	private Camera m_camMain { get { return ActivateCorrectMainCamera.cameraMain; } }

	public override void  Awake()
	{
		base.Awake();
		
		enabled = false;
	}

	public override void react()
	{
		if (!enabled)
		{
			enabled = true;
			m_fCurrenTime = 0;
		
			v3StartPos = m_transThis.position;
			
			// The default target keeps the object's viewport x and y and sets the depth to minus
			// s_iDepthOfPlayer; in Pos mode it is replaced by m_v3Target.
			Vector3 l_v3Target = m_camMain.WorldToViewportPoint(m_transThis.position);
			
			l_v3Target.z = -s_iDepthOfPlayer;
			
			v3TargetPos = m_camMain.ViewportToWorldPoint(l_v3Target);
			
			if (m_enumPosType == enumPosType.Pos)
			{
				v3TargetPos = m_v3Target;
			}
		}
	}
	
	private void  FixedUpdate()
	{
		m_fCurrenTime += Time.deltaTime;
		
		// m_fSpeed is a duration: with 2, progress reaches 1 after two seconds.
		float l_fProgress = m_fCurrenTime / m_fSpeed;
		
		m_transThis.position = Vector3.Lerp(v3StartPos, v3TargetPos, l_fProgress);
		
		if (l_fProgress >= 1.0f)
		{
			enabled = false;
		}
	}
}
