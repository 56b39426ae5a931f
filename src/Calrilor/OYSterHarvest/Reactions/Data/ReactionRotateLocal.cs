/*
 * Each react spins its transform about m_v3Up at a rate scaled by the incoming value, using 1 when
 * there is no data. The same value drives the looping sound's pitch and volume, and the sound is
 * stopped when the value is not positive.
 */
using UnityEngine;

public class ReactionRotateLocal : DataReaction{

	const float	c_fMinSpeed = 0.001F;

	public bool			m_bStartRandom = false;

	public Vector3		m_v3Up = Vector3.up;

	public float		m_fSpeed = 1;	
	public float 		m_fAudioSpeedMul = 1;

	public AudioSource	m_audioSource;

	private MiAudioSource m_miAudioSource;

	public override void Awake()
	{
		base.Awake();

		// Example: speed 1 becomes 66, so with value 1 the transform turns 66 degrees per second.
		m_fSpeed = m_fSpeed * 66f;

		if (m_bStartRandom)
		{
			m_transThis.Rotate(Random.insideUnitSphere * 360, Space.Self);
		}

		if ( m_audioSource != null ) {
			m_audioSource.volume = 0;
		}

		m_miAudioSource = MiAudioSource.miAudioSource( gameObject, m_audioSource );
	}

	// stop audioplay after awake
	private void Start() {
		if ( m_audioSource != null ) {
			m_audioSource.volume = 0;
			m_audioSource.Stop();
		}

	}

	public override void react()
	{
		if ( m_reactionData != null )
			rotate( m_reactionData.m_fValue );
		else
			rotate( 1 );	
	}

	private void rotate( float _fProgress )
	{
		m_transThis.transform.Rotate( m_v3Up * m_fSpeed * _fProgress * Time.deltaTime, Space.Self );

		if ( m_audioSource != null ) {
			if ( _fProgress > 0 ) {
				// Example: value 0.5 with multiplier 2 gives pitch 1 and volume 0.5.
				m_audioSource.pitch = _fProgress * m_fAudioSpeedMul;
				m_audioSource.volume = _fProgress;
				if (!m_audioSource.isPlaying)
					m_miAudioSource.play();
			} else  {
				if (m_audioSource.isPlaying) {
					m_audioSource.Stop();
					m_audioSource.volume = 0;
				}
			}
		}
	}
}
