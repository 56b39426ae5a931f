/*
 * On react, stops particle output from either a ParticleSystem or a legacy ParticleEmitter; the
 * ParticleSystem is used whenever it is set. Stopping immediately also removes existing particles,
 * while otherwise live particles run out on their own. For the emitter, a positive m_fLifeTime
 * first sets every live particle's remaining energy to that value. Awake logs an error only when
 * neither source is linked.
 */
using UnityEngine;
using System.Collections;

public class ReactionStopParticle : Reaction {


    public ParticleEmitter m_particleEmitter;
    public ParticleSystem m_particleSystem;
    public float m_fLifeTime = 0;
    public bool m_bStopImmediately = true;

    public override void Awake()
    {
        base.Awake();

        if (m_particleEmitter == null && m_particleSystem == null)
        {
            Debug.LogError("ParticleEmitter as well as ParticleSystem are missing!", gameObject);
        }
    }

    public override void react()
    {
        if (m_particleSystem == null)
        {
            if (m_bStopImmediately)
            {
                m_particleEmitter.ClearParticles();
                m_particleEmitter.emit = false;
            }
            else if (m_fLifeTime > 0)
            {

                m_particleEmitter.emit = false;

                // The particle array is edited and then assigned back so that the new energy
                // values take effect.
                Particle[] particles = m_particleEmitter.particles;

                for (int i = 0; i < particles.Length; i++)
                {
                    // Example: m_fLifeTime 0.5 makes every live particle vanish in half a second,
                    // shortening longer ones and extending shorter ones.
                    particles[i].energy = m_fLifeTime;
                }

                m_particleEmitter.particles = particles;
            }
            else {
                m_particleEmitter.emit = false;
            }
        }
        else {
            if (m_bStopImmediately)
            {
                m_particleSystem.Stop();
                m_particleSystem.Clear();
            }
            else {
                m_particleSystem.Stop();
            }
        }

    }

    IEnumerator stopEmit()
    {
        yield return new WaitForEndOfFrame();
        m_particleEmitter.emit = false;
    }

}
