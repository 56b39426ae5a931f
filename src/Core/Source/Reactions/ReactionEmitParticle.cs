/*
 * Starts a particle effect when the reaction fires, using the ParticleSystem if one is assigned
 * and otherwise the ParticleEmitter. With a positive m_fDuration, a coroutine waits that many
 * seconds and then stops the emission.
 */
using System.Collections;
using UnityEngine;

public class ReactionEmitParticle : Reaction
{
	public ParticleEmitter m_particleEmitter;
	public bool m_bEmitOnce;
	public bool m_bStrongEmit;

	public float m_fDuration;
	public ParticleSystem m_particleSystem;
	public bool m_bFixMovingBug;


	public override void  Awake()
	{
		base.Awake();
	}

	public override void  react()
	{
		if (m_particleSystem == null)
		{
			if (!m_bEmitOnce)
			{
				if (m_bStrongEmit)
				{
					// Strong emit adds a burst of twice maxEmission before continuous emission
					// starts, so maxEmission 50 gives 100 particles at once.
					m_particleEmitter.Emit((int) m_particleEmitter.maxEmission * 2);
				}
				
				m_particleEmitter.emit = true;
				if (m_fDuration > 0.0f)
				{
					StartCoroutine(stopParticle());
				}
			}
			else
			{
				m_particleEmitter.Emit();
			}
		}
		else
		{
			if (m_bFixMovingBug)
			{
				m_particleSystem.Simulate(0.005f);
			}
			m_particleSystem.Play();
			if (m_fDuration > 0.0f)
			{
				StartCoroutine(stopParticleSystem());
			}
		}
	}
	
	IEnumerator stopParticle()
	{
		yield return new WaitForSeconds(m_fDuration);
		m_particleEmitter.emit = false;
	}
	
	IEnumerator stopParticleSystem()
	{
		yield return new WaitForSeconds(m_fDuration);
		m_particleSystem.Stop();
	}
	
}
