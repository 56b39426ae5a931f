/*
 * While inside a wind-layer trigger, drains m_fLife at m_fDamagePerSecond and plays a particle
 * effect. When life reaches zero it stops the effect and fires the death reaction.
 */
using UnityEngine;

public class DamageOnWind : MonoBehaviour {
	public float m_fLife;
	public float m_fDamagePerSecond;
	public Reaction m_reactionOnDeath;
	public ParticleSystem m_psDamage;
	
	void OnTriggerStay( Collider _collider ) {
		if( m_fLife > 0 && ((GameLayer)_collider.gameObject.layer) == GameLayer.Wind ) {
			m_fLife -= m_fDamagePerSecond * Time.deltaTime;
			if( m_psDamage && !m_psDamage.isPlaying ) {
				m_psDamage.Play();
			}
			if( m_fLife <= 0 ) {
				if( m_psDamage ) {
					m_psDamage.Stop();
				}
				// Fires once, because the life check above then rejects every later call.
				m_reactionOnDeath.react();
			}
		}
	}
	
	void OnTriggerExit( Collider _collider ) {
		// Leaving the wind stops the effect while still alive.
		if( m_fLife > 0 && ((GameLayer)_collider.gameObject.layer) == GameLayer.Wind ) {
			if( m_psDamage && m_psDamage.isPlaying ) {
				m_psDamage.Stop();
			}
		}
	}
}
