/*
 * Plays, stops or fades an AudioSource in the way m_enumMode selects, with playback going through
 * a MiAudioSource wrapper made for it. The fade modes enable the component so that Update ramps
 * the volume each frame from elapsed time, and Update disables itself when a ramp ends. FadeInOut
 * holds full volume for m_fTimeOn seconds through enableThis before fading out.
 */
using System;
using System.Collections;
using UnityEngine;

public class ReactionPlaySound : Reaction
{
	public enum enumMode
	{
		PlayOneShot,
		Play,
		PlayDefault,
		Stop,
		FadeIn,
		FadeInOut,
		FadeOut,
		Random,
		Null,
	}
	public enumMode m_enumMode = enumMode.PlayDefault;
	
	private enum enumState
	{
		FadeIn,
		FadeOut,
	}


	public float m_fFadeInTime = 1.0f;
	public float m_fFadeOutTime = 1.0f;
	public float m_fTimeOn = 1.0f;
	
	public AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;
	
	public AudioClip m_audioClip;
	
	private float m_fCurrentTime;
	
	public AudioClip[] m_arraySfx;
	
	/// <summary>
	/// True when no m_audioClip is assigned, in which case Play and the fades use the clip already
	/// on the source.
	/// </summary>
	private bool m_bDefault = true;
	
	/// <summary>
	/// Selects the ramp Update runs; it starts as FadeIn, and a finished fade-out sets it back to
	/// FadeIn.
	/// </summary>
	private enumState m_enumState;

	public override void  Awake()
	{
		base.Awake();
		
		if (m_miAudioSource == null)
		{
			m_miAudioSource = MiAudioSource.miAudioSource(this.gameObject, m_audioSource);
		}
		
		enabled = false;
		
		if (m_audioClip != null)
		{
			m_bDefault = false;
		}
	}

	public override void  react()
	{
		if(m_audioClip != null)
			Debug.Log("ReactionPlaySound:" + m_audioClip.name, gameObject);

		if(m_audioSource == null)
		{
			Debug.LogError(this.name + " audiosource is null!");
			return;
		}
		
		if (m_miAudioSource == null)
		{
			m_miAudioSource = MiAudioSource.miAudioSource(this.gameObject, m_audioSource);
		}
		
		switch (m_enumMode)
		{
		case enumMode.PlayOneShot:
			if (m_audioClip)
			{
				m_miAudioSource.PlayOneShot(m_audioClip);
			}
			else
			{
				Debug.LogWarning("Trying to play AudioClip but none is set!", this.gameObject);
			}
			break;
		case enumMode.Play:
			if (!m_bDefault)
			{
				m_audioSource.clip = m_audioClip;
			}
			m_miAudioSource.play();
			break;
		case enumMode.PlayDefault:
			if (!m_audioSource.isPlaying)
			{
				m_miAudioSource.play();
			}
			break;
		case enumMode.Stop:
			enabled = false;
			m_audioSource.Stop();
			break;
		case enumMode.Null:
			enabled = false;
			m_audioSource.clip = null;
			break;
		case enumMode.FadeIn:
			m_audioSource.volume = 0.0f;
			if (!m_bDefault)
			{
				m_audioSource.clip = m_audioClip;
			}
			m_miAudioSource.play();
			
			m_fCurrentTime = 0.0f;
			enabled = true;
			break;
		case enumMode.FadeInOut:
			m_audioSource.volume = 0.0f;
			if (!m_bDefault)
			{
				m_audioSource.clip = m_audioClip;
			}
			m_miAudioSource.play();
			
			m_fCurrentTime = 0.0f;
			enabled = true;
			break;
		case enumMode.FadeOut:
			// Starts the timer part-way so the ramp continues from the present volume: volume 0.6
			// with a 2 s fade gives 0.8 s, and 1 - 0.8/2 = 0.6.
			m_fCurrentTime = (1.0f - m_audioSource.volume) * m_fFadeOutTime;	
			enabled = true;
			m_enumState = enumState.FadeOut;
			break;
		case enumMode.Random:
			if (m_arraySfx != null)
			{
				// The int overload of Range excludes the upper bound, so the index runs from 0 to
				// Length - 1.
				m_miAudioSource.PlayOneShot(m_arraySfx[UnityEngine.Random.Range(0, m_arraySfx.Length)]);
			}
			break;
		}
	}
	
	
	private void  Update()
	{
		m_fCurrentTime += Time.deltaTime;
		
		switch (m_enumState)
		{
		case enumState.FadeIn:
			m_audioSource.volume = (m_fCurrentTime / m_fFadeInTime);
			
			if (m_fCurrentTime >= m_fFadeInTime)
			{
				m_audioSource.volume = 1.0f;
				enabled = false;
				
				// The fade-in ends with the component disabled; the coroutine re-enables it after
				// m_fTimeOn with the timer reset, and the state set here makes that pass a
				// fade-out.
				if (m_enumMode == enumMode.FadeInOut)
				{
					StartCoroutine(enableThis());
					m_enumState = enumState.FadeOut;
				}
			}
			break;
		case enumState.FadeOut:
			m_audioSource.volume = 1 - m_fCurrentTime / m_fFadeOutTime;
			
			if (m_fCurrentTime >= m_fFadeOutTime)
			{
				m_audioSource.volume = 0.0f;
				enabled = false;
				m_enumState = enumState.FadeIn;
			}
			break;
		}
	}
	
	IEnumerator enableThis()
	{
		yield return new WaitForSeconds(m_fTimeOn);
		enabled = true;
		m_fCurrentTime = 0;
	}
	
}
