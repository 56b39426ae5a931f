// Stand-in for Unity's particles (ParticleSystem, legacy ParticleEmitter and Particle): play state and living particle counts, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		private bool m_bPlaying;

		public bool isPlaying { get { return m_bPlaying; } }

		public void Play()
		{
			m_bPlaying = true;
		}

		public void Stop()
		{
			m_bPlaying = false;
		}

		public void Clear()
		{
		}

		// fast-forwards and leaves the system paused, as Unity
		public void Simulate(float t)
		{
			m_bPlaying = false;
		}
	}

	public struct Particle
	{
		public float energy;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		private Particle[] m_arrParticles = new Particle[0];
		private float m_fEmitRest;

		public int particleCount { get { return m_arrParticles.Length; } }

		public Particle[] particles
		{
			get { return (Particle[])m_arrParticles.Clone(); }
			set { m_arrParticles = value != null ? (Particle[])value.Clone() : new Particle[0]; }
		}

		public void Emit()
		{
			Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission)));
		}

		public void Emit(int count)
		{
			List<Particle> list = new List<Particle>(m_arrParticles);
			for (int i = 0; i < count; i++)
				list.Add(new Particle { energy = Random.Range(minEnergy, maxEnergy) });
			m_arrParticles = list.ToArray();
		}

		public void ClearParticles()
		{
			m_arrParticles = new Particle[0];
		}

		// particles lose energy and die at zero; while emit is on, new ones come at the emission rate
		internal override void EngineFixedStep(float dt)
		{
			List<Particle> list = new List<Particle>();
			foreach (Particle p in m_arrParticles)
			{
				Particle pNew = p;
				pNew.energy -= dt;
				if (pNew.energy > 0f)
					list.Add(pNew);
			}
			m_arrParticles = list.ToArray();
			if (!emit)
				return;
			m_fEmitRest += Random.Range(minEmission, maxEmission) * dt;
			int iCount = (int)m_fEmitRest;
			m_fEmitRest -= iCount;
			Emit(iCount);
		}
	}
}
