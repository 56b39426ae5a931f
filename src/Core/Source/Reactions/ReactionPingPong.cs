/*
 * Sweeps a progress value from 0 to 1 over m_fIncreaseTime and back over m_fDecreaseTime, writing
 * it into a ReactionData shared with each DataReaction child and running all children each frame.
 * In autoplay it waits the matching delay at each end through waitForDelay, then sweeps the other
 * way. react pauses or resumes autoplay; without autoplay it either switches autoplay on or flips
 * the direction.
 */
using System.Collections;
using UnityEngine;

public class ReactionPingPong : Reaction
{
	private ReactionData m_reactionDataPass = new ReactionData();

	public Reaction[] m_arrayReactions;

	public bool m_bAutoPlay = true;
	public bool m_bAutoStartPlay = true;
	
	public float m_fIncreaseTime = 1.0f;
	public float m_fIncreaseDelay = 1.0f;

	public float m_fDecreaseTime = 1.0f;
	public float m_fDecreaseDelay = 1.0f;

	private bool m_bIncrease = true;
	private bool m_bStop = false;
	
	private float m_fCurrentTime;

	private float m_fProgress = 0.0f;

	public override void  Awake()
	{
		base.Awake();

		m_reactionDataPass.m_fValue = m_fProgress;
		setReactionValues(m_reactionDataPass);
		
		if (!m_bAutoPlay)
		{
			// Without autoplay it starts stopped and idle, and m_bIncrease false lets the first
			// react flip it to true.
			enabled = false;
			m_bStop = true;
			m_bIncrease = false;
		}
		
		// The small minimum keeps the divisions in Update from dividing by zero when a time is set
		// to 0 or less.
		if (m_fIncreaseTime <= 0)
		{
			m_fIncreaseTime = 0.0001f;
		}
		if (m_fDecreaseTime <= 0)
		{
			m_fDecreaseTime = 0.0001f;
		}
	}

	public void setReactionValues(ReactionData _reactionData)
	{
		for (int i = 0; i < m_arrayReactions.Length; i ++)
		{
			if (m_arrayReactions[i] is DataReaction)
			{
				((DataReaction)m_arrayReactions[i]).m_reactionData = _reactionData;
			}
		}
	}
	
	public override void react()
	{
		if (m_bAutoPlay)
		{
			if (!m_bStop)
			{
				m_bStop = true;
				StopAllCoroutines();
			}
			else
			{
				m_bStop = false;
				if (!enabled)
				{
					enabled = true;
					m_fCurrentTime = 0;
				}
			}
		}
		else
		{
			if (m_bAutoStartPlay)
			{
				m_bStop = false;
				m_bIncrease = true;
				m_bAutoPlay = true;
			}
			else
			{
				m_bIncrease = !m_bIncrease;
			}
			if (!enabled)
			{
				enabled = true;
				m_fCurrentTime = 0;
			}
		}
	}
	
	private void  Update()
	{
		m_fCurrentTime += Time.deltaTime;
		
		// Progress is computed from elapsed time rather than added up, so m_fCurrentTime is reset
		// at the start of each sweep; at 0.5 s with a 2 s decrease, progress is 1 - 0.25 = 0.75.
		if (m_bIncrease && m_fProgress < 1.0f)
		{
			m_fProgress = m_fCurrentTime / m_fIncreaseTime;
			m_reactionDataPass.m_fValue = m_fProgress;
		}
		else if (!m_bIncrease && m_fProgress > 0.0f)
		{
			m_fProgress = 1.0f - m_fCurrentTime / m_fDecreaseTime;
			m_reactionDataPass.m_fValue = m_fProgress;
		}
		else
		{
			enabled = false;
			
			m_fProgress = Mathf.Clamp01(m_fProgress);
			
			if (!m_bStop && m_bAutoPlay)
			{
				if (m_bIncrease)
				{
					StartCoroutine(waitForDelay(m_fDecreaseDelay));
					m_bIncrease = false;
				}
				else
				{
					StartCoroutine(waitForDelay(m_fIncreaseDelay));
					m_bIncrease = true;
				}
			}
		}
		
		execute();
	}

	private void  execute()
	{
		for (int i = 0; i < m_arrayReactions.Length; i ++)
		{
			m_arrayReactions[i].react();
		}
	}
	
	IEnumerator waitForDelay(float _fTime)
	{
		yield return new WaitForSeconds(_fTime);
		
		enabled = true;

		m_fCurrentTime = 0.0f;
	}
}
