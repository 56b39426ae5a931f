/*
 * Moves a reusable projectile each physics step, switches it off once it leaves the view, and
 * reacts to the player layer by applying damage, emitting particles, playing a sound and hiding
 * its mesh. startBullet reactivates it. From then on FixedUpdate either moves it or, after a hit,
 * waits for the particles to die out before deactivating.
 */
using UnityEngine;

public class Bullet : GameMonoBehaviour {
	private float m_fBulletSpeed;
	private float m_fBulletDamage;
	public ParticleEmitter m_particleEmitter;
	private bool m_bWaitForParticle = false;
	private Vector3 m_v3EstimatedBulletDirection = Vector3.zero;
	
	public AudioSource m_audioSource;
	MiAudioSource m_miAudioSource;
	
	public float fBulletSpeed {
		get { return m_fBulletSpeed; }
		set { m_fBulletSpeed = value; }
	}
	
	public float fBulletDamage {
		get { return m_fBulletDamage; }
		set { m_fBulletDamage = value; }
	}
	
	public Vector3 EstimatedBulletDirection {
		get { return m_v3EstimatedBulletDirection; }
		set { m_v3EstimatedBulletDirection = value; }
	}
	
	public override void Awake () {
		m_particleEmitter.gameObject.SetActive( false );
		// The wrapper is created once here and reused by every hit's play call.
		m_miAudioSource = MiAudioSource.miAudioSource( gameObject, m_audioSource );
	}
	
	public void startBullet() {
		gameObject.SetActive(true);
		m_particleEmitter.gameObject.SetActive( true );
		renderer.enabled = true;
		m_bWaitForParticle = false;
	}
	
	void stopBullet() {
		m_particleEmitter.gameObject.SetActive( false );
		gameObject.SetActive(false);
	}
	
	void FixedUpdate() {
		// After a hit the mesh is hidden, so visibility can no longer end the bullet; the particle
		// count does.
		if( m_bWaitForParticle ) {
			if( m_particleEmitter.particleCount <= 0 ) {
				stopBullet();
			}
		}
		else {
			if( !renderer.isVisible ) {
				stopBullet();	
			}
			else {
				// Position is decreased, so the bullet travels against EstimatedBulletDirection;
				// e.g. direction (1,0,0), speed 10 and a step of 0.02 move it 0.2 units toward -x.
				transform.position -= m_v3EstimatedBulletDirection * m_fBulletSpeed * Time.deltaTime;
			}
		}
	}
	
	void OnTriggerEnter( Collider _collider ) {
		if( ((GameLayer)_collider.gameObject.layer) == GameLayer.Player ) {
			// Only the player's own transform takes damage, but the particle and sound response
			// below runs for any collider on the player layer.
			if( s_Player != null && _collider.transform == s_Player.m_transPlayer ) {
				s_Player.addDamage( m_fBulletDamage, transform.position, Vector3.up );
			}
			if( m_particleEmitter != null ) {
				m_particleEmitter.Emit();
				m_bWaitForParticle = true;
				renderer.enabled = false;
				m_miAudioSource.play();
			}
			else {
				stopBullet();
			}
		}
	}
}
