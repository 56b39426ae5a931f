/*
 * Scales its own transform between the scale read at Awake and m_v3Scale by the shared progress
 * value; 0.5 gives the midpoint.
 */
using UnityEngine;

public class ReactionProgressScale : DataReaction{

	public Vector3	m_v3Scale = Vector3.zero;

	private Vector3	m_v3StartScale = Vector3.one;

	public override void Awake() {
		base.Awake();
		enabled = false;

		m_v3StartScale = m_transThis.localScale;
	}

	public override void react() {
		scale( m_reactionData.m_fValue );
	}
		
	private void scale( float _fProgress ) {
		m_transThis.localScale = Vector3.Lerp( m_v3StartScale, m_v3Scale, _fProgress);
	}
}
