/*
 * Alternates between on and off phases, running the on-true reactions at the start of each on
 * phase and the on-false reactions at the start of each off phase. timerOn and timerOff start each
 * other as coroutines, so the cycle repeats until StopAllCoroutines ends it. Start begins the
 * cycle when m_bActive is set, and react starts, stops or toggles it as m_enumDo selects.
 */
using System.Collections;
using UnityEngine;

public class ReactionInterval : Reaction
{
	public enum enumDo
	{
		Start,
		Stop,
		Switch
	}
	public enumDo m_enumDo = enumDo.Switch;
	
	public float m_fFirstTimeOn;
	public float m_fTimeOn = 3.0f;
	public float m_fTimeOff = 3.0f;
	
	public Reaction[] m_arrayReactionsOnTrue;
	public Reaction[] m_arrayReactionsOnFalse;

	public bool m_bOn = true;
	public bool m_bActive = true;
	
	public override void Awake()
	{
		base.Awake();
		
		// A zero first duration falls back to m_fTimeOn, so the first on phase cannot be given
		// zero length.
		if (m_fFirstTimeOn == 0)
		{
			m_fFirstTimeOn = m_fTimeOn;
		}
	}
	
	public void Start()
	{
		if (m_bActive)
		{
			if (m_bOn)
			{
				StartCoroutine(timerOn(m_fFirstTimeOn));
			}
			else
			{
				StartCoroutine(timerOff());
			}
		}
	}
	
	public override void  react()
	{
		switch(m_enumDo)
		{
		case enumDo.Start:
			StopAllCoroutines();
			StartCoroutine(timerOn(m_fTimeOn));
			break;
		case enumDo.Stop:
			onFalse();
			StopAllCoroutines();
			break;
		case enumDo.Switch:

			if (m_bActive)
			{
				m_bActive = false;
				onFalse();
				StopAllCoroutines();
			}
			else
			{
				m_bActive = true;
				StartCoroutine(timerOn(m_fTimeOn));
			}
			break;
		}
	}
	
	IEnumerator timerOn(float _fTimeOn)
	{
		onTrue();
		
		yield return new WaitForSeconds(_fTimeOn);

		StartCoroutine(timerOff());
	}

	IEnumerator timerOff()
	{
		onFalse();
		
		yield return new WaitForSeconds(m_fTimeOff);
		
		StartCoroutine(timerOn(m_fTimeOn));
	}

	private void  onTrue()
	{
		for (int i = 0; i < m_arrayReactionsOnTrue.Length; i++)
		{
			m_arrayReactionsOnTrue[i].react();
		}
	}
	
	
	private void  onFalse()
	{
		for (int i = 0; i < m_arrayReactionsOnFalse.Length; i++)
		{
			m_arrayReactionsOnFalse[i].react();
		}
	}

}
