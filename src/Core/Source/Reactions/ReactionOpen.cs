/*
 * Rotates a transform about one local axis from its starting rotation by up to m_fMaxAngle
 * degrees, in proportion to the shared data value read on each firing. It rotates only when the
 * value differs from the last one. A value of 1 or more runs the on-true reactions, and 0 or less
 * runs the on-false reactions.
 */
using UnityEngine;

public class ReactionOpen : DataReaction
{
	public enum enumAxis
	{
		X,
		Y,
		Z,
	}
	public enumAxis m_enumAxis = enumAxis.Y;

	public Transform m_transRotate;
	
	public float m_fMaxAngle = 90;

	
	private float m_fStartAngle;
	private float m_fOldProgress;
	Quaternion m_quatStart;

	public float fProgress
	{
		get { return m_fOldProgress; }
	}
	
	public Reaction[] m_arrayReactionsOnTrue;
	public Reaction[] m_arrayReactionsOnFalse;

	public  override void Awake()
	{
		base.Awake();
		
		if (m_transRotate == null)
		{
			m_transRotate = m_transThis;
		}
		
		m_fStartAngle = m_transRotate.localEulerAngles.y;
		
		m_quatStart = m_transRotate.localRotation;
	}
	
	public override void react()
	{
		rotate(m_reactionData.m_fValue);
	}
	
	private void rotate(float _fProgress)
	{
		if (m_fOldProgress != _fProgress)
		{
			// Lerp clamps the progress, so 0.5 with the default 90 gives 45 degrees and any value
			// above 1 stays at 90.
			float l_fRotation = Mathf.Lerp(0, m_fMaxAngle, _fProgress);
			
			Quaternion l_quat;
			l_quat = new Quaternion();
			switch (m_enumAxis)
			{
			case enumAxis.X:
				l_quat.eulerAngles = new Vector3(l_fRotation, 0, 0);
				break;
			case enumAxis.Y:
				l_quat.eulerAngles = new Vector3(0, l_fRotation, 0);
				break;
			case enumAxis.Z:
				l_quat.eulerAngles = new Vector3(0, 0, l_fRotation);
				break;
			}
			// The start rotation on the left applies the offset in the object's original local
			// frame.
			l_quat = m_quatStart * l_quat;

			m_transRotate.localRotation = l_quat;
			
			m_fOldProgress = _fProgress;
			if (_fProgress >= 1)
			{
				onTrue();
			}
			else if (_fProgress <= 0)
			{
				onFalse();
			}
		}
	}
	private void  onTrue()
	{
		for (int i = 0; i < m_arrayReactionsOnTrue.Length; i++)
		{
			m_arrayReactionsOnTrue[i].react();
		}
	}
	
	
	private void  onFalse()
	{
		for (int i = 0; i < m_arrayReactionsOnFalse.Length; i++)
		{
			m_arrayReactionsOnFalse[i].react();
		}
	}
}
