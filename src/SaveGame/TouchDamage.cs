/*
 * When this object collides with the player's own transform, applies m_fDamage at the first
 * contact point, directed against that contact's normal.
 */
using UnityEngine;

public class TouchDamage : ActiveGameMonoBehaviour {
	public float m_fDamage;
	
	void OnCollisionEnter( Collision _collision ) {
		// Unity still sends collision messages to disabled components, hence the enabled check.
		if( (GameLayer)_collision.gameObject.layer == GameLayer.Player
			&& enabled
		   	&& s_Player != null 
			&& _collision.transform == s_Player.m_transPlayer ) {
			s_Player.addDamage( m_fDamage, _collision.contacts[0].point, -_collision.contacts[0].normal );
		}
	}
}
