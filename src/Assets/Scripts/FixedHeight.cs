/*
 * Records the object's height at Awake and forces it back to that height every physics step,
 * leaving x and z free.
 */
using UnityEngine;

public class FixedHeight : GameMonoBehaviour {
	private float m_fStartHeight;
	
	public override void Awake() {
		base.Awake();
		
		m_fStartHeight = m_transThis.position.y;
	}
	
	public void FixedUpdate() {
		m_transThis.position = new Vector3( m_transThis.position.x, m_fStartHeight, m_transThis.position.z );
	}
}
